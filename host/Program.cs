using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the first scene, then runs the commands read from standard input, one a line
/// (blank lines and lines starting with # skipped), in frames of 1/60 s, and quits at the end of input:
/// wait S, key/hold/release K (KeyCode), pad/padhold/padrelease C (InputControlType),
/// touch began [X Y] / moved DX DY / ended, mouse down|up BUTTON X Y, scroll Y,
/// click OBJECT [METHOD [ARG]], set OBJECT VALUE, level N, pref KEY INT, screen; OBJECT:N is the N-th
/// active object of that name.
/// </summary>
public static class Program {
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static Vector2 touch;

    public static void Main(string[] args) {
        PlayerPrefs.FilePath = "player.prefs";
        Scenes.RegisterAll();
        string first = args.Length > 0 ? args[0] : "Splash";
        SceneManager.LoadScene("Splash");
        if (first != "Splash") {
            // As a developer opens a scene in the editor: the game starts as usual, GameManager kept,
            // and the named scene opens once the main menu is up.
            while (SceneManager.GetActiveScene().name != "MainMenu" && Time.unscaledTime < 30) Engine.Frame();
            Engine.Frame();
            if (first == "GameplayScene") GameManager.Instance.loadLevel(GameManager.Instance.levels.levels[0]);
            else if (first != "MainMenu") SceneManager.LoadScene(first);
        }
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Engine.Log("> " + line);
            try {
                if (!Command(line)) Engine.Log("[Host] unknown command: " + line);
            } catch (Exception e) {
                Engine.Log("[Host] " + line + ": " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>Runs one command line, as the tests drive the game too; false when it is not one.</summary>
    public static bool Command(string line) => Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));

    /// <summary>Runs one command; false when it is not one.</summary>
    static bool Run(string[] a) {
        string arg1 = a.Length > 1 ? a[1] : null;
        switch (a[0]) {
            case "wait": Engine.Run(F(arg1)); return true;
            case "key": Input.PressKey(Key(arg1)); Frames(2); return true;
            case "hold": Input.HoldKey(Key(arg1), true); Frames(1); return true;
            case "release": Input.HoldKey(Key(arg1), false); Frames(1); return true;
            case "pad": Pad(arg1).SetPressed(true); Frames(1); Pad(arg1).SetPressed(false); Frames(1); return true;
            case "padhold": Pad(arg1).SetPressed(true); Frames(1); return true;
            case "padrelease": Pad(arg1).SetPressed(false); Frames(1); return true;
            case "touch": return Touch(a);
            case "mouse":
                if (a.Length < 5 || (arg1 != "down" && arg1 != "up")) return false;
                Input.SetMousePosition(new Vector3(F(a[3]), F(a[4]), 0));
                Input.SetMouseButton(int.Parse(a[2], Inv), arg1 == "down");
                Frames(1);
                return true;
            case "scroll": Input.SetScroll(F(arg1)); Frames(1); return true;
            case "click": return Click(a);
            case "set": return Set(a);
            case "level":
                GameManager.Instance.loadLevel(GameManager.Instance.levels.levels[int.Parse(arg1, Inv)]);
                Frames(1);
                return true;
            case "pref": PlayerPrefs.SetInt(arg1, int.Parse(a[2], Inv)); return true;
            case "screen": Screen(); return true;
        }
        return false;
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
    static float F(string s) => float.Parse(s, Inv);
    static KeyCode Key(string s) => Enum.Parse<KeyCode>(s, true);
    static InputControl Pad(string s) => InputManager.ActiveDevice.GetControl(Enum.Parse<InputControlType>(s, true));

    /// <summary>touch began [X Y] (default: the screen's middle) / touch moved DX DY / touch ended.</summary>
    static bool Touch(string[] a) {
        Vector2 delta = Vector2.zero;
        TouchPhase phase;
        switch (a.Length > 1 ? a[1] : "") {
            case "began":
                phase = TouchPhase.Began;
                touch = a.Length > 3 ? new Vector2(F(a[2]), F(a[3])) : new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
                break;
            case "moved":
                phase = TouchPhase.Moved;
                delta = new Vector2(F(a[2]), F(a[3]));
                touch += delta;
                break;
            case "ended": phase = TouchPhase.Ended; break;
            default: return false;
        }
        Input.SetTouch(phase, touch, delta);
        Frames(1);
        return true;
    }

    /// <summary>What a UI element's event does: `click OBJECT` raises the named active button's onClick;
    /// `click OBJECT METHOD [ARG]` sends the method, ARG converted to its parameter's type.</summary>
    static bool Click(string[] a) {
        if (a.Length < 2) return false;
        GameObject go = Find(a[1]);
        Button b = go?.GetComponent<Button>();
        if (go == null) Engine.Log("[Host] no active object " + a[1]);
        else if (b != null && !Pressable(b)) Engine.Log("[Host] " + a[1] + " can't be pressed now");
        else if (a.Length == 2) {
            if (b == null) Engine.Log("[Host] " + a[1] + " is no button");
            else b.onClick.Invoke();
        } else if (a.Length == 3) go.SendMessage(a[2]);
        else {
            object arg = string.Join(" ", a, 3, a.Length - 3);
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && go.GetComponent(t) != null)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == a[2] && m.GetParameters().Length == 1 && arg is string)
                            arg = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, Inv);
            go.SendMessage(a[2], arg);
        }
        Frames(1);
        return true;
    }

    /// <summary>`set OBJECT VALUE`: a slider's value or an input field's text (the rest of the line),
    /// raising its change event as a drag or typing would.</summary>
    static bool Set(string[] a) {
        if (a.Length < 3) return false;
        GameObject go = Find(a[1]);
        Slider slider = go?.GetComponent<Slider>();
        InputField field = go?.GetComponent<InputField>();
        if (go == null) Engine.Log("[Host] no active object " + a[1]);
        else if (slider != null) slider.value = F(a[2]);
        else if (field != null) field.text = string.Join(" ", a, 2, a.Length - 2);
        else Engine.Log("[Host] " + a[1] + " is no slider or input field");
        Frames(1);
        return true;
    }

    /// <summary>The active object of that name; NAME:N is the N-th of them in scene order.</summary>
    static GameObject Find(string spec) {
        int colon = spec.LastIndexOf(':');
        if (colon < 0 || !int.TryParse(spec.Substring(colon + 1), out int n)) return GameObject.Find(spec);
        string name = spec.Substring(0, colon);
        foreach (GameObject go in Engine.Objects)
            if (go.activeInHierarchy && go.name == name && --n == 0) return go;
        return null;
    }

    /// <summary>A touch presses a button only while it is enabled and no canvas group above it
    /// blocks interaction.</summary>
    static bool Pressable(Button b) {
        if (!b.enabled) return false;
        for (Transform t = b.transform; t != null; t = t.parent) {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return false;
        }
        return true;
    }

    /// <summary>Prints what a person would see: the scene, each active UI element, the player and
    /// the camera.</summary>
    static void Screen() {
        var sb = new StringBuilder("[Screen] scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in new List<GameObject>(Engine.Objects)) {
            if (!go.activeInHierarchy) continue;
            var parts = new List<string>();
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled) parts.Add("\"" + text.text + "\"");
            var tmp = go.GetComponent<TextMeshProUGUI>();
            if (tmp != null && tmp.enabled) parts.Add("\"" + tmp.text + "\"");
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled) parts.Add(image.type == Image.Type.Filled ? "fill " + N(image.fillAmount) : "alpha " + N(image.color.a));
            var group = go.GetComponent<CanvasGroup>();
            if (group != null) parts.Add("group " + N(group.alpha));
            var slider = go.GetComponent<Slider>();
            if (slider != null) parts.Add("slider " + N(slider.value));
            var button = go.GetComponent<Button>();
            if (button != null) parts.Add(button.enabled ? "button" : "button off");
            var nav = go.GetComponent<MenuNavigation>();
            if (nav != null && nav.buttonHighlight != null)
                foreach (var row in nav.rows)
                    foreach (Transform b in row.columns)
                        if (b != null && b.gameObject.activeInHierarchy && (Vector2)b.position == (Vector2)nav.buttonHighlight.position) parts.Add("highlight on " + b.name);
            var field = go.GetComponent<InputField>();
            if (field != null) parts.Add("field \"" + field.text + "\"");
            if (parts.Count > 0) sb.Append("\n  " + go.name + ": " + string.Join(", ", parts));
        }
        GameObject player = GameObject.Find("Player");
        if (player != null) {
            sb.Append("\n  Player at " + V(player.transform.position));
            if (PlayerController.Instance != null) sb.Append(", roll " + N(PlayerController.Instance.childElement.transform.localEulerAngles.z));
            Ahead(sb, player.transform);
        }
        if (Camera.main != null) sb.Append("\n  Camera at " + V(Camera.main.transform.position));
        Engine.Log(sb.ToString());
    }

    /// <summary>The world objects ahead of the player, up to the obstacle generator's distance: each
    /// visible part of a hierarchy that something can hit (obstacles, gems, bosses, shots; not the
    /// floor, the scenery or the invisible triggers), with its height and distance ahead.</summary>
    static void Ahead(StringBuilder sb, Transform player) {
        float range = 150;
        var solid = new HashSet<Transform>();
        foreach (GameObject go in Engine.Objects) {
            ObstacleGenerator2 generator = go.GetComponent<ObstacleGenerator2>();
            if (generator != null) range = generator.GenerationDistance;
            Collider c = go.GetComponent<Collider>();
            if (c != null && c.enabled && go.activeInHierarchy) solid.Add(Item(go.transform));
        }
        var seen = new List<(float, string)>();
        Transform craft = Item(player);
        foreach (GameObject go in Engine.Objects) {
            Transform root = Item(go.transform);
            float ahead = go.transform.position.z - player.position.z;
            if (!go.activeInHierarchy || go.GetComponent<MeshRenderer>() == null || root == craft || !solid.Contains(root) || ahead < 0 || ahead > range) continue;
            string name = root.name.Replace("(Clone)", "") + (go.transform == root ? "" : "/" + go.name);
            seen.Add((ahead, "\n  ahead " + N(ahead) + ": " + name + " y " + N(go.transform.position.y)));
        }
        seen.Sort((x, y) => x.Item1.CompareTo(y.Item1));
        foreach (var (_, line) in seen) sb.Append(line);
    }

    /// <summary>The whole object a part belongs to: its root, or the child of the pool that spawned it.</summary>
    static Transform Item(Transform t) {
        while (t.parent != null && t.parent.GetComponent<HellTap.PoolKit.Pool>() == null) t = t.parent;
        return t;
    }

    static string N(float f) => f.ToString("0.##", Inv);
    static string V(Vector3 v) => "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")";
}
