// The start: it plays the engine's part for the game's two scenes, "game" and "select". It builds
// them in code with the game's own scripts, reads input lines and answers each with a line of state.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// One frame is 0.02 seconds of game time, so a second of waiting runs 50 frames. Frames rounds
    /// seconds / Step, so "wait 0.5" runs 25 frames and "wait 0.01" runs none, because Math.Round
    /// takes 0.5 to the even number 0.
    /// </summary>
    public const float Step = 0.02f;

    /// <summary>
    /// Stays "none" until the first successful load. State adds the game or select fields only when
    /// this matches one of those names.
    /// </summary>
    public static string current = "none";
    /// <summary>
    /// fighter, bar, menu and carousel are set while a scene is built and are read by State and by
    /// the hit, stay and send lines. Loading the other scene does not reset them, so they keep
    /// pointing at the objects of the last scene that set them.
    /// </summary>
    public static move fighter;
    public static Vidacoracao bar;
    public static pause menu;
    public static Scrollview carousel;

    public static void Main()
    {
        string line;
        // Reads until end of input and writes exactly one line per input line, either a state or
        // an error.
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    /// <summary>
    /// Carries out one input line and gives the state after it.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries lets words be split by several spaces. A blank line gives no words,
        // so word[0] throws and the catch below answers with the can't-do error.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word, a number that does not parse, a bad scene name, or a null fighter before
        // any game scene was built all end in the error line. Whatever the line did before the
        // throw stays done.
        try
        {
            switch (word[0])
            {
                case "load":
                    Load(word[1]);
                    break;
                case "pref":
                    PlayerPrefs.SetInt(word[1], int.Parse(word[2]));
                    break;
                case "tap":
                    // The tap is seen only in the first of the two frames, because each frame ends
                    // with Input.EndFrame clearing the press and the touch.
                    Input.Tap(Number(word[1]), Number(word[2]));
                    Frames(2 * Step, null);
                    break;
                case "wait":
                    Frames(Number(word[1]), null);
                    break;
                case "hit":
                    // The object stays in the scene, named and tagged after the word, 2 units
                    // right of and 1 unit above the fighter, moving back at (-10, -2, 0). No
                    // physics runs, so the collision is handed straight to the fighter's scripts
                    // before one frame passes.
                    GameObject other = Make(word[1], word[1], fighter.transform.position + new Vector3(2, 1, 0));
                    Rigidbody body = other.AddComponent<Rigidbody>();
                    body.velocity = new Vector3(-10, -2, 0);
                    fighter.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other, rigidbody = body }, SendMessageOptions.RequireReceiver);
                    Frames(Step, null);
                    break;
                case "stay":
                    // The trigger is tagged after the first word and kept out of the scene, so no
                    // frame runs it or counts it. The fighter gets it through OnTriggerStay before
                    // each frame: "stay Barreira 2" gives 100 calls.
                    Frames(Number(word[2]), Prefab("Trigger", word[1]).AddComponent<Collider>());
                    break;
                case "send":
                    // Calls the named method with no argument on each script of the fighter. A
                    // name that no script has is only logged.
                    fighter.gameObject.SendMessage(word[1], SendMessageOptions.RequireReceiver);
                    Frames(Step, null);
                    break;
                default:
                    // An unknown first word returns at once, with no frame run and no state.
                    return "error: unknown line: " + line;
            }
        }
        catch (Exception)
        {
            return "error: can't do: " + line;
        }
        // Reached only when the line succeeded, so the answer is the state after the frames that
        // line ran.
        return State();
    }

    /// <summary>
    /// Runs frames for that many seconds; the fighter stands in the trigger meanwhile, if one is given.
    /// </summary>
    static void Frames(float seconds, Collider trigger)
    {
        // The fighter gets the trigger first and then the frame runs, once per rounded step.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
        {
            if (trigger != null)
                fighter.gameObject.SendMessage("OnTriggerStay", trigger, SendMessageOptions.RequireReceiver);
            Engine.Frame(Step);
        }
    }

    public static void Load(string name)
    {
        // The name is checked before Engine.Clear, so a bad name throws with the current scene
        // left as it was, and Run answers with the error line.
        if (name != "game" && name != "select")
            throw new ArgumentException(name);
        // Clear empties the scene, the pending destroys, the coroutines and the sets of scripts
        // already awoken and started. Time.time, Time.timeScale, Input, PlayerPrefs and
        // Application.levelAsked are left as they were, so prefs written in one scene are read by
        // the next.
        Engine.Clear();
        current = name;
        if (name == "game")
            Game();
        else
            Select();
        // One frame runs at once, so every script of the new scene gets Awake, Start and a first
        // Update before the load line's state is taken. With timeScale 1 this also moves Time.time
        // on by 0.02.
        Engine.Frame(Step);
    }

    static void Game()
    {
        // The fighter comes first, so its Update runs before the pause menu's, which stops it when
        // a tap lands on a menu button.
        GameObject player = Make("Fighter", "Player", new Vector3());
        player.AddComponent<Animation>();
        fighter = player.AddComponent<move>();
        fighter.vida = 3;
        fighter.aa = fighter.aaa = fighter.aaaa = fighter.aaaaa = 0.5f;
        fighter.socosound = player.AddComponent<AudioSource>();
        fighter.ATK = Make("ATK", "Untagged", new Vector3(0, 0, 1)).transform;
        fighter.Mira = Make("Mira", "Untagged", new Vector3());
        fighter.Mira.AddComponent<parentiador>();
        // These are kept out of the scene, so they run no Update and do not show in the tag
        // counts. Only copies made from them count, as the tests' wall and Recupera counts expect.
        fighter.projectile = Prefab("Muralha", "Muralha");
        fighter.recuperaeffect = Prefab("Recupera", "Recupera");

        // The camera stands 40 units up and 40 back, looking at the origin 45 degrees down, and
        // Camera.main finds it by its MainCamera tag. A tap at the screen centre (240, 400) casts
        // a ray that meets y = 0 at the origin.
        GameObject camera = Make("Main Camera", "MainCamera", new Vector3(0, 40, -40));
        camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -40, 40));
        camera.AddComponent<Camera>();

        bar = Make("Vida", "vidabara", new Vector3()).AddComponent<Vidacoracao>();
        // The three hearts sit along the top at x 0.06, 0.15 and 0.24 of the screen width.
        // Vidacoracao shows the first coracoes of them, so the leftmost heart is the last one to
        // be hidden.
        bar.coracao = new[] { Texture("Coracao1", 0.06f, 0.95f, 0.08f, 0.04f), Texture("Coracao2", 0.15f, 0.95f, 0.08f, 0.04f), Texture("Coracao3", 0.24f, 0.95f, 0.08f, 0.04f) };
        fighter.timermagia = Make("Timer", "timermagia", new Vector3(0.85f, 0.2f, 0)).AddComponent<GUIText>();
        // Texture tags everything Untagged, so the tag has to be set afterwards.
        Texture("BotaoEspecial", 0.85f, 0.1f, 0.2f, 0.1f).gameObject.tag = "BotaoEspecial";
        Make("Dinheiro", "Displaydinheiro", new Vector3(0.5f, 0.95f, 0)).AddComponent<GUIText>();
        Make("Derrota", "Untagged", new Vector3());

        GameObject menuObject = Make("Pause", "Untagged", new Vector3());
        menu = menuObject.AddComponent<pause>();
        menu.soundPause = menuObject.AddComponent<AudioSource>();
        menu.soundResume = menuObject.AddComponent<AudioSource>();
        menu.listener = camera.AddComponent<AudioListener>();
        // Worked example: centred at (0.9, 0.95) with size 0.1 by 0.05, it covers pixels 408 to
        // 456 across and 740 to 780 up on the 480 by 800 screen, so the tests tap its centre (432,
        // 760).
        menu.BotaoPause = Texture("BotaoPause", 0.9f, 0.95f, 0.1f, 0.05f);
        menu.Pausedtext = Make("Pausedtext", "Untagged", new Vector3(0.5f, 0.7f, 0));
        menu.Pausedtext.AddComponent<GUIText>().text = "Paused";
        menu.JanelaPaused = Texture("JanelaPaused", 0.5f, 0.5f, 0.8f, 0.5f).gameObject;
        menu.Resume = Texture("Resume", 0.5f, 0.55f, 0.4f, 0.06f);
        menu.BackToMenu = Texture("BackToMenu", 0.5f, 0.4f, 0.4f, 0.06f);

        spanwPointTime waves = Make("Spawn", "Untagged", new Vector3()).AddComponent<spanwPointTime>();
        waves.spawnPoints = new[] { Make("Spawn1", "Untagged", new Vector3(-30, 0, 30)).transform, Make("Spawn2", "Untagged", new Vector3(30, 0, 30)).transform };
        waves.Mira = fighter.Mira.transform;
        waves.enemyPrefabs = new[] { Prefab("Inimigo", "Enemy") };
        waves.enemyPrefabs2 = new[] { Prefab("Inimigo2", "Enemy2") };
        waves.enemyPrefabs3 = new[] { Prefab("Inimigo3", "Enemy3") };
        waves.yieldTimeMin = waves.yieldTimeMax = 3;

        Make("Vidat", "Untagged", new Vector3()).AddComponent<vidat>().vidac = bar;
    }

    static void Select()
    {
        GameObject select = Make("Scrollview", "Untagged", new Vector3());
        carousel = select.AddComponent<Scrollview>();
        carousel.soundBotaoLeft = select.AddComponent<AudioSource>();
        carousel.BotaoRight = Texture("BotaoRight", 0.9f, 0.2f, 0.15f, 0.08f);
        carousel.BotaoLeft = Texture("BotaoLeft", 0.1f, 0.2f, 0.15f, 0.08f);
        carousel.sasuke = Texture("Retrato2", 0.2f, 0.5f, 0.1f, 0.23f);
        carousel.naruto = Texture("Retrato3", 0.4f, 0.5f, 0.1f, 0.23f);
        carousel.kakashi = Texture("Retrato4", 0.6f, 0.5f, 0.1f, 0.23f);
        carousel.tobirama = Texture("Retrato5", 0.8f, 0.5f, 0.1f, 0.23f);
        // cam1 to cam4 get objects named Camera3, Camera4, Camera2 and Camera5, in that order.
        // State prints these object names, not the field names, for whichever camera is on.
        carousel.cam1 = Make("Camera3", "Untagged", new Vector3()).AddComponent<Camera>();
        carousel.cam2 = Make("Camera4", "Untagged", new Vector3()).AddComponent<Camera>();
        carousel.cam3 = Make("Camera2", "Untagged", new Vector3()).AddComponent<Camera>();
        carousel.cam4 = Make("Camera5", "Untagged", new Vector3()).AddComponent<Camera>();
        Make("MoedasParaAbrirPlayer", "Untagged", new Vector3(0.5f, 0.3f, 0)).AddComponent<GUIText>();
    }

    static GameObject Make(string name, string tag, Vector3 position)
    {
        // The GameObject constructor gives the object a Transform and puts it into Engine.scene at
        // once.
        GameObject made = new GameObject(name);
        made.tag = tag;
        made.transform.position = position;
        return made;
    }

    /// <summary>
    /// An object kept out of the scene: one for the scripts to copy, or the trigger of a stay.
    /// </summary>
    static GameObject Prefab(string name, string tag)
    {
        GameObject made = Make(name, tag, new Vector3());
        // Taking it out of Engine.scene keeps it out of every frame, out of GameObject.Find and
        // out of the tag counts in State.
        Engine.scene.Remove(made);
        return made;
    }

    /// <summary>
    /// A GUI image centred at (x, y) of that width and height, all in fractions of the screen.
    /// </summary>
    static GUITexture Texture(string name, float x, float y, float width, float height)
    {
        // Position and scale are screen fractions, and GUITexture.HitTest compares a tapped pixel
        // against them.
        GameObject made = Make(name, "Untagged", new Vector3(x, y, 0));
        made.transform.localScale = new Vector3(width, height, 1);
        return made.AddComponent<GUITexture>();
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string Text(float value)
    {
        // Gives at most two decimals and no trailing zeros: 1.234 becomes "1.23" and 3 becomes
        // "3".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Text(Vector3 v)
    {
        return "(" + Text(v.x) + "," + Text(v.y) + "," + Text(v.z) + ")";
    }

    static string State()
    {
        // Time.time is the sum of scaled frame steps, so t does not advance while timeScale is 0.
        string state = "t=" + Text(Time.time) + " scene=" + current;
        if (current == "game")
            state += " pos=" + Text(fighter.transform.position) + " dest=" + Text(fighter.destinationPosition)
                + " speed=" + Text(fighter.moveSpeed) + " vida=" + fighter.vida + " hearts=" + bar.coracao.Count(h => h.active)
                + " coins=" + fighter.Displaydinheiro.text + " countdown=" + (fighter.timermagia.active ? fighter.timermagia.text : "-")
                + " paused=" + menu.paused + " timeScale=" + Text(Time.timeScale) + " menu=" + (menu.JanelaPaused.active ? "shown" : "hidden");
        if (current == "select")
        {
            // camera= joins the names of the active camera objects, so an empty value means none
            // is on and two names run together mean two are on.
            Camera[] cameras = { carousel.cam1, carousel.cam2, carousel.cam3, carousel.cam4 };
            state += " slot=" + carousel.numberslide + " price='" + carousel.MoedasParaAbrirPlayer.text + "'"
                + " camera=" + string.Join("", cameras.Where(c => c.active).Select(c => c.gameObject.name));
        }
        // level is "-" until Application.LoadLevel is called. tags counts the scene's objects per
        // tag other than Untagged, in the order the tags first appear. prefs come sorted by key,
        // because PlayerPrefs.values is a SortedDictionary.
        return state + " level=" + (Application.levelAsked ?? "-")
            + " tags=" + string.Join(",", Engine.scene.Where(o => o.tag != "Untagged").GroupBy(o => o.tag).Select(g => g.Key + ":" + g.Count()))
            + " prefs=" + string.Join(",", PlayerPrefs.values.Select(p => p.Key + ":" + p.Value));
    }
}
