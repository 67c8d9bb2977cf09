/*
 * Ends a level either when Sir ButterKnife's communication object disappears or when one of two
 * public join methods is called from outside this file. Update, throttled by completionRate,
 * checks the reference found in Start and calls the death ending directly rather than via Invoke.
 * Each ending shows the end panel, sets its own levels entry and levelCompleted[5], saves, then
 * sets levelDone.
 */
using UnityEngine;

public class Quest_3_2 : Quest {
    public SirButterKnifeCommunication butterKnife;
    float completionStamp;
    public float completionRate;

    void Start() {
        // Any inspector value of this public field is replaced by the scene lookup here.
        butterKnife = FindObjectOfType<SirButterKnifeCommunication>();
        levelDone = false;
    }

    void Update() {
        if (completionStamp < Time.time) {
            completionStamp = Time.time + completionRate;
            // Once any ending has set levelDone, this check no longer fires.
            if (butterKnife == null && levelDone == false) {
                levelDone = true;
                SirButtersKnifeDeath();
            }
        }
    }

    public void JoinCountessChopStick() {
        endGamePanel.SetActive(true);
        endGameText.text = "You found Countess ChopStick." +
        "\nShe asked to see King Splay right away. Let's hope Sir ButterKnife will be fine by himself";
        FindObjectOfType<SaveSystem>().levels[12] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[5] = true;
        FindObjectOfType<SaveSystem>().Save();
        levelDone = true;
    }

    public void JoinSirButterKnife() {
        endGamePanel.SetActive(true);
        endGameText.text = "You found Sir ButterKnife back, time to continue your journey together.";
        FindObjectOfType<SaveSystem>().levels[11] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[5] = true;
        FindObjectOfType<SaveSystem>().Save();
        levelDone = true;

    }

    public void SirButtersKnifeDeath() {
        endGamePanel.SetActive(true);
        endGameText.text = "Sir ButterKnife got killed. How coudl this happen to the chief of the guard?";
        FindObjectOfType<SaveSystem>().levels[10] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[5] = true;
        FindObjectOfType<SaveSystem>().Save();
        levelDone = true;

    }

}
