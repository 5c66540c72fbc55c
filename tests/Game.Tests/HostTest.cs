using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh in the Menu scene and drives it with the host's commands.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Scenes.Start();
    }

    /// <summary>
    /// Runs the commands and returns what they wrote.
    /// </summary>
    protected static string Run(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines) Commands.Run(line);
        });
    }

    protected static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name) { return Engine.Find(name); }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    protected static int Count(string name) { return Engine.Roots().Count(r => r.name == name); }

    /// <summary>
    /// Loads the Game scene and waits until the client has walked to the counter.
    /// </summary>
    protected static void ToGame()
    {
        Run("press MenuManager ToGame", "wait 2.5");
    }

    /// <summary>
    /// Applies the first offer (one layer) and makes it the given cake, cream and topping.
    /// </summary>
    protected static Order OrderOf(int cake, int cream, int top)
    {
        Run("press GameManager ApplyOrder 0");
        Order order = GameManager.Instance.CurOrder;
        order.cakeIngredients[0][1] = cake;
        order.cakeIngredients[0][2] = cream;
        order.top = top;
        return order;
    }

    protected static ShortCake[] Cakes(string tray) { return Get<Tray>(tray).GetContainedItems().Cast<ShortCake>().ToArray(); }

    /// <summary>
    /// Taps the object and presses the hand button.
    /// </summary>
    protected static void Hand(string name)
    {
        Run("tap " + name, "press Player HandAction");
    }

    /// <summary>
    /// A cooked layer of the type, placed on the cake tray.
    /// </summary>
    protected static ShortCake NewCake(string type)
    {
        var cake = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Cooked/" + type)).GetComponent<ShortCake>();
        cake.TypeName = type;
        cake.Drop(Get<HandableTray>("CakeTray"));
        return cake;
    }
}
