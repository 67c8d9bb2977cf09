/*
 * Builds in code the objects each scene holds: RegisterAll hands three scene names and their
 * builder methods to SceneManager. Each builder creates GameObjects with Create and attaches
 * components with Add, whose callback fills the fields. Shared pieces are helpers that the
 * builders combine: the save, the music, the camera, the popup prefab and the fighters' bodies.
 * Body gives hero and enemy the same layout of rigidbody, collider, animator, feet and sword, and
 * AttackClip times the sword's collider and events within one swing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the game's scene files and prefabs hold, built in code: the host's side.
/// </summary>
public static class Scenes
{
    public const string Splash = "Splash";
    public const string Map = "LevelSelectScreen";
    public const string Level1_1 = "Level 1-1";

    /// <summary>
    /// Fourteen entries, one per save slot made by SaveSystem(); an entry's index gives the button
    /// its slot, its grid place and its object name, and every "End" entry gets endLevel.
    /// </summary>
    static readonly string[] levelNumbers = { "1-1", "2-1", "2-2", "End", "3-1", "3-2", "End", "End", "End", "End", "End", "End", "End", "End" };

    public static void RegisterAll()
    {
        SceneManager.Register(Splash, BuildSplash);
        SceneManager.Register(Map, BuildMap);
        SceneManager.Register(Level1_1, BuildLevel1_1);
    }

    /// <summary>
    /// x and y are local to parent, since SetParent here keeps no world position. An object made
    /// inactive keeps its components from being woken by Engine.Step and out of FindObjectsOfType
    /// until it is active.
    /// </summary>
    public static GameObject Create(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// The callback runs right after AddComponent. The engine wakes a component only at the start
    /// of a later Step, so the fields set here are in place before its Awake.
    /// </summary>
    public static T Add<T>(this GameObject gameObject, Action<T> set = null) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    public static Text Label(string name, Transform parent)
    {
        return Create(name, 0, 0, parent).Add<Text>();
    }

    public static void BuildSplash()
    {
        Create("LevelManager").Add<LevelManager>(m => { m.splashScreen = true; m.timer = 2; });
        SaveSystem();
        Music();
    }

    /// <summary>
    /// The save with its 14 level slots, the first one unlocked.
    /// </summary>
    public static SaveSystem SaveSystem()
    {
        return Create("SaveSystem").Add<SaveSystem>(s =>
        {
            s.levels = new bool[14];
            s.levels[0] = true;
            s.levelCompleted = new bool[14];
            s.volume = .5f;
        });
    }

    public static AudioSource Music()
    {
        GameObject music = Create("Music");
        music.Add<MusicManager>();
        return music.Add<AudioSource>();
    }

    public static GameObject MainCamera()
    {
        GameObject camera = Create("Main Camera");
        // Camera.main looks for this tag; both the click in Input.MousePress and Program need that
        // camera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.Add<Camera>();
        return camera;
    }

    public static void BuildMap()
    {
        MainCamera().Add<CameraMenuFollow>(c => { c.cmlX = 12; c.cmlY = 8; c.speed = .1f; });
        Create("EventSystem").Add<EventSystem>();
        GameObject canvas = Create("Canvas");
        GameObject infoPanel = Create("LevelInfoPanel", 0, 0, canvas.transform, false);
        Create("Manager").Add<LevelSelectManager>(m =>
        {
            m.cameraCheck = Create("CameraCheck", 0, 0, canvas.transform).Add<Image>();
            m.optionPanel = Create("OptionPanel", 0, 0, canvas.transform, false);
            m.instructionPanel = Create("InstructionPanel", 0, 0, canvas.transform, false);
            m.levelInfoPanel = infoPanel;
            m.selectedLevelNumber = Label("Number", infoPanel.transform);
            m.selectedLevelName = Label("Name", infoPanel.transform);
            m.selectedLevelDescription = Label("Description", infoPanel.transform);
            m.loadButton = Create("LoadButton", 0, 0, infoPanel.transform);
            // Two rows of seven: slot % 7 * 2 - 6 gives x from -6 to 6 in steps of 2. The integer
            // slot / 7 gives y -1.5 for slots 0 to 6 and 1.5 for slots 7 to 13, so slot 8 sits at
            // (-4, 1.5).
            m.buttons = levelNumbers.Select((number, slot) => Create("Level " + slot, slot % 7 * 2 - 6, slot / 7 * 3 - 1.5f).Add<LevelSelectButton>(b =>
            {
                b.levelNumber = number;
                b.levelName = "Level " + number;
                b.levelDescription = "Slot " + slot + " of the story.";
                // Of these names, only "Level 1-1" is registered as a scene by RegisterAll.
                b.levelToLoad = "Level " + number;
                b.endLevel = number == "End";
                b.myFill = b.gameObject.Add<SpriteRenderer>();
                // This collider is what a click at the button's screen point hits.
                b.gameObject.Add<Collider2D>();
            })).ToArray();
        });
    }

    public static void BuildLevel1_1()
    {
        Player hero = Hero(0, 0);
        GameObject camera = MainCamera();
        camera.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 2; });
        camera.Add<CameraFollow>(c => { c.target = hero.transform; c.speed = 1; });
        GameObject canvas = Canvas();
        canvas.Add<UIManager>(u =>
        {
            u.escPanel = Create("EscPanel", 0, 0, canvas.transform);
            u.healthSlider = Create("HealthSlider", 0, 0, canvas.transform).Add<Slider>();
            u.staminaSlider = Create("StaminaSlider", 0, 0, canvas.transform).Add<Slider>();
            u.healthText = Label("HealthText", canvas.transform);
            u.staminaText = Label("StaminaText", canvas.transform);
            u.goldText = Label("GoldText", canvas.transform);
        });
        Enemy(4, 1);
        Enemy(-4, -1);
        Create("Quest").Add<Quest_1_1>(q =>
        {
            q.endGamePanel = Create("EndGamePanel", 0, 0, canvas.transform, false);
            q.endGameText = Label("EndGameText", q.endGamePanel.transform);
            q.completionRate = .5f;
        });
    }

    /// <summary>
    /// The canvas that popups appear under, with the GameManager that prepares them.
    /// </summary>
    public static GameObject Canvas()
    {
        // Registering the popup as a prefab marks its tree as an asset and takes its components
        // out of the engine, so the prefab never wakes or shows up in FindObjectsOfType.
        Resources.Register("Prefabs/PopupTextParent", PopupPrefab());
        GameObject canvas = Create("Canvas");
        canvas.Add<GameManager>();
        return canvas;
    }

    public static GameObject PopupPrefab()
    {
        GameObject popup = Create("PopupTextParent");
        GameObject text = Create("PopupText", 0, 0, popup.transform);
        text.Add<Text>();
        // The text's animator holds only the entry clip, under "", one second long;
        // GetCurrentAnimatorClipInfo returns it while no trigger clip plays.
        popup.Add<FloatingText>(f => f.animator = text.Add<Animator>(a => a.clips[""] = new AnimationClip { length = 1 }));
        return popup;
    }

    /// <summary>
    /// A swing: the events arm the weapon and the clip switches its collider on, then both off.
    /// </summary>
    public static AnimationClip AttackClip(string armEvent, params (float time, string name, float value)[] more)
    {
        // The swing lasts 0.4 s. At 0.1 s the arm event is sent with 1 and the Weapon child's
        // collider goes on; at 0.3 s the event is sent with -1 and the collider goes off. Extra
        // events keep their own times, and all events go to the components of the animator's
        // object.
        var clip = new AnimationClip { length = .4f };
        clip.events.Add(new AnimationEvent { functionName = armEvent, floatParameter = 1, time = .1f });
        clip.events.Add(new AnimationEvent { functionName = armEvent, floatParameter = -1, time = .3f });
        clip.events.AddRange(more.Select(e => new AnimationEvent { functionName = e.name, floatParameter = e.value, time = e.time }));
        clip.colliderSwitches.Add((.1f, "Weapon", true));
        clip.colliderSwitches.Add((.3f, "Weapon", false));
        return clip;
    }

    /// <summary>
    /// A body with rigidbody, collider, animator, feet and a sword whose collider starts off.
    /// </summary>
    public static GameObject Body(string name, float x, float y, AnimationClip attack, float damage, out Transform feet)
    {
        GameObject body = Create(name, x, y);
        body.Add<Rigidbody2D>();
        body.Add<Collider2D>(c => c.radius = .4f);
        body.Add<Animator>(a => a.clips["Attack"] = attack);
        feet = Create("Feet", 0, -.5f, body.transform).transform;
        // AttackClip's collider switches find this child by the path "Weapon", so the name must
        // match.
        GameObject weapon = Create("Weapon", .6f, 0, body.transform);
        weapon.Add<Weapon>(w => w.damage = damage);
        // The collider starts off, so the sword can touch anything only while the clip has
        // switched it on.
        weapon.Add<Collider2D>(c => { c.isTrigger = true; c.radius = .3f; c.enabled = false; });
        return body;
    }

    public static Player Hero(float x, float y)
    {
        // The hero's clip also sends SetAttackAllowed with -1 at the swing's start and 1 at its
        // 0.4 s end; the hero's sword does 2 damage, the enemy's 1.
        GameObject body = Body("Hero", x, y, AttackClip("SetWeaponAttacking", (0, "SetAttackAllowed", -1), (.4f, "SetAttackAllowed", 1)), 2, out Transform feet);
        Weapon weapon = body.transform.GetComponentInChildren<Weapon>();
        weapon.playerWeapon = true;
        Player hero = body.Add<Player>(p =>
        {
            p.speed = 2;
            p.attackSpeed = .5f;
            p.offenseLimit = 3;
            p.maxHealth = 10;
            p.maxStamina = p.stamina = 10;
            p.staminaRegen = .5f;
            p.feet = feet;
            p.weapon = weapon.gameObject;
        });
        GameObject bubble = Create("PlayerCanvas");
        bubble.Add<PlayerCanvas>(c =>
        {
            c.player = body.transform;
            c.offset = new Vector2(0, 1);
            c.myBubble = Create("Bubble", 0, 0, bubble.transform, false);
            c.myText = Label("Text", c.myBubble.transform);
        });
        return hero;
    }

    public static Enemies Enemy(float x, float y)
    {
        GameObject body = Body("Enemy", x, y, AttackClip("SetWeaponActive"), 1, out Transform feet);
        body.Add<Stats>(s =>
        {
            s.badGuy = true;
            s.alignement = 1;
            s.maxHealth = 4;
            s.maxStamina = s.stamina = 5;
            s.goldPieces = 3;
            s.feet = feet;
        });
        GameObject trigger = Create("EnemyTrigger", 0, 0, body.transform);
        trigger.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 3; });
        trigger.Add<EnemyTrigger>();
        return body.Add<Enemies>(e => { e.speed = 1; e.attackRate = 1; e.attackRange = 1; });
    }
}
