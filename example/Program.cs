// The start of Dotalypse on the engine stand-in: it does the host's part. It builds the scenes, loads
// "menu", runs the loop and gives the player's input, one command a line from standard input:
//   key K down|up        hold or release a key (W, A, S, D, LeftShift, E, F, M, I, H, J, Q, Tab, Alpha1...)
//   press K              press a key for one frame
//   mouse B down|up|click [X Y]   a mouse button (0 left, 1 right, 2 middle), at a screen point
//   aim X Y              move the mouse to a screen point
//   scroll V             turn the mouse wheel
//   type NAME TEXT       type into the InputField NAME
//   click NAME           click the Button NAME
//   hover NAME / leave NAME   the pointer enters or leaves the object NAME
//   slide NAME V         move the Slider NAME
//   wait SECONDS         let the game run
//   show NAME            print the text of a Text, InputField or TextMesh
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Scenes.Register();
        Host.LoadScene(Scenes.MENU);
        Host.Step();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try { Apply(line.Split(' ')); }
            catch (Exception e) { Console.WriteLine("? " + line + ": " + e.Message); }
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Named(string name)
    {
        var g = GameObject.Find(name);
        if (g == null) throw new ArgumentException("no active object named " + name);
        return g;
    }

    public static void Apply(string[] c)
    {
        string rest = string.Join(" ", c.Skip(2));
        switch (c[0])
        {
            case "key": Input.SetKey(Key(c[1]), c[2] == "down"); Host.Step(); break;
            case "press": Input.SetKey(Key(c[1]), true); Host.Step(); Input.SetKey(Key(c[1]), false); Host.Step(); break;
            case "aim": Input.mousePosition = new Vector3(F(c[1]), F(c[2]), 0); Host.Step(); break;
            case "mouse":
                int b = int.Parse(c[1]);
                if (c.Length > 4) Input.mousePosition = new Vector3(F(c[3]), F(c[4]), 0);
                if (c[2] != "up") Input.SetMouseButton(b, true);
                if (c[2] == "click") { Host.Step(); Input.SetMouseButton(b, false); }
                if (c[2] == "up") Input.SetMouseButton(b, false);
                Host.Step();
                break;
            case "scroll": Input.SetAxis("Mouse ScrollWheel", F(c[1])); Host.Step(); break;
            case "type": Named(c[1]).GetComponent<InputField>().text = rest; break;
            case "click": Named(c[1]).GetComponent<Button>().Press(); Host.Step(); break;
            case "hover": Named(c[1]).SendMessage("OnPointerEnter", SendMessageOptions.DontRequireReceiver); Host.Step(); break;
            case "leave": Named(c[1]).SendMessage("OnPointerExit", SendMessageOptions.DontRequireReceiver); Host.Step(); break;
            case "slide": Named(c[1]).GetComponent<Slider>().value = F(c[2]); Host.Step(); break;
            case "wait": Host.Run(F(c[1])); break;
            case "show": Console.WriteLine(c[1] + ": " + TextOf(Named(c[1]))); break;
            default: throw new ArgumentException("unknown command");
        }
    }

    static KeyCode Key(string k) { return (KeyCode)Enum.Parse(typeof(KeyCode), k.Length == 1 && char.IsDigit(k[0]) ? "Alpha" + k : k, true); }

    public static string TextOf(GameObject g)
    {
        if (g.GetComponent<Text>() is Text t) return t.text;
        if (g.GetComponent<InputField>() is InputField f) return f.text;
        if (g.GetComponent<TextMesh>() is TextMesh m) return m.text;
        return g.activeInHierarchy ? "(active)" : "(inactive)";
    }
}
