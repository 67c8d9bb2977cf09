/*
 * Drives the splash and level map scenes, the map's option panel and the SaveSystem's file round
 * trip. Tests load scenes by name or build them through Scenes, then check what outlives a scene
 * change: the LevelManager, the SaveSystem and the music AudioSource are each expected to remain
 * as one instance. Several tests read savePath directly to confirm what Save wrote, so the JSON
 * keys asserted there are part of what must stay stable.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void SplashLoadsTheMapAfterItsTimerAndOneLevelManagerStays()
    {
        SceneManager.LoadScene(Scenes.Splash);
        // The splash is expected to switch to the map between 1.9 and 2.1 s.
        Engine.Run(1.9f);
        Assert.Equal(Scenes.Splash, SceneManager.GetActiveScene().name);
        Engine.Run(.2f);
        Assert.Equal(Scenes.Map, SceneManager.GetActiveScene().name);
        LevelManager kept = Object.FindObjectOfType<LevelManager>();
        // A second LevelManager added after the first is gone one step later, so the one already
        // present is kept and duplicates are dropped.
        Scenes.Create("Copy").Add<LevelManager>();
        Engine.Step();
        Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<LevelManager>()));
    }

    [Fact]
    public void SaveWritesJsonLoadsItAtStartKeepsValuesOnBadJsonAndResets()
    {
        SaveSystem save = Scenes.SaveSystem();
        // One step first, so the SaveSystem's start-up load runs before the fields are set and
        // would not overwrite them.
        Engine.Step();
        save.levels[3] = save.cameraConstantFollow = true;
        save.golds = 7;
        save.volume = .25f;
        save.Save();
        Assert.Contains("\"golds\":7", File.ReadAllText(savePath));
        // After Clear, a fresh SaveSystem reads the file on its first step and gets back the
        // unlocked slot, the camera mode, 7 golds and volume 0.25.
        Engine.Clear();
        save = Scenes.SaveSystem();
        Engine.Step();
        Assert.True(save.levels[3] && save.cameraConstantFollow);
        Assert.Equal((7, .25f), (save.golds, save.volume));
        // A file that is not JSON leaves the in-memory golds at 2 instead of resetting them or
        // throwing.
        File.WriteAllText(savePath, "not json");
        save.golds = 2;
        save.Load();
        Assert.Equal(2, save.golds);
        // ResetSave leaves only slot 0 unlocked, golds at 0 and volume at 0.5.
        save.ResetSave();
        Assert.Equal(new[] { true, false, false, false }, save.levels[..4]);
        Assert.Equal((0, .5f), (save.golds, save.volume));
        SceneManager.LoadScene(Scenes.Map);
        Engine.Step();
        Assert.Same(save, Object.FindObjectOfType<SaveSystem>());
    }

    [Fact]
    public void LevelMapShowsUnlockedLevelsInTheirColours()
    {
        SaveSystem save = Scenes.SaveSystem();
        // Slot 0 is not set here, yet its button shows, so with slots 1 and 3 set the expected
        // visibility is shown, shown, hidden, shown.
        save.levels[1] = save.levels[3] = save.levelCompleted[0] = true;
        Scenes.BuildMap();
        Engine.Step();
        LevelSelectButton[] buttons = Object.FindObjectOfType<LevelSelectManager>().buttons;
        Assert.Equal(new[] { true, true, false, true }, System.Array.ConvertAll(buttons[..4], b => b.gameObject.activeSelf));
        Assert.Equal(new[] { Color.cyan, Color.white, Color.red }, new[] { buttons[0].myFill.color, buttons[1].myFill.color, buttons[3].myFill.color });
        // No Step follows Load, so Load is expected to refresh the map buttons itself, showing
        // slot 2.
        save.levels[2] = true;
        save.Save();
        save.Load();
        Assert.True(buttons[2].gameObject.activeSelf);
    }

    [Fact]
    public void ClickOnAnUnlockedLevelFillsTheInfoPanelAndLoadOpensIt()
    {
        Scenes.SaveSystem().levels[3] = true;
        Scenes.BuildMap();
        Engine.Step();
        var map = Object.FindObjectOfType<LevelSelectManager>();
        // Clicking unlocked slot 3 opens the info panel but keeps the load button hidden.
        Click(map.buttons[3].transform.position);
        Assert.True(map.levelInfoPanel.activeSelf);
        Assert.False(map.loadButton.activeSelf);
        Click(map.buttons[2].transform.position);
        // With the pointer over a UI object the click on slot 0 is ignored, and the hidden slot 2
        // click did not change the number either, so it still reads "End".
        EventSystem.current.pointerOverGameObject = true;
        Click(map.buttons[0].transform.position);
        Assert.Equal("End", map.selectedLevelNumber.text);
        EventSystem.current.pointerOverGameObject = false;
        Click(map.buttons[0].transform.position);
        Assert.Equal(("1-1", "Level 1-1", "Slot 0 of the story."), (map.selectedLevelNumber.text, map.selectedLevelName.text, map.selectedLevelDescription.text));
        Assert.True(map.loadButton.activeSelf);
        // LoadLevel opens the selected level by the next step.
        map.LoadLevel();
        Engine.Step();
        Assert.Equal(Scenes.Level1_1, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OptionsTogglePanelsSaveCameraFollowAndVolumeResetAndQuit()
    {
        SaveSystem save = Scenes.SaveSystem();
        AudioSource music = Scenes.Music();
        Scenes.BuildMap();
        // 0.04 s lets the map's start-up code run before the panels are toggled.
        Engine.Run(.04f);
        var map = Object.FindObjectOfType<LevelSelectManager>();
        // The option and instruction panels toggle independently of each other.
        map.ToggleOptionPanel();
        map.ToggleInstructionPanel();
        Assert.True(map.optionPanel.activeSelf && map.instructionPanel.activeSelf);
        map.ToggleOptionPanel();
        Assert.False(map.optionPanel.activeSelf);
        // Each call flips the follow mode and saves at once: grey check and
        // "constantCameraFollow":true in the file when on, white when off. The file key differs
        // from the SaveSystem field cameraConstantFollow.
        map.ChangeCameraFollow();
        Assert.Equal(Color.gray, map.cameraCheck.color);
        Assert.Contains("\"constantCameraFollow\":true", File.ReadAllText(savePath));
        map.ChangeCameraFollow();
        Assert.Equal(Color.white, map.cameraCheck.color);
        // ChangeMusic adds its delta to the current volume, here 0.5 - 0.25 = 0.25, applied to the
        // music source and written to the file.
        map.ChangeMusic(-.25f);
        Assert.Equal(.25f, music.volume);
        Assert.Contains("\"volume\":0.25", File.ReadAllText(savePath));
        // The click selects slot 0 so that ResetSave visibly clears the selection and closes the
        // info panel.
        Click(map.buttons[0].transform.position);
        map.ResetSave();
        Assert.Equal("", map.levelToLoad);
        Assert.False(map.levelInfoPanel.activeSelf);
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // The handler is removed right after Quit so it does not fire in later tests.
        Application.quitting += onQuit;
        map.Quit();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void MouseNearAnEdgeScrollsTheMapUpToItsLimits()
    {
        Scenes.SaveSystem();
        Scenes.BuildMap();
        // A mouse 10 pixels from the top-left corner for 3 s scrolls left and up until the camera
        // stops at x -5.4 and y between 3 and 3.11.
        Input.mousePosition = new Vector3(10, Screen.height - 10);
        Engine.Run(3);
        Transform camera = Camera.main.transform;
        Assert.Equal(-5.4f, camera.position.x, .01f);
        Assert.InRange(camera.position.y, 3f, 3.11f);
        // At screen centre the camera is expected not to move at all.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        Vector3 stopped = camera.position;
        Engine.Run(1);
        Assert.Equal(stopped, camera.position);
    }

    [Fact]
    public void MusicTakesTheSavedVolumeOnItsFirstFrameAndStaysTheOnlyOneWhenItsSceneLoadsAgain()
    {
        // Volume 0.75 is saved to the file and the scene cleared, so the music in the splash can
        // only get it from the save.
        Scenes.SaveSystem().volume = .75f;
        Engine.Step();
        Object.FindObjectOfType<SaveSystem>().Save();
        Engine.Clear();
        SceneManager.LoadScene(Scenes.Splash);
        Engine.Run(.04f);
        AudioSource music = Object.FindObjectOfType<AudioSource>();
        Assert.Equal(.75f, music.volume);
        // Past the splash timer the map has loaded and the same AudioSource is still there.
        Engine.Run(2.1f);
        Assert.Same(music, Object.FindObjectOfType<AudioSource>());
        // Loading the splash again leaves a single AudioSource, and it is the original.
        SceneManager.LoadScene(Scenes.Splash);
        Engine.Run(.04f);
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<AudioSource>()));
    }

    [Fact]
    public void QuestLoadNextLevelGoesBackToTheMap()
    {
        Scenes.SaveSystem();
        // A LevelManager is present, and the base Quest's LoadNextLevel goes to the map by the
        // next step.
        Scenes.Create("LevelManager").Add<LevelManager>();
        Quest<Quest>().LoadNextLevel();
        Engine.Step();
        Assert.Equal(Scenes.Map, SceneManager.GetActiveScene().name);
    }
}
