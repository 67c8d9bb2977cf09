/*
 * Drives the game as a player would: it registers the scenes, removes any earlier save, then steps
 * the engine through the splash, a click on the first level button and a fight in that level, and
 * finally prints the level buttons and the save file. Fight decides each step the hero takes, and
 * Press and Play advance whole 0.02-second frames. Play reports scene changes, new popups and
 * newly fallen Stats, each once, through the static fields kept across its calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: registers the scenes, runs the engine's frames, gives scripted input and
/// prints what the game does.
/// </summary>
public static class Program
{
    static string scene = "";
    /// <summary>
    /// HashSet.Add returns false for an item already held, and Play uses that as its filter, so
    /// each popup and each dead Stats is printed once however many frames it stays.
    /// </summary>
    static HashSet<FloatingText> popups = new HashSet<FloatingText>();
    static HashSet<Stats> fallen = new HashSet<Stats>();

    public static void Main()
    {
        // The getter of persistentDataPath creates the folder, so File.Delete finds the directory,
        // and with no file there it does nothing; either way no save from an earlier run is
        // present at start.
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "SaveData");
        File.Delete(Path.Combine(Application.persistentDataPath, "playerInfo.dat"));
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Splash);
        Play(3);

        LevelSelectButton first = UnityEngine.Object.FindObjectsOfType<LevelSelectButton>()[0];
        Console.WriteLine("Click on level " + first.levelNumber);
        // The button's world position becomes screen pixels; Input.MousePress maps them back with
        // the same camera one frame after the press is set, which the five frames of Play(.1f)
        // cover.
        Input.mousePosition = Camera.main.WorldToScreenPoint(first.transform.position);
        Input.SetMouseButton(0, true);
        Play(.1f);
        Input.SetMouseButton(0, false);
        var map = UnityEngine.Object.FindObjectOfType<LevelSelectManager>();
        Console.WriteLine("Info panel: " + map.selectedLevelNumber.text + ", " + map.selectedLevelName.text + ": " + map.selectedLevelDescription.text);
        map.LoadLevel();
        Play(.5f);

        Console.WriteLine("The hero draws his sword");
        Press(KeyCode.Alpha1);
        Quest quest = UnityEngine.Object.FindObjectOfType<Quest>();
        Player hero = UnityEngine.Object.FindObjectOfType<Player>();
        // The cap counts Fight calls, not frames: a call runs one frame, or two when it presses an
        // attack key.
        for (int frame = 0; frame < 3000 && !quest.endGamePanel.activeSelf; frame++)
        {
            Fight(hero);
        }
        Console.WriteLine("Quest: " + quest.endGameText.text.Replace("\n", " "));
        quest.LoadNextLevel();
        Play(.5f);
        foreach (LevelSelectButton button in UnityEngine.Object.FindObjectsOfType<LevelSelectButton>())
        {
            Console.WriteLine("Map shows level " + button.levelNumber + (button.completed ? ", completed" : ""));
        }
        Console.WriteLine("Save file: " + File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
    }

    /// <summary>
    /// Walks to the nearest enemy, turns to it and swings when in reach.
    /// </summary>
    static void Fight(Player hero)
    {
        Enemies enemy = hero ? UnityEngine.Object.FindObjectsOfType<Enemies>().Where(e => !e.GetComponent<Stats>().dead)
            .OrderBy(e => (e.transform.position - hero.transform.position).magnitude).FirstOrDefault() : null;
        if (!enemy)
        {
            Input.SetAxisRaw("Horizontal", 0);
            Input.SetAxisRaw("Vertical", 0);
            Play(Engine.frameTime);
            return;
        }
        Vector2 toEnemy = enemy.transform.position - hero.transform.position;
        bool inReach = Math.Abs(toEnemy.x) < 1.1f && Math.Abs(toEnemy.y) < .2f;
        // Aims at a point 0.9 short of the enemy along x: at toEnemy.x = 3 the sign of 2.1 walks
        // right, and at 0.5, with y still out of reach, the sign of -0.4 backs away.
        Input.SetAxisRaw("Horizontal", inReach ? 0 : Math.Sign(toEnemy.x - Math.Sign(toEnemy.x) * .9f));
        Input.SetAxisRaw("Vertical", Math.Abs(toEnemy.y) < .1f ? 0 : Math.Sign(toEnemy.y));
        if (inReach)
        {
            Press(toEnemy.x < 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
        }
        else
        {
            Play(Engine.frameTime);
        }
    }

    /// <summary>
    /// SetKey makes the key first down in the next frame, so GetKeyDown is true in the first of the
    /// two frames, and the key is released before the second.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Play(Engine.frameTime);
        Input.SetKey(key, false);
        Play(Engine.frameTime);
    }

    /// <summary>
    /// Runs the frames and prints the scenes loaded and the damage shown.
    /// </summary>
    static void Play(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
        {
            Engine.Step();
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine("Scene loaded: " + scene);
            }
            foreach (FloatingText popup in UnityEngine.Object.FindObjectsOfType<FloatingText>().Where(popups.Add))
            {
                Text number = popup.animator.GetComponent<Text>();
                // The number's colour is compared with one fixed colour; any other colour is
                // printed as blocked.
                Console.WriteLine("Hit for " + number.text + " at " + (Vector2)popup.transform.position + (number.color == new Color(0.56f, 0.0863f, 0.1765f, 1f) ? "" : ", blocked"));
            }
            foreach (Stats stats in UnityEngine.Object.FindObjectsOfType<Stats>().Where(s => s.dead && fallen.Add(s)))
            {
                Console.WriteLine(stats.name + " falls; golds: " + UnityEngine.Object.FindObjectOfType<SaveSystem>().golds);
            }
        }
    }
}
