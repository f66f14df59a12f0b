/*
 * The host: plays Unity's part for the game in src/. It registers the scenes (every public static Register() of a
 * class in this assembly whose name ends in "Scene"), loads scene "gui" (or the scene named by the first argument)
 * and runs the commands read from standard input, one a line, printing what each did.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Execution order: register the scenes, load one, run one frame, then read commands. A failed
    /// load prints an error instead of stopping, so the command loop still runs.
    /// </summary>
    public static int Main(string[] args)
    {
        RegisterScenes();
        string scene = args.Length > 0 ? args[0] : "gui";
        try
        {
            Host.LoadScene(scene);
            Host.Frame();   // Start runs in the first frame, before any input reaches the scene
            Console.WriteLine("scene " + scene + " loaded");
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + Message(e));
        }
        string line;
        // The loop stops in three cases: standard input ends, Execute returns false, or the scene
        // has asked to quit since the last check.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!HostCommands.Execute(line, Console.Out)) break;
        }
        Application.Quit();   // the application closes: PlayerPrefs are written
        return 0;
    }

    /// <summary>Calls every public static Register() of the classes in this assembly whose name ends in "Scene".</summary>
    public static void RegisterScenes()
    {
        // Sorting the types by ordinal name makes registration order fixed, whatever order
        // GetTypes returns. For example, AScene registers before BScene.
        foreach (Type t in typeof(Program).Assembly.GetTypes().OrderBy(t => t.Name, StringComparer.Ordinal))
        {
            // The match is ordinal, so it is case-sensitive: "MenuScene" qualifies but "Menuscene"
            // does not.
            if (!t.Name.EndsWith("Scene", StringComparison.Ordinal)) continue;
            // Only a public static Register with no parameters is called. A Register method with
            // parameters, or an instance Register, is skipped silently.
            MethodInfo m = t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(null, null);
        }
    }

    /// <summary>
    /// Exceptions thrown through reflection arrive wrapped in TargetInvocationException, possibly
    /// in several layers. This loop peels them off so the innermost exception is reported. For
    /// example, a wrapped NullReferenceException prints as "NullReferenceException: ..." rather
    /// than as the wrapper.
    /// </summary>
    internal static string Message(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        return e.GetType().Name + ": " + e.Message;
    }
}

/// <summary>The host's commands: frames, wait, call, click, drag, hover, scroll, key, collide, slide, show, quit.</summary>
public static class HostCommands
{
    /// <summary>Runs one command line and prints what it did. Returns false when the host should stop.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // A null line is treated as an empty one.
        List<string> words = Split(line ?? "");
        // Blank lines and lines starting with '#' do nothing and keep the host running.
        if (words.Count == 0 || words[0].StartsWith("#")) return true;
        // Only the command word is lowercased. Arguments keep their case, because object and class
        // names are matched exactly.
        string cmd = words[0].ToLowerInvariant();
        List<string> args = words.Skip(1).ToList();
        // Any exception from a command, including a parse failure, becomes one "error:" line. The
        // quit check below still runs afterwards.
        try
        {
            switch (cmd)
            {
                case "frames":
                    {
                        // Without an argument, one frame runs. A non-numeric count throws, and the
                        // catch below prints it.
                        int n = args.Count > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 1;
                        Host.Frames(n);
                        output.WriteLine("ran " + n + " frame(s), time " + Time.time.ToString("0.###", CultureInfo.InvariantCulture));
                        break;
                    }
                case "wait":
                    {
                        // Need hands back the same list after checking its length, so it can be
                        // indexed directly.
                        float s = float.Parse(Need(args, 1, "wait SECONDS")[0], CultureInfo.InvariantCulture);
                        Host.Wait(s);
                        output.WriteLine("waited " + s.ToString(CultureInfo.InvariantCulture) + " s, time " + Time.time.ToString("0.###", CultureInfo.InvariantCulture));
                        break;
                    }
                case "call":
                    Call(Need(args, 1, "call Class.Method [args]"), output);
                    break;
                case "key":
                    {
                        KeyCode k = Key(Need(args, 1, "key KEYCODE")[0]);
                        Host.PressKey(k);
                        // The frame after the key press lets the scene read the key in that frame.
                        Host.Frame();
                        output.WriteLine("pressed " + k);
                        break;
                    }
                case "collide":
                    {
                        Need(args, 2, "collide OBJECT OTHER");
                        GameObject target = FindObject(args[0]), other = FindObject(args[1]);
                        if (target == null) throw new ArgumentException("no active object named '" + args[0] + "'");
                        if (other == null) throw new ArgumentException("no active object named '" + args[1] + "'");
                        // SendCollision reports false when it sent nothing. The output below
                        // attributes that case to a disabled collider.
                        bool sent = Host.SendCollision(target, other);
                        Host.Frame();
                        output.WriteLine(sent ? "collision sent to " + target.name + " from " + other.name : "no collision: a collider is disabled");
                        break;
                    }
                case "click":
                    {
                        // "right" counts as the button only when it is the last of at least two
                        // words, so "click right" clicks an object named "right". The remaining
                        // words are joined, so "click Start Button right" right-clicks the object
                        // "Start Button".
                        bool right = Need(args, 1, "click OBJECT [right]").Count > 1 && args[args.Count - 1] == "right";
                        string name = string.Join(" ", right ? args.Take(args.Count - 1) : args);
                        GameObject go = FindObject(name);
                        if (go == null) throw new ArgumentException("no active object named '" + name + "'");
                        // Press runs first: it moves the pointer, puts the button down and runs a
                        // frame. Only after that does OnPointerClick go to the handlers on the
                        // object itself; its parents get nothing.
                        Press(go, right ? 1 : 0);
                        // Input.mousePosition now holds the position that Press set.
                        var click = new PointerEventData(EventSystem.current) { button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left, position = Input.mousePosition };
                        foreach (IPointerClickHandler h in go.GetComponents<Component>().OfType<IPointerClickHandler>()) h.OnPointerClick(click);
                        Host.Frame();
                        output.WriteLine("clicked " + name + (right ? " (right button)" : ""));
                        break;
                    }
                case "drag":
                    {
                        Need(args, 2, "drag OBJECT x,y [KEYCODE]");
                        GameObject go = FindObject(args[0]);
                        if (go == null) throw new ArgumentException("no active object named '" + args[0] + "'");
                        string[] xy = args[1].Split(',');
                        // The target "x,y" is a world point at the object's own z, converted to
                        // screen space through the main camera. For example, "3,-2" becomes world
                        // (3, -2, z). A value without a comma fails on xy[1], and the command
                        // reports it as an error.
                        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), go.transform.position.z));
                        Press(go, 0);
                        // The drag starts where Press left the pointer, so pressPosition and
                        // position both begin at the object.
                        var drag = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition, pressPosition = Input.mousePosition, pointerDrag = go, dragging = true };
                        foreach (IBeginDragHandler h in go.GetComponents<Component>().OfType<IBeginDragHandler>()) h.OnBeginDrag(drag);
                        // The delta is taken before the position moves. For example, a pointer at
                        // (100, 100) dragged to (160, 80) gives a delta of (60, -20).
                        drag.delta = (Vector2)to - drag.position;
                        drag.position = Input.mousePosition = to;
                        foreach (IDragHandler h in go.GetComponents<Component>().OfType<IDragHandler>()) h.OnDrag(drag);
                        if (args.Count > 2) Host.PressKey(Key(args[2]));   // a key pressed while the drag lasts
                        // A frame passes between OnDrag and OnEndDrag, so the scene updates once
                        // with the drag still in progress, then once more after it ends.
                        Host.Frame();
                        drag.dragging = false;
                        foreach (IEndDragHandler h in go.GetComponents<Component>().OfType<IEndDragHandler>()) h.OnEndDrag(drag);
                        Host.Frame();
                        output.WriteLine("dragged " + args[0] + " to " + args[1] + (args.Count > 2 ? ", pressing " + Key(args[2]) : ""));
                        break;
                    }
                case "scroll":
                    {
                        float n = float.Parse(Need(args, 1, "scroll N")[0], CultureInfo.InvariantCulture);
                        // The wheel axis is set before the frame, so the scene reads it during
                        // that frame.
                        Host.SetAxis("Mouse ScrollWheel", n);
                        Host.Frame();
                        output.WriteLine("scrolled " + n.ToString(CultureInfo.InvariantCulture));
                        break;
                    }
                case "slide":
                    {
                        Need(args, 2, "slide SLIDER VALUE");
                        Slider slider = FindObject(args[0])?.GetComponent<Slider>();
                        if (slider == null) throw new ArgumentException("no active slider named '" + args[0] + "'");
                        slider.value = float.Parse(args[1], CultureInfo.InvariantCulture);   // as a drag of its handle does
                        Host.Frame();
                        // The printed value is read back from the slider, so it shows the value
                        // the slider actually kept.
                        output.WriteLine("slid " + args[0] + " to " + slider.value.ToString("0.###", CultureInfo.InvariantCulture));
                        break;
                    }
                case "hover":
                    {
                        // the pointer moves onto the object: pointer exit to the one it leaves, pointer enter to it
                        string name = string.Join(" ", Need(args, 1, "hover OBJECT"));
                        GameObject go = FindObject(name);
                        if (go == null) throw new ArgumentException("no active object named '" + name + "'");
                        var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
                        // Exit is sent only when the pointer moves to a different object. Hovering
                        // the same object again sends another enter with no exit.
                        if (hovered != null && hovered != go)
                            foreach (IPointerExitHandler h in hovered.GetComponents<Component>().OfType<IPointerExitHandler>()) h.OnPointerExit(pointer);
                        // hovered outlives the command, so the next hover can send exit to this
                        // object.
                        hovered = go;
                        foreach (IPointerEnterHandler h in go.GetComponents<Component>().OfType<IPointerEnterHandler>()) h.OnPointerEnter(pointer);
                        Host.Frame();
                        output.WriteLine("pointer on " + name);
                        break;
                    }
                case "show":
                    // With no name, show prints every active root. With a name, it prints that
                    // object's subtree.
                    Show(args.Count > 0 ? string.Join(" ", args) : null, output);
                    break;
                case "quit":
                case "exit":
                    output.WriteLine("bye");
                    // Quitting returns at once, so neither the frame nor the QuitRequested check
                    // below runs.
                    return false;
                default:
                    output.WriteLine("error: unknown command '" + words[0] + "' (frames, wait, call, click, drag, hover, scroll, key, collide, slide, show, quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + Program.Message(e));
        }
        // Checked after every command, failed ones included, because a call or a frame may have
        // asked the application to quit.
        if (Host.QuitRequested)
        {
            output.WriteLine("application quit");
            return false;
        }
        return true;
    }

    static KeyCode Key(string name)   // a digit is its Alpha key ("2" = Alpha2)
    {
        // Matching is case-insensitive, so "space" finds Space. Only a single digit gets the
        // "Alpha" prefix: "2" becomes Alpha2.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name.Length == 1 && char.IsDigit(name[0]) ? "Alpha" + name : name, true);
    }

    // The button goes down on the object for a frame, as Input reports it: the pointer moves onto a world object
    // (through the main camera), and a world object with a collider under it gets OnMouseDown (left button).
    static void Press(GameObject go, int button)
    {
        // UI objects (those with a RectTransform) and scenes with no main camera keep the pointer
        // where it is. A world object moves the pointer to its screen point.
        bool world = !(go.transform is RectTransform) && Camera.main != null;
        Host.SetMouse(world ? Camera.main.WorldToScreenPoint(go.transform.position) : Input.mousePosition, true, button);
        Collider2D col = go.GetComponent<Collider2D>();
        // OnMouseDown goes only to a world object, only for the left button, and only when its
        // Collider2D is present and enabled.
        if (world && button == 0 && col != null && col.enabled) Host.Send(go, "OnMouseDown");
        // This frame shows the button held down on the object before any click or drag handlers
        // run.
        Host.Frame();
    }

    static GameObject hovered;   // the object under the pointer since the last hover

    /// <summary>
    /// Need returns the list it checked, so calls can chain: Need(args, 1, ...)[0].
    /// </summary>
    static List<string> Need(List<string> args, int n, string usage)
    {
        if (args.Count < n) throw new ArgumentException("usage: " + usage);
        return args;
    }

    // Splits on blanks; "double quotes" keep blanks inside one word.
    static List<string> Split(string line)
    {
        // Trace: call A.B "x y" 3 gives [call, A.B, x y, 3].
        var words = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            // A quote switches quoting and marks the word as started. So "" yields an empty word,
            // and an unclosed quote keeps the rest of the line in one word.
            if (c == '"') { quoted = !quoted; any = true; continue; }
            if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any) { words.Add(sb.ToString()); sb.Clear(); any = false; }
                continue;
            }
            sb.Append(c); any = true;
        }
        if (any) words.Add(sb.ToString());
        return words;
    }

    // Live scene objects (not prefabs), depth first from the roots; only active ones unless asked.
    static IEnumerable<GameObject> SceneObjects(bool activeOnly)
    {
        foreach (GameObject root in Host.SceneRoots)
            foreach (GameObject go in Walk(root, activeOnly)) yield return go;
    }

    static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
    {
        // An inactive object ends the walk there, so its children are skipped even when they are
        // active themselves.
        if (go == null || (activeOnly && !go.activeSelf)) yield break;
        yield return go;
        foreach (Transform child in go.transform)
            foreach (GameObject g in Walk(child.gameObject, activeOnly)) yield return g;
    }

    // "NAME#N" is the N-th active object of that name (clones share their names)
    static GameObject FindObject(string name)
    {
        int n = Nth(ref name);
        // Matches are counted in depth-first scene order. "Enemy#2" returns the second active
        // "Enemy", and null when there are fewer than two.
        return SceneObjects(true).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
    }

    // the N of a "NAME#N", which loses its "#N" (1 where there is none)
    static int Nth(ref string name)
    {
        int hash = name.LastIndexOf('#'), n;
        // A '#' at the start, a non-number after it, or a count of zero or less leaves the name
        // whole and returns 1. So "#3", "Ship#x" and "Ship#0" are looked up as they are.
        if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out n) || n <= 0) return 1;
        // Only a valid suffix is cut off: "Ship#2" becomes the name "Ship" with n = 2.
        name = name.Substring(0, hash);
        return n;
    }

    static void Call(List<string> args, TextWriter output)
    {
        string target = args[0];
        // The last dot separates the method, so the class part may be a full name. In
        // "Game.Menu.Open", "Game.Menu" is compared with each component type's FullName.
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1) throw new ArgumentException("usage: call Class.Method [args]");
        string className = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        List<string> values = args.Skip(1).ToList();

        // "Class#N": the N-th active, enabled component of that class
        int nth = Nth(ref className);
        // Components are searched in scene order. A disabled Behaviour never matches; components
        // that are not Behaviours, such as Transform, always qualify.
        Component comp = SceneObjects(true).SelectMany(go => go.GetComponents<Component>()).Where(c =>
            (c.GetType().Name == className || c.GetType().FullName == className) && (!(c is Behaviour b) || b.enabled)).Skip(nth - 1).FirstOrDefault();
        if (comp == null) throw new ArgumentException("no active, enabled " + className + " in the scene");

        MethodInfo method = null;
        object[] callArgs = null;
        // Starts as the no-overload message. It is replaced by the last conversion failure, if
        // any, so the error names the nearest miss.
        string failure = "no public method " + methodName + " on " + className + " taking " + values.Count + " argument(s)";
        foreach (MethodInfo m in comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                                      .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition))
        {
            ParameterInfo[] ps = m.GetParameters();
            // Event-data parameters are not typed on the line; Convert fills them itself, so only
            // the other parameters must match the number of values.
            if (ps.Count(p => !IsEventData(p.ParameterType)) != values.Count) continue;
            // The first overload whose values all convert is used. Overloads are tried in the
            // order GetMethods returns them.
            try { callArgs = Convert(ps, values); method = m; break; }
            catch (Exception e) { failure = "cannot pass (" + string.Join(", ", values) + ") to " + methodName + ": " + e.Message; }
        }
        if (method == null) throw new ArgumentException(failure);

        object result;
        // A static method is invoked with no target, even though a component instance had to be
        // found first.
        try { result = method.Invoke(method.IsStatic ? null : comp, callArgs); }
        catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        // A void method prints no result. Anything else prints its result through Describe.
        output.WriteLine("called " + className + "." + methodName + (method.ReturnType == typeof(void) ? "" : " -> " + Describe(result)));
        // The frame lets the scene react to the call before the next command.
        Host.Frame();
    }

    static bool IsEventData(Type t) => typeof(BaseEventData).IsAssignableFrom(t);

    static object[] Convert(ParameterInfo[] ps, List<string> values)
    {
        var result = new object[ps.Length];
        int v = 0;
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            // Each event-data parameter gets a fresh left-button pointer event at the current
            // mouse position, and consumes no typed value.
            if (IsEventData(t)) { result[i] = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition }; continue; }
            // v advances only for typed parameters. Their count was matched before Convert runs,
            // so v never passes the end of values.
            string s = values[v++];
            if (t == typeof(string)) result[i] = s;
            else if (t == typeof(int)) result[i] = int.Parse(s, CultureInfo.InvariantCulture);
            else if (t == typeof(long)) result[i] = long.Parse(s, CultureInfo.InvariantCulture);
            else if (t == typeof(float)) result[i] = float.Parse(s, CultureInfo.InvariantCulture);
            else if (t == typeof(double)) result[i] = double.Parse(s, CultureInfo.InvariantCulture);
            else if (t == typeof(Vector2)) { string[] xy = s.Split(','); result[i] = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)); }
            else if (t == typeof(bool)) result[i] = bool.Parse(s);
            else if (t.IsEnum) result[i] = Enum.Parse(t, s, true);
            else if (t == typeof(GameObject)) result[i] = FindObject(s) ?? throw new ArgumentException("no active object named '" + s + "'");
            else throw new ArgumentException("parameter type " + t.Name + " is not supported");
        }
        return result;
    }

    static string Describe(object o)
    {
        // Results are printed in invariant form: strings in quotes, booleans as true or false, and
        // numbers like 1.5f as "1.5".
        if (o == null) return "null";
        if (o is string s) return "\"" + s + "\"";
        if (o is bool b) return b ? "true" : "false";
        if (o is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
        return o.ToString();
    }

    static void Show(string name, TextWriter output)
    {
        IEnumerable<GameObject> roots;
        if (name != null)
        {
            GameObject go = FindObject(name);
            if (go == null) throw new ArgumentException("no active object named '" + name + "'");
            roots = new[] { go };
        }
        else roots = Host.SceneRoots.Where(g => g.activeSelf);
        // The header line gives the scene, the screen size and the window mode before the tree.
        output.WriteLine("scene " + Host.CurrentScene + ", screen " + Screen.width + " x " + Screen.height + (Screen.fullScreen ? " full screen:" : " windowed:"));
        foreach (GameObject root in roots) ShowTree(root, 1, output);
    }

    // a world point as show prints it: "x, y" to a tenth
    static string At(Vector3 p)
    {
        // Each coordinate is rounded to one decimal. For example, (1.26, -3.04) prints as "1.3,
        // -3.0".
        return p.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.0", CultureInfo.InvariantCulture);
    }

    static void ShowTree(GameObject go, int depth, TextWriter output)
    {
        var sb = new StringBuilder();
        // Indentation is two spaces per level. Roots start at depth 1, so they get two spaces.
        sb.Append(' ', depth * 2).Append(go.name);
        Text text = go.GetComponent<Text>();
        // Only an enabled Text is shown; its text is kept on one line by Escape.
        if (text != null && text.enabled) sb.Append("  \"").Append(Escape(text.text)).Append('"');
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) sb.Append("  [toggle ").Append(toggle.isOn ? "on" : "off").Append(']');
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) sb.Append("  [slider ").Append(slider.value.ToString("0.###", CultureInfo.InvariantCulture)).Append(']');
        Scrollbar bar = go.GetComponent<Scrollbar>();
        if (bar != null) sb.Append("  [scrollbar ").Append(bar.value.ToString("0.###", CultureInfo.InvariantCulture)).Append(']');
        ScrollRect scroll = go.GetComponent<ScrollRect>();
        if (scroll != null) sb.Append("  [scroll ").Append(scroll.normalizedPosition.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(", ")
                              .Append(scroll.normalizedPosition.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
        InputField input = go.GetComponent<InputField>();
        if (input != null) sb.Append("  [input \"").Append(Escape(input.text)).Append("\"]");
        Camera cam = go.GetComponent<Camera>();
        if (cam != null)
            sb.Append("  [camera at ").Append(At(go.transform.position)).Append(", size ")
              .Append(cam.orthographicSize.ToString("0.#", CultureInfo.InvariantCulture)).Append(']');
        AudioSource audio = go.GetComponent<AudioSource>();
        // Only a source that is playing is listed, with its clip name and volume.
        if (audio != null && audio.isPlaying)
            sb.Append("  [playing ").Append(audio.clip.name).Append(" at ").Append(audio.volume.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
        EnemySpaceship enemy = go.GetComponent<EnemySpaceship>();
        FriendlySpaceship friendly = go.GetComponent<FriendlySpaceship>();
        // A ship line shows its position and hp. A friendly ship adds its planned point, plus its
        // active ability unless that is none.
        if (enemy != null || friendly != null)
            sb.Append("  [ship at ").Append(At(go.transform.position)).Append(", hp ")
              .Append(enemy != null ? enemy.getHP() : friendly.getHP())
              .Append(friendly != null ? ", plan " + At(friendly.PlannedPoint)
                  + (friendly.ActiveAbility != Abilities.AbilityType.none ? ", " + friendly.ActiveAbility : "") : "").Append(']');
        else if (go.GetComponent<Asteroid>() != null || go.GetComponent<Nebula>() != null || go.GetComponent<MissleBehaviour>() != null)
            sb.Append("  [at ").Append(At(go.transform.position)).Append(']');
        SelectionUnit frame = go.GetComponent<SelectionUnit>();
        // The frame counts as shown when any SpriteRenderer on it or under it is enabled.
        if (frame != null && frame.GetComponentsInChildren<SpriteRenderer>().Any(r => r.enabled)) sb.Append("  [shown]");
        MeshRenderer mesh = go.GetComponent<MeshRenderer>();
        // Only a MeshRenderer that is present and disabled is marked hidden.
        if (mesh != null && !mesh.enabled) sb.Append("  [hidden]");
        output.WriteLine(sb.ToString());
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) ShowTree(child.gameObject, depth + 1, output);
    }

    /// <summary>
    /// Carriage returns are dropped and line feeds become a literal \n, so each object prints as
    /// exactly one line.
    /// </summary>
    static string Escape(string s) => (s ?? "").Replace("\r", "").Replace("\n", "\\n");
}
