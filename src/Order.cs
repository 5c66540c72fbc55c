using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A client's order: per layer [filling picture, cake 0-2, cream 0-2], a topping 0-2, the seconds
/// it allows and the client who made it.
/// </summary>
public class Order
{
    public List<int>[] cakeIngredients;
    public int top;
    public float time;
    public BotController client;

    /// <summary>
    /// Offer index has index + 1 layers of random values, a random topping and 60 seconds a layer.
    /// </summary>
    public void GenerateByIndex(int index)
    {
        cakeIngredients = new List<int>[index + 1];
        for (int i = 0; i < cakeIngredients.Length; i++)
        {
            cakeIngredients[i] = new List<int> { Random.Range(0, 3), Random.Range(0, 3), Random.Range(0, 3) };
        }
        top = Random.Range(0, 3);
        time = 60 * cakeIngredients.Length;
    }
}
