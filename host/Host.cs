// The Unity player's part, and no more: builds the scene, then reads one command a line from
// standard input and plays it. Commands: tap | press <Class.Method> [words] | touch <tag> |
// wait <seconds> | quit. After each command one line tells the state of the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        SceneBuilder.Build();
        Console.WriteLine(Do("wait 0.02"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e)
            {
                // As the Unity player does, an exception in a script is reported and play goes on.
                Console.WriteLine("exception: " + e.Message);
            }
        }
    }

    /// <summary>Runs one command and returns the status line, or what went wrong.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string error = null;
        switch (words.FirstOrDefault())
        {
            case "tap":
                Engine.Tap();
                Engine.Run(1 / 60f);
                break;
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press" when words.Length > 1:
                error = Press(words[1], words.Skip(2).ToArray());
                break;
            case "touch" when words.Length == 2:
                error = Touch(words[1]);
                break;
            default:
                error = "unknown command: " + line;
                break;
        }
        return error ?? Status();
    }

    /// <summary>Calls Method on the scene's component named Class (its class or its object's
    /// name), the words as its string arguments, as a button or a caller would.</summary>
    static string Press(string handler, object[] args)
    {
        string[] names = handler.Split('.');
        IEnumerable<Component> named = Engine.Components.Where(c => names.Length == 2 && (c.GetType().Name == names[0] || c.name == names[0]));
        foreach (Component component in named.OrderBy(c => !c.gameObject.activeInHierarchy))
        {
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                return null;
            }
        }
        return "unknown handler: " + handler;
    }

    /// <summary>The player touches the nearest active object with that tag, as a physics contact
    /// would: only while its own collider is on.</summary>
    static string Touch(string tag)
    {
        PlayerController player = PlayerController.Instance;
        if (!player || !player.gameObject.activeInHierarchy || !player.GetComponent<CircleCollider2D>().enabled)
        {
            return "no contact: the player's collider is off";
        }
        Vector3 at = player.transform.position;
        Collider2D other = Engine.Components.OfType<Collider2D>()
            .Where(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag(tag) && c.gameObject != player.gameObject)
            .OrderBy(c => Math.Abs(c.transform.position.x - at.x) + Math.Abs(c.transform.position.y - at.y)).FirstOrDefault();
        if (!other)
        {
            return "nothing active is tagged " + tag;
        }
        player.gameObject.SendMessage("OnTriggerEnter2D", other);
        return null;
    }

    public static string Status()
    {
        RuntimeData data = ScoreManager.Instance.runtimeData;
        PlayerController player = PlayerController.Instance;
        string shown = string.Join(",", Engine.Components.OfType<Canvas>().Where(c => c.enabled).Select(c => c.name));
        string moving = string.Join(" ", Engine.Components.OfType<ObstracleMove>().Where(m => m.gameObject.activeInHierarchy).Select(m => m.name + m.transform.position));
        return string.Format("state={0} shown=[{1}] score={2} best={3} coins={4} player={5} moving=[{6}]", GameManager.Instance.gameState, shown,
            data.currentScore, data.currentBestScore, data.currentCoin, player ? player.transform.position.ToString() : "-", moving);
    }
}
