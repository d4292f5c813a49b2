using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start. It does the host's part that Unity does on the phone: it loads the PlayerPrefs from the
/// file named by its first argument, builds scene "Main", runs the frames, feeds the typed commands
/// and prints the screen. At the end every object is destroyed and the PlayerPrefs are saved.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Launch(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        Runtime.Shutdown();
    }

    /// <summary>Loads the PlayerPrefs and scene "Main", and runs its first frame.</summary>
    public static void Launch(string prefsFile)
    {
        PlayerPrefs.Load(prefsFile);
        Runtime.RegisterScene("Main", MainScene.Build);
        Runtime.LoadScene("Main");
        Runtime.Frame();
    }

    /// <summary>Runs one typed command; false when the program ends.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    Click(words[1]);
                    break;
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0 && !Application.quitRequested; i--)
                    {
                        Runtime.Frame();
                    }
                    break;
                case "press":
                    Input.Press(Point(words));
                    break;
                case "move":
                    Input.mousePosition = Point(words);
                    break;
                case "release":
                    Input.Release();
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "axis":
                    Input.SetAxes(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                case null:
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + line);
        }
        return !Application.quitRequested;
    }

    static Vector3 Point(string[] words) => new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);

    /// <summary>Invokes a visible button, or sends OnMouseDown to an object with a collider.</summary>
    static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target != null && target.GetComponent<Button>() != null)
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (target != null && target.GetComponent<Collider>() != null)
        {
            target.SendMessage("OnMouseDown");
        }
        else
        {
            Console.WriteLine("nothing to click: " + name);
        }
    }

    /// <summary>Prints the visible UI: each text, each image's sprite and colour, each button; then the ball.</summary>
    static void Show()
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            bool button = t.GetComponent<Button>() != null;
            if (text != null || image != null || button)
            {
                string path = t.name;
                for (Transform p = t.parent; p != null; p = p.parent)
                {
                    path = p.name + "/" + path;
                }
                Console.WriteLine(path + (button ? " [button]" : "")
                    + (image != null ? " image " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color : "")
                    + (text != null ? " \"" + text.text + "\"" : ""));
            }
        }
        Console.WriteLine("ball " + GameObject.Find("Player").transform.position);
    }
}
