using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: starts the game and passes each typed command on to it.
/// </summary>
public static class GameHost
{
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Build(Scenes.Persistent);
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        string[] args = words.Skip(1).Where(w => !w.StartsWith("#")).ToArray();
        try
        {
            int index = words.Length > 1 && words[^1].StartsWith("#") ? int.Parse(words[^1].Substring(1)) - 1 : 0;
            switch (words[0])
            {
                case "load":
                    SceneManager.LoadScene(args[0]);
                    break;
                case "press":
                    Press(args[0], args.Skip(1).ToArray(), index);
                    break;
                case "click":
                    Click(args[0], index);
                    break;
                case "wait":
                    Engine.Run(float.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "pause":
                case "resume":
                    Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            Console.WriteLine("Can't do: " + line + " (" + e.Message + ")");
        }
    }

    /// <summary>
    /// What a button or touch area wired to that public method does, on the Nth active component
    /// of exactly that type.
    /// </summary>
    static void Press(string target, string[] args, int index)
    {
        string typeName = target.Substring(0, target.LastIndexOf('.'));
        string methodName = target.Substring(target.LastIndexOf('.') + 1);
        Component component = Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>())
            .Where(c => c.GetType().Name == typeName || c.GetType().FullName == typeName).ElementAtOrDefault(index);
        if (component == null)
            throw new ArgumentException("no active " + typeName + " #" + (index + 1));
        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == methodName
            && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == args.Length);
        object[] values = method.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData) ? new PointerEventData()
            : Convert.ChangeType(args[p.Position], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            method.Invoke(component, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>
    /// A tap on the Nth active object of that name: pointer down, then its Button's onClick and
    /// its pointer-click handlers.
    /// </summary>
    static void Click(string name, int index)
    {
        GameObject go = Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).ElementAtOrDefault(index);
        if (go == null)
            throw new ArgumentException("no active object " + name + " #" + (index + 1));
        foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(new PointerEventData());
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
        foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// Prints the screen: the scene, the music and volume, and each active object with its text,
    /// sprite, or place in the world.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        AudioSource music = SoundManager.Instance.SfxMusic;
        Console.WriteLine("Music: " + (music.isPlaying ? music.clip.name : "none") + ", volume " + AudioListener.volume);
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string line = Path(go.transform);
            Text text = go.GetComponent<Text>();
            if (text != null)
                line += " \"" + text.text + "\"";
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
                line += " [" + image.sprite.name + "]";
            bool cube = go.GetComponent<StackCube>() != null;
            if (!(go.transform is RectTransform))
                line += (cube || !go.transform.position.Equals(Vector3.zero) ? " at " + go.transform.position : "")
                    + (go.transform.localEulerAngles.Equals(Vector3.zero) ? "" : " rotation " + go.transform.localEulerAngles)
                    + (cube || !go.transform.localScale.Equals(Vector3.one) ? " size " + go.transform.localScale : "");
            Console.WriteLine("  " + line);
        }
    }

    static string Path(Transform transform)
    {
        return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
    }
}
