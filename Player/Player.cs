// The Player: the short host program that plays the engine's part. It builds the scenes and
// prefabs that the engine would load, runs the frames and takes one typed command a line.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Player
{
    /// <summary>
    /// Each frame advances the engine by a thirtieth of a second, so "wait 1" runs 30 frames.
    /// </summary>
    const float FrameTime = 1f / 30;
    /// <summary>
    /// The object entered last, kept across commands so the next Enter can send it OnTriggerExit.
    /// </summary>
    static GameObject entered;

    public static void Main(string[] args)
    {
        // The file name is the word after --prefs; without the flag PlayerPrefs.txt is used.
        int prefs = System.Array.IndexOf(args, "--prefs");
        Start(prefs >= 0 ? args[prefs + 1] : "PlayerPrefs.txt");
        string line;
        // Reads lines until input ends or Execute returns false for quit.
        while ((line = System.Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Starts the game in the Cover scene, with PlayerPrefs kept in the file.
    /// </summary>
    public static void Start(string prefsFile)
    {
        // The prefs file is set before RegisterIngame, which reads nowcar from PlayerPrefs for the
        // bike's key.
        PlayerPrefs.UseFile(prefsFile);
        Engine.Reset();
        Engine.Scenes["Cover"] = BuildCover;
        Engine.Scenes["Help"] = () => { Add<HelpCtrl>("HelpCtrl"); Panel("Help", null); };
        Engine.Scenes["Loading"] = () => Add<Loading>("Loading");
        Engine.Scenes["Garage"] = BuildGarage;
        RegisterIngame();
        Engine.LoadScene("Cover");
        // One frame runs before the first command is read.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Runs one command, then a frame for the commands that act; false once the player quits.
    /// </summary>
    public static bool Execute(string line)
    {
        // Runs of spaces collapse, so an empty or all-space line has no words and FirstOrDefault
        // gives null.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return true;
                case "click":
                    // A missing type or method word throws, and the catch below logs the error.
                    Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "key":
                    // Key names match case-insensitively, so "key space" parses to KeyCode.Space.
                    Engine.Press(System.Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "drive":
                    Drive(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "enter":
                    Enter(words[1]);
                    break;
                case "wait":
                    // The frame count is rounded: "wait 0.5" runs 15 frames and "wait 0.01" runs
                    // none.
                    for (int i = 0; i < System.Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i++)
                    {
                        Engine.Frame(FrameTime);
                    }
                    // Returns before the shared frame below, so wait runs exactly the counted
                    // frames.
                    return true;
                case "load":
                    Engine.LoadScene(words[1]);
                    break;
                case "show":
                    Show();
                    // show only reads, so no frame follows it.
                    return true;
                case "quit":
                    Debug.Log("saved, bye");
                    return false;
                default:
                    Debug.Log("unknown command: " + words[0] + " (click, key, drive, enter, wait, load, show, quit)");
                    return true;
            }
            // Only the acting commands reach this frame; a command that throws skips it.
            Engine.Frame(FrameTime);
        }
        catch (System.Exception e)
        {
            // Errors are logged and reading goes on; only quit ends the loop.
            Debug.Log("error: " + e.Message);
        }
        return true;
    }

    static void Click(string typeName, string methodName, string arg)
    {
        // The first component found with that short type name is used, so with several the search
        // order decides.
        Component target = Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
        // The first public method of that name is taken that has no parameters, or one parameter
        // when an argument is given.
        MethodInfo method = target == null ? null : target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null)
        {
            Debug.Log("no active " + typeName + " with a public " + methodName + (arg == null ? "()" : "(arg)"));
            return;
        }
        // The argument text is converted to the parameter's type, e.g. "2" to an int or "true" to
        // a bool.
        object[] args = arg == null ? null : new[] { System.Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        // DoNotWrapExceptions lets the method's own exception reach Execute's catch, so its
        // message is the one logged.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static void Drive(float speed)
    {
        RMCRealisticMotorcycleController bike = Object.FindObjectsOfType<RMCRealisticMotorcycleController>().FirstOrDefault();
        // Only the first bike found is driven, and only while canControl is true.
        if (bike == null || !bike.canControl)
        {
            Debug.Log("no bike under the rider's control");
            return;
        }
        bike.Speed = speed;
    }

    /// <summary>
    /// The bike, if there is one, is placed on the object, which gets OnTriggerEnter with its
    /// collider; the object entered before gets OnTriggerExit.
    /// </summary>
    static void Enter(string name)
    {
        // GameObject.Find returns only active objects, so an inactive pickup or drop-off cannot be
        // entered.
        GameObject area = GameObject.Find(name);
        if (area == null)
        {
            Debug.Log("nothing active is named " + name);
            return;
        }
        RMCRealisticMotorcycleController bike = Object.FindObjectsOfType<RMCRealisticMotorcycleController>().FirstOrDefault();
        // With no bike the messages are still sent, carrying a null collider.
        Collider collider = bike == null ? null : bike.GetComponent<Collider>();
        if (bike != null)
        {
            bike.transform.position = area.transform.position;
        }
        // A destroyed object counts as false, so an area from a scene since unloaded gets no exit
        // message.
        if (entered)
        {
            // The previous area gets its exit before the new one gets its enter, even when both
            // are the same object.
            entered.SendMessage("OnTriggerExit", collider);
        }
        entered = area;
        area.SendMessage("OnTriggerEnter", collider);
    }

    static void Show()
    {
        Debug.Log("scene: " + Application.loadedLevelName);
        // Each tweenName comes from Panel, so this lists the names of the panels found.
        Debug.Log("panels: " + string.Join(", ", Object.FindObjectsOfType<UITween>().Select(t => t.tweenName)));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Debug.Log(text.name + ": " + text.text);
        }
        foreach (SmoothFollow camera in Object.FindObjectsOfType<SmoothFollow>())
        {
            Debug.Log("camera: " + camera.nowFollowData.name);
        }
        Debug.Log("money: " + global::Main.Sington().GetUserData().money);
    }

    static void BuildCover()
    {
        Transform canvas = Make("Canvas").transform;
        Panel("Cover", canvas);
        Panel("Setting", canvas);
        FreeModeLockInfo info = Panel("FreeModePanel", canvas).AddComponent<FreeModeLockInfo>();
        info.destStarNumber = new[] { Add<Text>("NeedStars", info.transform) };
        info.nowStarNumber = new[] { Add<Text>("NowStars", info.transform) };
        info.nowAndDestStarNumber = new[] { Add<Text>("StarProgress", info.transform) };
        info.freeModeObj = new[] { Make("LockIcon", info.transform) };
        info.tip = Make("FreeModeTip", info.transform);
        // Fill runs after the lock-info wiring, so it only gives the Cover script children for its
        // still-empty fields.
        Fill(canvas.gameObject.AddComponent<Cover>());
    }

    static void BuildGarage()
    {
        Transform canvas = Make("Canvas").transform;
        Fill(Add<Coins>("Coins", canvas));
        Panel("Shop", canvas);
        GameObject car = Make("Car");
        car.AddComponent<VehicleController>();
        car.AddComponent<GoUpTriger>().car = car;
    }

    /// <summary>
    /// Each new object is placed at its parent's origin, or at the world origin with no parent, and
    /// made active or inactive before it is returned.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.localPosition = Vector3.zero;
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // The component is always put on a new, active object.
        return Make(name, parent).AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent)
    {
        // Panels always start inactive.
        GameObject panel = Make(name, parent, false);
        panel.AddComponent<UITween>().tweenName = name;
        return panel;
    }

    /// <summary>
    /// Fills a UI script's unassigned fields, each with a child object named after the field.
    /// </summary>
    static T Fill<T>(T script) where T : Component
    {
        // Only public fields that are still null and hold a GameObject or a component type are
        // filled, so fields set earlier are kept.
        foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.GetValue(script) == null && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component)))))
        {
            // Each child has a RectTransform from the start, so it can sit under a canvas.
            GameObject child = new GameObject(field.Name, typeof(RectTransform));
            child.transform.SetParent(script.transform);
            // A GameObject field gets the child and a RectTransform field its transform. Any other
            // component field gets a new component that is filled in turn, so nested scripts get
            // their own children.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? child : field.FieldType == typeof(RectTransform) ? child.transform : Fill(child.AddComponent(field.FieldType)));
        }
        return script;
    }
}
