/*
 * Sets up a self-contained game scene and plays a list of timed player actions against it. Build
 * resets the engine, points the app's data and cache folders at a new temporary folder, and fixes
 * the screen size before Make builds the object tree. Make wires the main game and the tutorial to
 * the same shared UI, touch, music, avatar, monkey and prefab objects under an inactive root, then
 * activates the root last. Play reads each action line, advances the clock with RunUntil to the
 * line's time, then injects a two-frame touch through Input.SetTouches or invokes a button's
 * onClick.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: builds the game scene (blank placeholders for art, animation
/// clips named after the states the code plays), sets the phone's folders and screen, and plays an
/// actions file frame by frame. The tutorial starts active, the main game inactive.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Seconds per simulated frame. RunUntil steps by it, and Gesture uses it as the touch
    /// deltaTime, so each gesture advances the clock by two frames (0.04 s).
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// References to the built controllers, kept so callers can inspect or drive the scene after
    /// Build.
    /// </summary>
    public NoviceGameController Tutorial;
    public GameController MainGame;
    public UIController UI;
    public MusicSynthController Music;
    public MapController Map;
    public CustomTouch Touch;
    public CountDownNumber CountDown;
    public PeiJueController Monkey;
    public LeftPlayer_AvatarController LeftAvatar;
    public RightPlayer_AvatarController RightAvatar;
    public ImageEffect Markers;
    public NoviceEvaluateController Evaluate;
    /// <summary>
    /// Indexed by GameConfig.PrefabEnum value; Make fills slots 1 to 8 and leaves slot 0 null.
    /// </summary>
    public NoteController[] NotePrefabs = new NoteController[9];

    /// <summary>
    /// Incremented before each gesture, so the first touch gets id 1 and every later gesture gets a
    /// new id.
    /// </summary>
    int fingerId;

    /// <summary>
    /// Must run before Play; a new GUID-named folder means each run starts with empty persistent
    /// data.
    /// </summary>
    public static GameScene Build(string streamingAssetsPath)
    {
        Engine.Reset();
        string data = Path.Combine(Path.GetTempPath(), "rhythm-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "cache"));
        // Set before Make, so components enabled when Make activates the root already see these
        // paths.
        Application.persistentDataPath = data;
        Application.temporaryCachePath = Path.Combine(data, "cache");
        Application.streamingAssetsPath = streamingAssetsPath;
        // Portrait 1080x1920. Gesture taps at x 270 or 810 and y 960, and JudgeGesture splits the
        // sides at x 540.
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 400;
        return new GameScene().Make();
    }

    /// <summary>
    /// A child created inactive stays hidden when its parent activates, which is how Make keeps
    /// objects off at start.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each state becomes a one-second clip inside a new controller, so the clip names match the
    /// states the controllers play.
    /// </summary>
    static Animator Clips(GameObject go, params string[] states)
    {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = states.Select(s => new AnimationClip(s, 1)).ToArray() };
        return animator;
    }

    /// <summary>
    /// The first clip becomes the default clip, so clips must hold at least one name, or index 0
    /// throws.
    /// </summary>
    static Animation Legacy(GameObject go, float length, params string[] clips)
    {
        var animation = go.AddComponent<Animation>();
        animation.clips = clips.Select(c => new AnimationClip(c, length)).ToArray();
        animation.clip = animation.clips[0];
        return animation;
    }

    static Button MakeButton(GameObject parent, string name, bool active = true)
    {
        return Child(parent, name, active).AddComponent<Button>();
    }

    static Text MakeText(GameObject parent, string name, bool active = true)
    {
        return Child(parent, name, active).AddComponent<Text>();
    }

    /// <summary>
    /// parts and states are parallel arrays of 13 entries. For each entry it makes a child
    /// prefix+part, active only for Idle (i == 0), with clip prefix+"Chr_Ani_"+state. It then
    /// stores the child in the base class's public field "player_"+part by reflection. For example,
    /// i = 3 with prefix "L_" gives child "L_Perfect_small", clip "L_Chr_Ani_Perfect" and field
    /// player_Perfect_small. A part with no matching public field makes GetField return null, and
    /// SetValue then throws.
    /// </summary>
    static T Avatar<T>(GameObject players, string prefix) where T : Player_AvatarContrillerBase
    {
        var avatar = players.AddComponent<T>();
        string[] parts = { "Idle", "Good", "Hit", "Perfect_small", "Perfect_Big", "Bomo_small", "Bomo_Big", "Miss", "Laugh", "Bomo_Miss", "Despise", "Ridicule", "Angry" };
        string[] states = { "Idle", "Good", "Hit", "Perfect", "Perfect_B", "Laugh_B_a", "Laugh_B_b", "Miss", "Laugh", "Laugh_B_c", "Laugh_bs", "Laugh_cx", "Laugh_sq" };
        for (int i = 0; i < parts.Length; i++)
        {
            var reaction = Child(players, prefix + parts[i], i == 0);
            Clips(reaction, prefix + "Chr_Ani_" + states[i]);
            typeof(Player_AvatarContrillerBase).GetField("player_" + parts[i]).SetValue(avatar, reaction);
        }
        return avatar;
    }

    /// <summary>
    /// Builds and links everything while the root is inactive. This keeps the controllers from
    /// enabling before their fields are set.
    /// </summary>
    GameScene Make()
    {
        // The prefab holder stays inactive, so the templates never run; ThrowNote and AddEffect
        // use copies of them.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var root = new GameObject("Scene");
        root.SetActive(false);

        var map = Child(root, "MapController");
        map.tag = "MapController";
        Map = map.AddComponent<MapController>();
        Music = Child(root, "Music").AddComponent<MusicSynthController>();
        Touch = Child(root, "CustomTouch").AddComponent<CustomTouch>();
        var audioSource = Child(root, "Audio").AddComponent<AudioSource>();

        var canvas = Child(root, "Canvas");
        UI = canvas.AddComponent<UIController>();
        UI.Skip = MakeButton(canvas, "Skip").gameObject;
        UI.Pause = MakeButton(canvas, "Pause").gameObject;
        // Play and Return sit under the inactive menu. Click finds buttons with GameObject.Find,
        // which sees only active objects, so they can be clicked only while the menu is shown.
        UI.InGameMenu = Child(canvas, "InGameMenu", false);
        UI.Play = MakeButton(UI.InGameMenu, "Play").gameObject;
        UI.Return = MakeButton(UI.InGameMenu, "Return").gameObject;
        UI.NoviceBG = Child(canvas, "NoviceBG");
        UI.Countstext = MakeText(canvas, "Countstext");
        UI.Countstext.gameObject.AddComponent<TextSpacing>();
        UI.EvaluateImage = Child(canvas, "EvaluateImage", false).AddComponent<Image>();
        // Two 2-second legacy clips on the evaluation image.
        Legacy(UI.EvaluateImage.gameObject, 2, "dianji", "huaping");
        UI.EvaluatePanel = Child(canvas, "EvaluatePanel");
        UI.LevelText = MakeText(canvas, "LevelText");
        UI.ScoreText = MakeText(canvas, "ScoreText");
        UI.LeaderboardText = MakeText(canvas, "LeaderboardText", false);
        // These two buttons are given to both controllers; OnEnable hooks them to refill life and
        // to set life to 0.
        var jiaxue = MakeButton(canvas, "jiaxue").gameObject;
        var jianxue = MakeButton(canvas, "jianxue").gameObject;

        Markers = Child(root, "ImageEffect").AddComponent<ImageEffect>();
        Markers.normalSprite = new Sprite("marker_normal");
        Markers.leftSprite = new Sprite("marker_left");
        Markers.rightSprite = new Sprite("marker_right");
        Markers.leftAndRightSprite = new Sprite("marker_leftAndRight");
        // Eight markers in two rows of four: x = 40 + 140*(i % 4) and y = +100 for i < 4, else
        // -100. For example, i = 5 gives (180, -100). MyAniamtion must hold at least eight slots.
        for (int i = 0; i < 8; i++)
        {
            var marker = Child(UI.NoviceBG, "Marker" + i);
            marker.AddComponent<Image>().sprite = Markers.normalSprite;
            marker.transform.anchoredPosition3D = new Vector3(40 + 140 * (i % 4), i < 4 ? 100 : -100, 0);
            Legacy(marker, 0.2f, "Enlarge");
            Markers.MyAniamtion[i] = marker;
        }

        // Starts inactive; WaitLoadLevel and OnResumeGameClickHandler activate it to run a count.
        var countDown = Child(root, "CountDown", false);
        CountDown = countDown.AddComponent<CountDownNumber>();
        CountDown.Resume_text = MakeText(countDown, "CountDownText");

        var players = Child(root, "Players");
        LeftAvatar = Avatar<LeftPlayer_AvatarController>(players, "L_");
        RightAvatar = Avatar<RightPlayer_AvatarController>(players, "R_");
        var expression = Child(root, "Expression").AddComponent<ExpressionController>();
        expression.Go_Player = players;

        var monkey = Child(root, "Monkey");
        Monkey = monkey.AddComponent<PeiJueController>();
        // The shengqi object starts visible, and every other monkey pose starts inactive;
        // shibai_yan gets no clips.
        Monkey.Monkey_shengqi = Child(monkey, "shengqi");
        Clips(Monkey.Monkey_shengqi, "Houzi_shengqi");
        Clips(Monkey.Monkey_touzhi = Child(monkey, "touzhi", false), "houzi_touzhi");
        Clips(Monkey.Monkey_shibai = Child(monkey, "shibai", false), "houzi_shibai");
        Monkey.Monkey_shibai_yan = Child(monkey, "shibai_yan", false);
        Clips(Monkey.Monkey_qiehuan = Child(monkey, "qiehuan", false), "houzi_qiehuan");
        Clips(Monkey.Monkey_shengli = Child(monkey, "shengli", false), "houzi_shengli");
        Clips(Monkey.Monkey_diaoya = Child(monkey, "diaoya", false), "houzi_diaoya");
        Clips(Monkey.Monkey_diantou = Child(monkey, "diantou", false), "houzi_diantou", "houzi_diantou_loop");

        // Starts at 1 so slot 0 stays empty. Each name uses the enum name of its slot, and every
        // note type gets the same hide and fall positions.
        for (int type = 1; type < NotePrefabs.Length; type++)
        {
            NotePrefabs[type] = Child(prefabs, "Note_" + (GameConfig.PrefabEnum)type).AddComponent<NoteController>();
            NotePrefabs[type].SwipeHidePosition = new Vector3(0, 200, 49);
            NotePrefabs[type].MissFallPos = new Vector3(0, -50, 49);
        }
        // Templates copied by AddEffect: a perfect effect with a 0.5 s particle child, and a miss
        // effect that fades over a lifeCycle of 1.
        var perfect = Child(prefabs, "PerfectEffect");
        perfect.AddComponent<ParticleAutoDestruction>();
        Child(perfect, "Sparks").AddComponent<ParticleSystem>().duration = 0.5f;
        var miss = Child(prefabs, "MissEffect");
        miss.AddComponent<MeshRenderer>();
        miss.AddComponent<FadeInOut>().lifeCycle = 1;
        var hint = Child(prefabs, "HintInformation").AddComponent<Image>();

        var board = Child(root, "EvaluateBoard");
        Evaluate = board.AddComponent<NoviceEvaluateController>();
        // The clip names come from the controller's own fields, so the animation plays under the
        // names it asks for. GetComponent returns the Animation that Legacy just added.
        Legacy(board, 0.5f, Evaluate.EvaluateMoveAniamtionforward, Evaluate.EvaluateMoveAniamtionbackward);
        Evaluate.EvaluateAnimation = board.GetComponent<Animation>();
        Evaluate.EvaluateUIImage = Child(board, "EvaluateUIImage").AddComponent<Image>();
        Evaluate.EvaluateButton = MakeButton(board, "EvaluateButton");
        // The controller sets the length of EvaluateSprite; each slot gets a sprite named by its
        // index.
        for (int i = 0; i < Evaluate.EvaluateSprite.Length; i++)
        {
            Evaluate.EvaluateSprite[i] = new Sprite("guide_" + i);
        }
        Evaluate.RightSide_Sprit = new Sprite("hint_right");
        Evaluate.LeftSide_Sprit = new Sprite("hint_left");
        Evaluate.Swipe_Sprit = new Sprite("hint_swipe");

        // Only the tutorial starts active, so only its enable hooks run when the root activates.
        // MainGame waits, linked through mainGameController.
        MainGame = Child(root, "MainGame", false).AddComponent<GameController>();
        Tutorial = Child(root, "NoviceGame").AddComponent<NoviceGameController>();
        Evaluate.gameController = Tutorial;
        Tutorial.mainGameController = MainGame;
        Tutorial.noviceEvaluateController = Evaluate;
        Tutorial.imageEffect = Markers;
        // The first marker of each row.
        Tutorial.Firstchide = Markers.MyAniamtion[0].transform;
        Tutorial.Thefifthchide = Markers.MyAniamtion[4].transform;
        Tutorial.HintInformation = hint;
        Tutorial.perfect_sprite = new Sprite("hint_perfect");
        Tutorial.Normal_sprite = new Sprite("hint_normal");
        // PlayAudio looks clips up by these names.
        var clips = new[] { "CountDownMusic", "教学点OK声" }.Select(n => new AudioClip(n)).ToArray();
        // Both controllers share the same objects. NoviceGameController is a GameController, so
        // one loop wires both.
        foreach (GameController game in new[] { MainGame, Tutorial })
        {
            game.uIController = UI;
            game.CustomTouch = Touch;
            game.buttonjiaxue = jiaxue;
            game.buttonjianxue = jianxue;
            game.musicSynthController = Music;
            game.expressionController = expression;
            game.peiJueController = Monkey;
            game.countDownNumber = CountDown;
            game.leftPlayer_AvatarController = LeftAvatar;
            game.rightPlayer_AvatarController = RightAvatar;
            game.NotePrefabs = NotePrefabs;
            game.PerfectEffect = perfect;
            game.MissEffect = miss;
            game.audioSource = audioSource;
            game.audioClips = clips;
        }
        // Points at the tutorial at first; _OnEnable reassigns it to whichever controller is
        // enabled.
        CountDown.gameController = Tutorial;

        // Activated last, so every field is set before any enabled component sees it.
        root.SetActive(true);
        return this;
    }

    /// <summary>
    /// Runs frames until the simulated clock (unscaled, so pauses count) reaches seconds.
    /// </summary>
    public void RunUntil(float seconds)
    {
        // The half-frame margin stops on the frame nearest the target. For example, at time 0.98
        // with target 1.0, 0.99 < 1.0 so one more frame runs; at 1.00, 1.01 < 1.0 fails and the
        // loop stops. A time already passed runs no frames.
        while (Time.unscaledTime + FrameTime / 2 < seconds)
        {
            Engine.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// Plays actions lines: "&lt;seconds&gt; tap left|right", "&lt;seconds&gt; swipe left|right",
    /// "&lt;seconds&gt; click &lt;button object name&gt;", "&lt;seconds&gt; end". Blank lines and lines
    /// starting with # are skipped.
    /// </summary>
    public void Play(IEnumerable<string> lines)
    {
        foreach (string line in lines)
        {
            // Splits into at most three words, so a button name keeps its spaces: "1.5 click In
            // Game" gives ["1.5", "click", "In Game"]. Blank or one-word lines give fewer than two
            // words and are skipped.
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || words[0].StartsWith("#"))
            {
                continue;
            }
            // Invariant culture reads "1.5" the same in any locale. A time earlier than the clock
            // runs the action at once.
            RunUntil(float.Parse(words[0], CultureInfo.InvariantCulture));
            switch (words[1])
            {
                case "tap":
                case "swipe":
                    // Tap and swipe need a third word; any word other than "left" means right.
                    Gesture(words[1] == "swipe", words[2] == "left");
                    break;
                case "click":
                    Click(words[2]);
                    break;
                // Stops reading, so lines after "end" are ignored.
                case "end":
                    return;
                default:
                    throw new FormatException("Unknown action: " + line);
            }
        }
    }

    /// <summary>
    /// A finger down in one frame and up in the next; a swipe moves 100 pixels in its first frame.
    /// </summary>
    public void Gesture(bool swipe, bool left)
    {
        // Starts a quarter of the way in from the chosen edge, at mid height: (270, 960) on the
        // left or (810, 960) on the right.
        var start = new Vector2(left ? Screen.width / 4f : Screen.width * 3 / 4f, Screen.height / 2f);
        var move = new Vector2(swipe ? 100 : 0, 0);
        // A swipe is already 100 px right of its start in the Began frame, with deltaPosition 100,
        // so one frame shows the whole move.
        var touch = new UnityEngine.Touch { fingerId = ++fingerId, position = start + move, deltaPosition = move, deltaTime = FrameTime, phase = TouchPhase.Began };
        Input.SetTouches(touch);
        Engine.RunFrame(FrameTime);
        // The same touch ends in the next frame, without moving.
        touch.phase = TouchPhase.Ended;
        touch.deltaPosition = new Vector2(0, 0);
        Input.SetTouches(touch);
        Engine.RunFrame(FrameTime);
        // Clears touches so later frames see no finger.
        Input.SetTouches();
    }

    public void Click(string buttonName)
    {
        // Returns the first active object with this name; the click is skipped when there is none
        // or it has no Button.
        GameObject button = GameObject.Find(buttonName);
        if (button == null || button.GetComponent<Button>() == null)
        {
            Debug.Log("Click " + buttonName + ": no such active button");
            return;
        }
        Debug.Log("Click " + buttonName);
        button.GetComponent<Button>().onClick.Invoke();
    }
}
