using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts at the main menu and reads commands: "keys D Space 30" holds keys for 30 frames,
/// "wait 30" holds none, "click Menu NewGame" or "click Menu SetMaster 0.3" calls a handler
/// on the named object as the UI's button or slider would. Prints a status line after each.
/// </summary>
public static class Program
{
    static readonly string[] Menus = { "Settings", "LoadMenu", "DeadMenu", "PauseMenu", "SaveMenu", "DialogueBox" };

    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Run(line);
            Console.WriteLine(Status());
        }
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "keys":
                Engine.Hold(words.Skip(1).Take(words.Length - 2).Select(k => Enum.Parse<KeyCode>(k, true)).ToArray());
                Engine.Frames(int.Parse(words[^1]));
                Engine.Hold();
                break;
            case "wait":
                Engine.Frames(int.Parse(words[1]));
                break;
            case "click":
                Engine.Frame();
                Click(words[1], words[2], words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : (float?)null);
                Engine.Frame();
                break;
            default:
                Console.WriteLine("commands: keys KEY... FRAMES | wait FRAMES | click OBJECT HANDLER [VALUE]");
                break;
        }
    }

    /// <summary>Calls the handler on the first of the shown object's components that has it.</summary>
    static void Click(string objectName, string handler, float? value)
    {
        GameObject target = GameObject.Find(objectName);
        Component owner = target?.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(handler) != null);
        if (owner == null) { Console.WriteLine($"no {handler} on a shown {objectName}"); return; }
        try { owner.GetType().GetMethod(handler).Invoke(owner, value.HasValue ? new object[] { value.Value } : null); }
        catch (TargetInvocationException e) { Debug.LogError($"{owner.GetType().Name}.{handler}: {e.InnerException}"); }
    }

    public static string Status()
    {
        GameObject hero = GameObject.FindWithTag("Player");
        Zark zark = hero?.GetComponent<Zark>();
        string heroText = zark == null ? "hero hidden" : FormattableString.Invariant(
            $"hero {hero.transform.position.x:0.00},{hero.transform.position.y:0.00} lives {zark.Lives}/{zark.maxlives} health {zark.Health:0}");
        string menus = string.Join(",", Menus.Select(GameObject.Find).Where(m => m != null).Select(Shown));
        return $"scene {Application.loadedLevel} | {heroText} | menus {(menus == "" ? "-" : menus)}";
    }

    /// <summary>A shown menu's name, with the texts shown in it: "LoadMenu(2, Save file doesn't exist)".</summary>
    static string Shown(GameObject menu)
    {
        string[] texts = Enumerable.Range(0, menu.transform.childCount).Select(i => menu.transform.GetChild(i).GetComponent<Text>())
            .Where(t => t != null && t.gameObject.activeSelf && t.text != "").Select(t => t.text).ToArray();
        return texts.Length == 0 ? menu.name : $"{menu.name}({string.Join(", ", texts)})";
    }
}
