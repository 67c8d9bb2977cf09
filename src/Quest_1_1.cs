/*
 * Watches the level for the player's death or the last enemy's removal, and records the outcome.
 * Update is throttled by completionRate and re-scans for Enemies on each check. Setting levelDone
 * before each Invoke lets only the first ending fire, two seconds later. Both endings show the end
 * panel, set a levels entry and levelCompleted[0], then save.
 */
using UnityEngine;

public class Quest_1_1 : Quest {
    public float completionRate;
    Enemies[] enemies;
    float completionStamp;
    Player player;

    void Start() {
        enemies = FindObjectsOfType<Enemies>();
        player = FindObjectOfType<Player>();
        levelDone = false;
    }

    void Update() {
        if (completionStamp < Time.time) {
            enemies = FindObjectsOfType<Enemies>();
            // player is cached in Start, so this is Unity's destroyed-object check; it runs before
            // the enemy check, so death wins a tie.
            if (player == null && levelDone == false) {
                levelDone = true;
                Invoke("PlayerDead", 2f);
            }
            if (enemies.Length == 0 && levelDone == false) {
                levelDone = true;
                Invoke("FinishLevel", 2f);
            }
            completionStamp = Time.time + completionRate;
        }
    }

    void PlayerDead() {
        endGamePanel.SetActive(true);
        endGameText.text = "You died." +
        "\n \nWho knows what will happen next?";
        FindObjectOfType<SaveSystem>().levels[2] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[0] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    void FinishLevel() {
        endGamePanel.SetActive(true);
        endGameText.text = "You successfully reppelled the attackers." +
        "\n \nYou should now go see the king to inform him.";
        FindObjectOfType<SaveSystem>().levels[1] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[0] = true;
        FindObjectOfType<SaveSystem>().Save();
    }
}
