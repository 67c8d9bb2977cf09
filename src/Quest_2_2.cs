/*
 * Ends a defence level by watching the characters with alignement 0 found at Start. From ten
 * seconds after level load, Update counts how many of them still exist. If none are left it runs
 * End; otherwise, once autoEnd has passed, it runs SecondEnd. levelDone stops further checks once
 * either ending has run, and each ending sets its levels entry and levelCompleted[2] before
 * saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest_2_2 : Quest {
    Stats[] livingThings;
    public float completionRate;
    float completionStamp;
    public float autoEnd;
    List<GameObject> goodLivingThings = new List<GameObject>();

    void Start() {
        endGamePanel.SetActive(false);
        livingThings = FindObjectsOfType<Stats>();
        foreach (Stats thing in livingThings) {
            if (thing.alignement == 0) {
                goodLivingThings.Add(thing.gameObject);
            }
        }
        // This stamp is fixed and never moved, so checks start after 10 s of level time and then
        // run every frame.
        completionStamp = 10;
    }

    void Update() {
        if (completionStamp < Time.timeSinceLevelLoad && levelDone == false) {
            int goodGuys = 0;
            foreach (GameObject thing in goodLivingThings) {
                // Destroyed objects compare equal to null in Unity, so only surviving ones are
                // counted.
                if (thing != null) {
                    goodGuys++;
                }
            }
            if (goodGuys == 0) {
                levelDone = true;
                End();
            } else {
                if (autoEnd < Time.timeSinceLevelLoad) {
                    levelDone = true;
                    SecondEnd();
                }
            }
        }
    }

    void End() {
        endGamePanel.SetActive(true);
        endGameText.text = "The villagers where lacking protection. The entire village got killed. It was a true massacre.";
        FindObjectOfType<SaveSystem>().levels[8] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[2] = true;
        FindObjectOfType<SaveSystem>().Save();
    }

    void SecondEnd() {
        endGamePanel.SetActive(true);
        endGameText.text = "It seemed like an eternity,\npeople slaugthered,hiding,running for their lives... " +
        "\nMost of the villagers gor killed but some sussecfuly hide in a nearby cave." +
        "\nHow long will they last tough?";
        FindObjectOfType<SaveSystem>().levels[9] = true;
        FindObjectOfType<SaveSystem>().levelCompleted[2] = true;
        FindObjectOfType<SaveSystem>().Save();
    }
}
