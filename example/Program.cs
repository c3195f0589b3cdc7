using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: loads the scene, runs the frames, takes typed commands as
/// input and shows the screen as text.
/// </summary>
public class Program
{
    GameObject pressed;

    public static void Main(string[] args)
    {
        PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "playerprefs.txt");
        // The game has no control of its own for this setting.
        GameUI.useJoystick = !(args.Length > 1 && args[1] == "nojoystick");
        Program program = new Program();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            program.Run(line);
        }
    }

    public Program()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Clear();
        Engine.SceneLoader = level => Scene.Build();
        Scene.Build();
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string rest = string.Join(" ", words, 1, words.Length - 1);
        switch (words[0])
        {
            case "frames":
                for (int it = int.Parse(rest); it > 0 && !Engine.QuitRequested; it--)
                {
                    if (pressed != null)
                    {
                        pressed.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
                    }
                    Engine.Frame();
                }
                break;
            case "key":
            case "keyup":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), rest), words[0] == "key");
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(rest), 0, 0);
                break;
            case "click":
            case "press":
                pressed = Find(words);
                if (pressed == null)
                {
                    Console.WriteLine("no active " + rest + " with a collider");
                    break;
                }
                pressed.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                if (words[0] == "click")
                {
                    Release("OnMouseUpAsButton");
                }
                break;
            case "drag":
                Input.mousePosition += new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "release":
                Release(null);
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("commands: frames N, key NAME, keyup NAME, tilt X, click NAME [N], press NAME [N], drag DX DY, release, show");
                break;
        }
    }

    void Release(string asButton)
    {
        if (pressed != null)
        {
            if (asButton != null)
            {
                pressed.SendMessage(asButton, null, SendMessageOptions.DontRequireReceiver);
            }
            pressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            pressed = null;
        }
    }

    // The N-th active object of that name with a collider; the name may hold spaces.
    static GameObject Find(string[] words)
    {
        int index;
        int last = words.Length;
        if (words.Length > 2 && int.TryParse(words[words.Length - 1], out index))
        {
            last--;
        }
        else
        {
            index = 1;
        }
        string name = string.Join(" ", words, 1, last - 1);
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Collider c in root.GetComponentsInChildren<Collider>())
            {
                if (c.name == name && c.enabled && --index == 0)
                {
                    return c.gameObject;
                }
            }
        }
        return null;
    }

    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        tk2dCamera camera = (tk2dCamera)UnityEngine.Object.FindObjectOfType(typeof(tk2dCamera));
        text.AppendLine("camera " + camera.transform.position + " zoom " + camera.ZoomFactor.ToString("0.##"));
        foreach (GameObject root in Engine.Roots)
        {
            if (root.activeInHierarchy)
            {
                Show(root, "", text);
            }
        }
        return text.ToString();
    }

    // An object is listed when it or an active object under it has a sprite, a text or particles.
    static bool Show(GameObject go, string indent, StringBuilder text)
    {
        int start = text.Length;
        StringBuilder line = new StringBuilder(indent + go.name + " (" + go.transform.position.x.ToString("0.##") + ", " + go.transform.position.y.ToString("0.##") + ")");
        bool shown = false;
        Vector3 rotation = go.transform.rotation.eulerAngles;
        if (rotation != Vector3.zero)
        {
            line.Append(" rot " + rotation);
        }
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        if (sprite != null)
        {
            line.Append(" sprite " + sprite.CurrentSprite.name);
            if (!sprite.color.Equals(Color.white))
            {
                line.Append(" color " + sprite.color);
            }
            shown = true;
        }
        tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
        if (mesh != null)
        {
            line.Append(" text \"" + mesh.text + "\"");
            shown = true;
        }
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            line.Append(particles.isPlaying ? " particles on" : " particles off");
            shown = true;
        }
        text.AppendLine(line.ToString());
        for (int it = 0; it < go.transform.childCount; it++)
        {
            GameObject child = go.transform.GetChild(it).gameObject;
            if (child.activeSelf)
            {
                shown |= Show(child, indent + "  ", text);
            }
        }
        if (!shown)
        {
            text.Length = start;
        }
        return shown;
    }
}
