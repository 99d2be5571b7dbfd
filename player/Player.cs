using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: starts the game at its first scene, advances frames and carries out the
/// typed commands. Tests call the same methods.
/// </summary>
public static class Player
{
    public static string DefaultPrefsPath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

    public static void Start(string scene = "Disclaimer", string prefsPath = null)
    {
        EngineHost.Reset(prefsPath ?? DefaultPrefsPath);
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    /// <summary>Carries out one command line: wait S, tap NAME [N], scroll Y or show.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap" when words.Length >= 2:
                Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null);
                break;
            case "scroll" when words.Length == 2:
                Scroll(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("commands: wait S | tap NAME [N] | scroll Y | show");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / EngineHost.FrameTime); i > 0; i--) EngineHost.Step();
    }

    /// <summary>
    /// Taps a shown button that calls method NAME (with argument N); a method that no button of the
    /// scene calls is called on a behaviour in the scene. Else taps the shown object at name or path
    /// NAME: its button, or a one-frame press on its collider.
    /// </summary>
    public static bool Tap(string name, int? number = null)
    {
        var buttons = Scenes.Buttons.Where(b => b.call.Method.Name == name && b.argument == number).Select(b => b.button).ToList();
        if (buttons.Count > 0)
        {
            Button shown = buttons.FirstOrDefault(b => b.gameObject.activeInHierarchy);
            if (shown == null) Console.WriteLine("tap: every button that calls " + name + " is hidden");
            else EngineHost.Step(shown.onClick.Invoke);
            return shown != null;
        }
        foreach (var behaviour in EngineHost.Behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy))
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, number == null ? Type.EmptyTypes : new[] { typeof(int) });
            if (method == null || method.DeclaringType.Assembly == typeof(MonoBehaviour).Assembly) continue;
            EngineHost.Step(() => method.Invoke(behaviour, number == null ? null : new object[] { number.Value }));
            return true;
        }
        GameObject target = Find(name);
        if (target != null && !target.activeInHierarchy)
        {
            Console.WriteLine("tap: " + name + " is hidden");
            return false;
        }
        if (target != null && target.TryGetComponent(out Button button))
        {
            EngineHost.Step(button.onClick.Invoke);
            return true;
        }
        if (target != null && target.TryGetComponent(out BoxCollider2D box))
        {
            Vector3 p = target.transform.position, s = target.transform.localScale;
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(p.x + box.offset.x * s.x, p.y + box.offset.y * s.y));
            EngineHost.Step(() => EngineHost.SetPointer(screen, true));
            EngineHost.SetPointer(screen, false);
            return true;
        }
        Console.WriteLine("tap: nothing to tap named " + name);
        return false;
    }

    /// <summary>Sets the scene's scroll view to vertical position y.</summary>
    public static void Scroll(float y)
    {
        ScrollRect scrollRect = UnityEngine.Object.FindObjectOfType<ScrollRect>();
        if (scrollRect == null) Console.WriteLine("scroll: no scroll view in " + EngineHost.SceneName);
        else EngineHost.Step(() => scrollRect.verticalNormalizedPosition = y);
    }

    /// <summary>The scene name, then each active, enabled text that has text, by path.</summary>
    public static string Show()
    {
        var show = new StringBuilder("scene " + EngineHost.SceneName + "\n");
        foreach (var root in EngineHost.Roots) AppendTexts(root.transform, root.name, show);
        return show.ToString();
    }

    static void AppendTexts(Transform t, string path, StringBuilder show)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (t.gameObject.TryGetComponent(out Text text) && text.enabled && !string.IsNullOrEmpty(text.text))
            show.Append(path).Append(": ").Append(text.text).Append('\n');
        foreach (Transform child in t) AppendTexts(child, path + "/" + child.name, show);
    }

    /// <summary>The object at a path whose first name may lie anywhere in the scene.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (var root in EngineHost.Roots)
        {
            var start = Descendants(root.transform).FirstOrDefault(t => t.name == names[0]);
            for (int i = 1; start != null && i < names.Length; i++)
                start = start.Cast<Transform>().FirstOrDefault(c => c.name == names[i]);
            if (start != null) return start.gameObject;
        }
        return null;
    }

    static System.Collections.Generic.IEnumerable<Transform> Descendants(Transform t) =>
        new[] { t }.Concat(t.Cast<Transform>().SelectMany(Descendants));
}
