using UnityEngine;

public class Quest_3_1 : Quest {
    KingCommunication king;
    Player player;
    float completionStamp;
    public float completionRate;
    Slime[] enemies1;
    Enemies[] enemies2;

    void Start() {
        king = FindObjectOfType<KingCommunication>();
        player = FindObjectOfType<Player>();
        levelDone = false;
    }

    void Update() {
        if (completionStamp < Time.time) {
            // The empty arrays are replaced at once by the searches below.
            enemies1 = new Slime[0];
            enemies2 = new Enemies[0];
            enemies1 = FindObjectsOfType<Slime>();
            enemies2 = FindObjectsOfType<Enemies>();
            completionStamp = Time.time + completionRate;
            if (player == null && levelDone == false) {
                levelDone = true;
                Invoke("PlayerDied", .5f);
            }
            if (king == null && levelDone == false) {
                levelDone = true;
                Invoke("KingDied", .5f);
            }
            // Both enemy types must be gone; player and king deaths are checked first and take
            // priority.
            if (enemies1.Length == 0 && enemies2.Length == 0 && levelDone == false) {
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
        // This quest records completion in slot 4 of levelCompleted, while levels 6 and 7 are the
        // branches it opens.
        FindObjectOfType<SaveSystem>().levelCompleted[4] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    void PlayerDied() {
        endGamePanel.SetActive(true);
        endGameText.text = "You have been killed." +
        "\n\nTry to stay close to the rest of the guards without getting in their way.";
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
