using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with no save file, the game's scenes registered.
/// </summary>
public abstract class EngineTest
{
    protected readonly string savePath;

    protected EngineTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        savePath = Path.Combine(Application.persistentDataPath, "playerInfo.dat");
        Restart();
        Scenes.RegisterAll();
    }

    protected void Restart()
    {
        Engine.Clear();
        File.Delete(savePath);
    }

    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    protected static void Click(Vector3 worldPoint)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(worldPoint);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
    }

    /// <summary>
    /// A level's frame: the save, the main camera and the canvas that shows damage.
    /// </summary>
    protected static SaveSystem Level()
    {
        Scenes.MainCamera();
        Scenes.Canvas();
        return Scenes.SaveSystem();
    }

    /// <summary>
    /// A living thing with a body, a sword and the given side.
    /// </summary>
    protected static Stats Villager(float x, float y, bool badGuy = false, int alignement = 0)
    {
        GameObject body = Scenes.Body("Villager", x, y, new AnimationClip(), 1, out Transform feet);
        return body.Add<Stats>(s =>
        {
            s.maxHealth = 10;
            s.stamina = s.maxStamina = 5;
            s.feet = feet;
            s.badGuy = badGuy;
            s.alignement = alignement;
        });
    }

    /// <summary>
    /// A character whose trigger notices the hero, with its bubble (closed) and three choices.
    /// </summary>
    protected static T Npc<T>(float x, System.Action<T> set = null) where T : NPCCommunication
    {
        GameObject npc = Scenes.Create(typeof(T).Name, x, 0);
        npc.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 1; });
        return npc.Add<T>(n =>
        {
            n.textBubble = Scenes.Create("Bubble", 0, 0, npc.transform, false);
            n.myText = Scenes.Label("Text", n.textBubble.transform);
            n.firstChoice = Choice(n.textBubble, out n.firstOptionText);
            n.secondChoice = Choice(n.textBubble, out n.secondOptionText);
            n.thirdChoice = Choice(n.textBubble, out n.thirdOptionText);
            set?.Invoke(n);
        });
    }

    static GameObject Choice(GameObject bubble, out Text label)
    {
        GameObject choice = Scenes.Create("Choice", 0, 0, bubble.transform);
        label = Scenes.Label("Label", choice.transform);
        return choice;
    }

    protected static T Quest<T>() where T : Quest
    {
        return Scenes.Create("Quest").Add<T>(q =>
        {
            q.endGamePanel = Scenes.Create("EndGamePanel", active: false);
            q.endGameText = Scenes.Label("EndGameText", q.endGamePanel.transform);
        });
    }
}
