// The host's part, as Unity would do it: hands the scenes to the engine stand-in, loads scene 0
// and plays it from typed commands, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// LoadLevel only marks scene 0 pending; this Frame builds it.
Engine.Scenes = Scenes.All;
Application.LoadLevel(0);
Engine.Frame();
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (w.Length == 0)
        {
            continue;
        }
        if (w[0] == "wait")
        {
            // Rounded to whole 1/64 s frames: 0.1 gives Math.Round(6.4) = 6.
            Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
        }
        else if (w[0] == "key")
        {
            // The key is seen only in the frame played right after the press.
            Engine.Press(Enum.Parse<KeyCode>(w[1]));
            Engine.Frame();
        }
        else if (w[0] == "show")
        {
            foreach (GameObject o in Engine.Objects.Where(o => o.activeSelf))
            {
                Text text = o.GetComponent<Text>();
                Image image = o.GetComponent<Image>();
                Console.WriteLine(o.name + (text == null ? "" : " \"" + text.text + "\"") + (image == null ? "" : " " + image.color)
                    + " " + o.transform.position + " " + o.transform.eulerAngles);
            }
        }
        else
        {
            //as a UI button: a public method of the object or of one of its scripts, with one argument at most
            GameObject o = GameObject.Find(w[0]) ?? throw new Exception("no object " + w[0]);
            // Object before components, first match wins; the words after the method must equal
            // its parameter count, so a bare name never matches.
            var call = new object[] { o }.Concat(o.GetComponents<Component>())
                .Select(t => new { t, m = t.GetType().GetMethod(w.Length > 1 ? w[1] : "", BindingFlags.Instance | BindingFlags.Public) })
                .FirstOrDefault(c => c.m != null && c.m.GetParameters().Length == w.Length - 2)
                ?? throw new Exception("no method " + line);
            object[] given = call.m.GetParameters().Select(p => Convert.ChangeType(w[2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            call.m.Invoke(call.t, given);
            Engine.Frame();
        }
    }
    catch (Exception e)
    {
        // Invoke wraps the method's exception, so its inner message is shown.
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}
