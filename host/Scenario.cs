/*
 * Reads a text file of frame-stamped input commands once, when constructed, and replays them. Host
 * calls apply with each frame number before stepping the engine. Every line whose first field
 * equals that frame is dispatched by its second field to fake a key, mouse, click, collision or
 * trigger, or to print the active object tree. Lines run in file order, so commands for one frame
 * keep their order. A null path gives an empty script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Input by frame, one command a line: "FRAME COMMAND ARGS" (see README.md). Objects are named by
/// their path from a scene root, e.g. NGUICamera/pfMainPanel(Clone)/btnClose.
/// </summary>
public class Scenario
{
    public int framesRun;
    private List<string[]> m_lines = new List<string[]>();

    public Scenario(string path)
    {
        if (path == null)
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            string text = line.Trim();
            // Blank lines and lines starting with # are dropped. Runs of spaces or tabs separate
            // fields, so "12  key down Space" gives four fields.
            if (text.Length > 0 && !text.StartsWith("#"))
            {
                m_lines.Add(text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }

    public void apply(int frame)
    {
        foreach (string[] cmd in m_lines)
        {
            // The frame field is parsed on every apply call, so a non-numeric one throws at that
            // point, not at load. A line whose frame is never reached never runs.
            if (int.Parse(cmd[0]) == frame)
            {
                run(cmd);
            }
        }
    }

    private void run(string[] cmd)
    {
        switch (cmd[1])
        {
            case "key":         // key down|up KeyCode
                // Only the word "down" presses the key; any other word releases it. Enum.Parse
                // throws on an unknown key name.
                Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), cmd[3]), cmd[2] == "down");
                break;
            case "mouse":       // mouse X Y
                // Host sets the invariant culture first, so coordinates use a dot for decimals.
                Engine.MousePosition = new Vector3(float.Parse(cmd[2]), float.Parse(cmd[3]), 0);
                break;
            case "button":      // button N down|up
                Engine.SetMouseButton(int.Parse(cmd[2]), cmd[3] == "down");
                break;
            case "click":       // click X Y: OnGUI buttons and the NGUI object under the point
                Vector2 point = new Vector2(float.Parse(cmd[2]), float.Parse(cmd[3]));
                Engine.Click(point);
                // The same point goes to both the OnGUI click and the NGUI click.
                UICamera.ClickAt(point);
                break;
            case "clickobj":    // clickobj PATH
                UICamera.Click(find(cmd[2]));
                break;
            case "collide":     // collide PATH PATH
                Engine.Collide(find(cmd[2]), find(cmd[3]));
                break;
            case "trigger":     // trigger PATH PATH
                Engine.Trigger(find(cmd[2]), find(cmd[3]));
                break;
            case "dump":
                foreach (GameObject root in Engine.RootObjects)
                {
                    dump(root, "");
                }
                break;
            default:
                Console.WriteLine("[Host] unknown scenario command: " + string.Join(" ", cmd));
                break;
        }
    }

    private static GameObject find(string path)
    {
        GameObject go = GameObject.Find(path);
        // A missing object is only logged; the null is still passed to the caller's command.
        if (go == null)
        {
            Console.WriteLine("[Host] no object at " + path);
        }
        return go;
    }

    private static void dump(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree from the dump.
        if (!go.activeSelf)
        {
            return;
        }
        string line = indent + go.name;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            line += " [label \"" + label.text + "\"]";
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            line += " [sprite " + sprite.spriteName + "]";
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
        {
            dump(child.gameObject, indent + "  ");
        }
    }
}
