/*
 * Builds one scene on the UnityEngine stubs and drives it with text commands, filling each
 * script's public fields by hand as an inspector would. The constructor resets the static Engine
 * and creates the goblin, the item handler, the audio objects and one button per command word. It
 * then steps one frame, in which every active script gets Start. Run turns a line into a button
 * press, a key, a click or a wait, steps frames where needed, and answers with State's report or
 * the usage text. Main loops Run over standard input until input ends or Engine.quit is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part: the scene as Unity's inspector would set it, the frame loop and typed commands.
public class Game
{
    /// <summary>
    /// Seconds per simulated frame: wait 1 runs 50 frames, and a key or click is down for just one
    /// frame.
    /// </summary>
    public const float frameTime = 0.02f;
    /// <summary>
    /// Each name must be a public GameObject field of GoblinScript, since the constructor and State
    /// reach these fields by reflection; otherwise GetField returns null and the call on it throws.
    /// </summary>
    static readonly string[] faceParts = { "RightEyeNeutral", "RightEyeAngry", "RightEyeShut", "RightEyeHalfShut",
        "LeftEyeNeutral", "LeftEyeAngry", "LeftEyeShut", "LeftEyeHalfShut", "MouthHappy", "MouthNeutral", "MouthOpen" };
    static readonly string[] animatorBools = { "isSkipping", "isJumping", "isEating", "magic", "DanceA", "DanceB" };
    const string usage = "commands: right, left, jump, exit, chicken, apple, carrot, magic, music, play, next, previous, "
        + "key F|P|LeftBracket|RightBracket|LeftShift, click X Y, wait SECONDS";

    public GoblinScript goblin;
    public ItemHandler items;
    public AudioScript audio;
    Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    public Game()
    {
        // Engine's state is static, so without this reset a new Game would keep the objects,
        // coroutines and quit flag of an earlier one.
        Engine.Reset();
        Engine.ground = -2;

        var goblinObject = new GameObject("Goblin");
        goblinObject.transform.position = new Vector3(0, Engine.ground, 0);
        goblin = goblinObject.AddComponent<GoblinScript>();
        goblin.Goblin = goblinObject;
        goblin.animator = goblinObject.AddComponent<Animator>();
        goblinObject.AddComponent<Rigidbody2D>();
        goblinObject.AddComponent<Collider2D>().size = new Vector3(2, 3, 1);
        foreach (var part in faceParts)
        {
            typeof(GoblinScript).GetField(part).SetValue(goblin, new GameObject(part));
        }
        goblin.moveRightButton = NewButton("right");
        // Run calls OnPointerDown on a button's first IPointerDownHandler before onClick, so right
        // and left reach these components; jump and exit fire only onClick.
        goblin.moveRightButton.gameObject.AddComponent<MoveRightDown>().character = goblin;
        goblin.moveLeftButton = NewButton("left");
        goblin.moveLeftButton.gameObject.AddComponent<MoveLeftDown>().character = goblin;
        goblin.jumpButton = NewButton("jump");
        goblin.exitButton = NewButton("exit");

        items = new GameObject("ItemHandler").AddComponent<ItemHandler>();
        items.animator = goblin.animator;
        items.item = new[] { Prefab("Chicken", true), Prefab("Apple", true), Prefab("Carrot", true), Prefab("Placeholder", false), Prefab("Sparkle", false) };
        items.foodSpawner = new GameObject("FoodSpawner");
        items.particleSpawner = new GameObject("ParticleSpawner");
        items.magicWand = new GameObject("MagicWand");
        items.wandStar = new GameObject("WandStar");
        items.chickenButton = NewButton("chicken");
        items.appleButton = NewButton("apple");
        items.carrotButton = NewButton("carrot");
        items.magicButton = NewButton("magic");

        var musicBox = new GameObject("MusicBox");
        musicBox.transform.position = new Vector3(0, 20, 0);
        musicBox.AddComponent<Rigidbody2D>();
        goblin.musicBox = musicBox;
        audio = new GameObject("Audio").AddComponent<AudioScript>();
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.trackList = Enumerable.Range(1, 5).Select(i => new AudioClip { name = "Track " + i }).ToArray();
        audio.musicBox = musicBox;
        audio.goblin = goblinObject;
        audio.musicButton = NewButton("music");
        audio.playButton = NewButton("play");
        audio.nextButton = NewButton("next");
        audio.previousButton = NewButton("previous");

        new GameObject("Main Camera").AddComponent<Camera>();
        var musicButtonObject = new GameObject("MusicButton");
        musicButtonObject.transform.position = new Vector3(20, 10, 0);
        musicButtonObject.AddComponent<Collider>();
        // A click within half a unit of (20, 10) hits this object's 1 by 1 Collider through the
        // raycast, and its OnClick relays to the music button.
        musicButtonObject.AddComponent<MusicButton>().OnClick.AddListener(() => { audio.musicButton.onClick.Invoke(); });

        Engine.Step(frameTime);
    }

    Button NewButton(string command)
    {
        return buttons[command] = new GameObject(command + "Button").AddComponent<Button>();
    }

    /// <summary>
    /// Prefabs start inactive, so Count skips them, while the copies Instantiate makes are active;
    /// only food gets a body and a trigger box, so only food copies fall and touch other boxes.
    /// </summary>
    static GameObject Prefab(string name, bool food)
    {
        var prefab = new GameObject(name);
        prefab.tag = name;
        if (food)
        {
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<Collider2D>();
        }
        prefab.SetActive(false);
        return prefab;
    }

    public string Run(string line)
    {
        // An empty line gives no words and falls through to the usage text.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words after the first are read in the invariant culture; a word that is not a number
        // becomes NaN, which click and wait reject, as in wait soon.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        if (words.Length == 1 && buttons.TryGetValue(words[0], out var button))
        {
            // No frame is stepped here, so the report shows only what the handlers did at once.
            button.gameObject.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
            button.onClick.Invoke();
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key))
        {
            // The key is queued, then is down during the one frame stepped here.
            Input.PressKey(key);
            Engine.Step(frameTime);
        }
        else if (words.Length == 3 && words[0] == "click" && !numbers.Any(float.IsNaN))
        {
            Input.Click(new Vector3(numbers[0], numbers[1], 0));
            Engine.Step(frameTime);
        }
        else if (words.Length == 2 && words[0] == "wait" && numbers[0] >= 0)
        {
            // The wait is rounded to whole frames: wait 0.5 runs 25 frames and wait 5.04 runs 252.
            for (int i = 0; i < Math.Round(numbers[0] / frameTime); i++)
            {
                Engine.Step(frameTime);
            }
        }
        else
        {
            return usage;
        }
        return State();
    }

    public static int Count(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    string State()
    {
        var position = goblin.Goblin.transform.position;
        var box = audio.musicBox.transform.position;
        var play = audio.playButton.transform.position;
        // A y rotation of 180 or more reads as facing left; the face and animator lines list the
        // active face objects and the true booleans from animatorBools.
        return string.Format(CultureInfo.InvariantCulture,
            "goblin x {0:0.00} y {1:0.00} facing {2} idle {3}\nface: {4}\nanimator: {5}\n"
            + "music box active {6} x {7:0.00} y {8:0.00} track {9} clip {10} playing {11} play button x {12:0.00} y {13:0.00}\n"
            + "Chicken {14} Apple {15} Carrot {16} sparkles {17} wand {18}",
            position.x, position.y, goblin.Goblin.transform.eulerAngles.y >= 180 ? "left" : "right", goblin.idle,
            string.Join(" ", faceParts.Where(p => ((GameObject)typeof(GoblinScript).GetField(p).GetValue(goblin)).activeSelf)),
            string.Join(" ", animatorBools.Where(goblin.animator.GetBool)),
            audio.musicBox.activeSelf, box.x, box.y, audio.track, audio.musicSource.clip.name, audio.musicSource.isPlaying, play.x, play.y,
            Count("Chicken"), Count("Apple"), Count("Carrot"), Count("Sparkle"), items.magicWand.activeSelf);
    }

    public static void Main()
    {
        var game = new Game();
        string line;
        // Lines after the one that sets Engine.quit stay unread.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(game.Run(line));
        }
    }
}
