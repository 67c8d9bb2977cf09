/*
 * Ends a battle level when the player dies, the king dies, or no Slime or Enemies remain. Update,
 * throttled by completionRate, re-scans both enemy types and checks the Player and
 * KingCommunication cached in Start, in that order. The first condition met sets levelDone and
 * schedules its ending half a second later by Invoke. Any condition met later, in the same check
 * or a later one, is ignored.
 */
using UnityEngine;

public class Quest_3_1 : Quest {
    KingCommunication king;
    Player player;
    float completionStamp;
    public float completionRate;
    Slime[] slimes;
    Enemies[] enemies;

    void Start() {
        king = FindObjectOfType<KingCommunication>();
        player = FindObjectOfType<Player>();
        levelDone = false;
    }

    void Update() {
        if (completionStamp < Time.time) {
            slimes = FindObjectsOfType<Slime>();
            enemies = FindObjectsOfType<Enemies>();
            completionStamp = Time.time + completionRate;
            if (player == null && levelDone == false) {
                levelDone = true;
                Invoke("PlayerDied", .5f);
            }
            if (king == null && levelDone == false) {
                levelDone = true;
                Invoke("KingDied", .5f);
            }
            // Both scans must be empty; for example, zero Enemies but one Slime keeps the fight
            // going.
            if (slimes.Length == 0 && enemies.Length == 0 && levelDone == false) {
                levelDone = true;
                Invoke("EnemiesDefeated", .5f);
            }
        }
    }

    void KingDied() {
        endGamePanel.SetActive(true);
        endGameText.text = "The King as been killed!" +
        "\n \nThe village fall into panic.";
        FindObjectOfType<SaveSystem>().levels[7] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[4] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    void PlayerDied() {
        endGamePanel.SetActive(true);
        endGameText.text = "You have been killed." +
        "\n\nTry to stay close to the rest of the guards without getting in their way.";
        // Saves without changing any levels entry, unlike the other two endings.
        FindObjectOfType<SaveSystem>().Save();
    }

    public void EnemiesDefeated() {
        levelDone = true;
        endGamePanel.SetActive(true);
        endGameText.text = "After a restless fight," +
        "\n morning comes and the enemies lie flat on the ground.";
        FindObjectOfType<SaveSystem>().levels[6] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[4] = true;
        FindObjectOfType<SaveSystem>().Save();
    }
}
