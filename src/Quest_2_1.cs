/*
 * Ends the level when the player or the king is destroyed, or when one of three public choice
 * methods is called from outside this file. Update, throttled by completionRate, checks the cached
 * Player and KingCommunication and schedules the matching ending half a second later by Invoke.
 * Every ending shows the end panel. All but PlayerDied also set a levels entry and
 * levelCompleted[1] before saving.
 */
using UnityEngine;

public class Quest_2_1 : Quest {
    KingCommunication king;
    Player player;
    float completionStamp;
    public float completionRate;

    void Start() {
        king = FindObjectOfType<KingCommunication>();
        player = FindObjectOfType<Player>();
        levelDone = false;
    }

    void Update() {
        if (completionStamp < Time.time) {
            // Stamping before the checks puts the next check completionRate seconds from now; with
            // a 1 s rate, a check at 4.0 s schedules the next at 5.0 s.
            completionStamp = Time.time + completionRate;
            if (player == null && levelDone == false) {
                levelDone = true;
                Invoke("PlayerDied", .5f);
            }
            // levelDone is already true after a player death, so a king lost in the same check is
            // ignored.
            if (king == null && levelDone == false) {
                levelDone = true;
                Invoke("KingDied", .5f);
            }
        }
    }

    void KingDied() {
        endGamePanel.SetActive(true);
        endGameText.text = "The King as been killed!" +
        "\n \nThe village fall into panic.";
        FindObjectOfType<SaveSystem>().levels[3] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[1] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    void PlayerDied() {
        endGamePanel.SetActive(true);
        endGameText.text = "You have been killed." +
        "\n\nMaybe you should try again, without attacking anyone. Unless you want to assassinate the king.";
        // Saves the current state without setting any levels entry or marking levelCompleted.
        FindObjectOfType<SaveSystem>().Save();
    }

    public void HelpTheAlchemist() {
        levelDone = true;
        endGamePanel.SetActive(true);
        endGameText.text = "You chose to assist the alchemist." +
        "\nMaybe you'll learn a bit more about what's happening";
        FindObjectOfType<SaveSystem>().levels[13] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[1] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    public void TakePartInTheNightWatch() {
        levelDone = true;
        endGamePanel.SetActive(true);
        endGameText.text = "You decided to defend the village tonight. " +
        "\n\n Let's Hope everything goes well.";
        FindObjectOfType<SaveSystem>().levels[4] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[1] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    public void HelpButterKnife() {
        levelDone = true;
        endGamePanel.SetActive(true);
        endGameText.text = "You'll take part in Sir ButterKnife's expedition and try to find assistance in the neibhoring kingdom.";
        FindObjectOfType<SaveSystem>().levels[5] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[1] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

}
