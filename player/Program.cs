// The host that does Unity's part here: starts the app on scene 0, runs frames and turns typed commands into the taps a person makes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads the screen size, data folder and offline flag from the arguments, starts the content
/// server unless offline, builds scene 0, then hands each console line to Run until input ends or a
/// line reads quit. Each command sets the static Input fields and runs one or more frames, so
/// scripts see the press, each movement and the release on separate frames. Input.EndFrame, run
/// inside every frame, clears the one-frame flags. Send and Slide reach scripts by reflection over
/// the active objects, and Show prints what they display.
/// </summary>
public static class Player
{
    public static ContentServer Server;

    public static int Main(string[] args)
    {
        int width = 1080, height = 1920;
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        bool offline = false;
        for (int i = 0; i < args.Length; i++)
        {
            // --screen takes the next argument as WIDTHxHEIGHT, e.g. 720x1280 gives width 720 and
            // height 1280, and ++i consumes it. A missing or malformed value throws here, and Main
            // does not catch it.
            if (args[i] == "--screen") { var wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); }
            else if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--offline") offline = true;
        }
        if (!offline) Server = ContentServer.StartForApp();
        Start(width, height, data);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line);
        return 0;
    }

    // Starts the app: scene 0 built, scene 1 registered, the first frame run.
    public static void Start(int width, int height, string data)
    {
        Screen.width = width;
        Screen.height = height;
        Screen.orientation = ScreenOrientation.Portrait;
        Input.deviceOrientation = DeviceOrientation.Portrait;
        Application.persistentDataPath = data;
        Application.temporaryCachePath = Path.Combine(data, "cache");
        Directory.CreateDirectory(Application.temporaryCachePath);
        RenderSettings.skybox = null;
        GvrViewer.Instance.VRModeEnabled = false;
        // Registering by build index lets a script's LoadSceneAsync(1) rebuild Showrooms through
        // SceneManager.Activate at the start of the next frame.
        SceneManager.scenes[0] = Scenes.MainMenu;
        SceneManager.scenes[1] = Scenes.Showrooms;
        Engine.Clear();
        Scenes.MainMenu();
        // Awake already ran in EndBuild, so this first frame calls each live script's Start and
        // then its first Update.
        Frame();
    }

    public static void Frame()
    {
        Engine.Frame();
        // The sleep keeps every frame at least 15 ms apart, so Time.time, read from a real clock,
        // always moves and deltaTime stays above zero.
        Thread.Sleep(15);
    }

    public static void Wait(float seconds)
    {
        // end counts from the last frame's time, not from now. After a long pause at the prompt, a
        // short wait therefore runs just the single frame the do loop always gives.
        float end = Time.time + seconds;
        do Frame(); while (Time.time < end);
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse, so "tap  540 960" gives [tap, 540, 960]. An absent argument
        // throws IndexOutOfRangeException out of Run.
        var a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "send": Send(a[1], a[2], a.Skip(3).ToArray()); Frame(); break;
            // A tap is a drag of zero length: only the press frame and the release frame run,
            // because the move loop skips when from equals to.
            case "tap": Pointer(new Vector3(F(1), F(2), 0), new Vector3(F(1), F(2), 0)); break;
            case "drag": Pointer(new Vector3(F(1), F(2), 0), new Vector3(F(3), F(4), 0)); break;
            case "slide": Slide(a[1], F(2)); break;
            // The key lasts one frame, because Input.EndFrame resets it to None at the end of this
            // Frame.
            case "key": Input.key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1]); Frame(); break;
            case "tilt": Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), a[1]); Frame(); break;
            case "wait": Wait(F(1)); break;
            case "show": Console.WriteLine(Show()); break;
            default: Console.WriteLine("Unknown command: " + a[0]); break;
        }
    }

    // Press at from, move in ten frames to to, release there.
    static void Pointer(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        Input.down = Input.held = true;
        Frame();
        // There are ten steps of a tenth each. From (0,0) to (100,50) the moves visit (10,5),
        // (20,10) and so on up to (100,50), one frame each, after the press frame at from.
        for (int i = 1; i <= 10 && (from - to).magnitude > 0; i++)
        {
            Input.mousePosition = from + new Vector3((to.x - from.x) * i / 10, (to.y - from.y) * i / 10, 0);
            Frame();
        }
        // held is cleared before up is set, so no frame sees held and up together.
        Input.held = false;
        Input.up = true;
        Frame();
    }

    // A finger on the scrollbar of that name moves it to the value: its value-change call, the holding script's changeScrollValue, runs with the finger down.
    static void Slide(string bar, float value)
    {
        Input.down = Input.held = true;
        Frame();
        foreach (var script in GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<MonoBehaviour>().ToList())
            foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(Scrollbar)))
                if (f.GetValue(script) is Scrollbar s && s.gameObject.name == bar && s.gameObject.activeInHierarchy)
                {
                    s.value = value;
                    Send(script.GetType().Name, "changeScrollValue");
                }
        Frame();
        Input.held = false;
        Input.up = true;
        Frame();
    }

    // Calls a public method on the active component named by its type or by its object's name.
    public static void Send(string target, string method, params string[] args)
    {
        // Candidates match by type name or object name in GameObject.All order. The first one with
        // a public instance method of that name and exactly args.Length parameters takes the call,
        // and the rest are skipped.
        var candidates = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components)
            .Where(c => c.GetType().Name == target || c.gameObject.name == target);
        foreach (var c in candidates)
        {
            var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // A conversion that fails throws out of Send instead of trying the next candidate.
            var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        Console.WriteLine("No active " + target + " with " + method);
    }

    static object Convert(string arg, Type type)
    {
        // GameObject arguments are looked up by name among all objects, active or not, and an
        // unknown name gives null.
        if (type == typeof(GameObject)) return GameObject.All.FirstOrDefault(g => g.name == arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    // What a person would see.
    public static string Show()
    {
        var active = GameObject.All.Where(g => g.activeInHierarchy).ToList();
        var lines = new[]
        {
            "state " + InterfaceController.currentState + " | orientation " + Screen.orientation + " | VR " + (GvrViewer.Instance.VRModeEnabled ? "on" : "off")
                + " | skybox " + (RenderSettings.skybox?.name ?? "none"),
            "active: " + string.Join(" ", active.Select(g => g.name)),
        }.Concat(active.SelectMany(g => g.Components).Select(c =>
            c is Text t && t.enabled && t.text != "" ? "text " + c.gameObject.name + ": " + t.text.Replace("\n", " / ")
            : c is Image i && i.sprite != null ? "image " + c.gameObject.name + ": " + i.sprite.name
            : c is Animator an && an.state != "" ? "animation " + c.gameObject.name + ": " + an.state
            : null).Where(s => s != null));
        return string.Join("\n", lines);
    }
}
