using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// What a cooker makes of a set of ingredients, and what the result turns into when left too long.
/// </summary>
[Serializable]
public class Recipe
{
    [SerializeField] private string[] ingredients = new string[0];
    [SerializeField] private float cookTime;
    [SerializeField] private float burnTime;
    [SerializeField] private string resultPrefabName;
    [SerializeField] private string resultType;
    [SerializeField] private string failedPrefabName;
    [SerializeField] private string failedType;

    public float CookTime { get { return cookTime; } }
    public float BurnTime { get { return burnTime; } }
    public string ResultPrefabName { get { return resultPrefabName; } }
    public string ResultType { get { return resultType; } }
    public string FailedPrefabName { get { return failedPrefabName; } }
    public string FailedType { get { return failedType; } }

    /// <summary>
    /// Made empty by the serializer, which then fills the fields.
    /// </summary>
    public Recipe() { }

    public Recipe(Recipe other)
    {
        ingredients = other.ingredients.ToArray();
        cookTime = other.cookTime;
        burnTime = other.burnTime;
        resultPrefabName = other.resultPrefabName;
        resultType = other.resultType;
        failedPrefabName = other.failedPrefabName;
        failedType = other.failedType;
    }

    /// <summary>
    /// The same names, as many times each, in any order.
    /// </summary>
    public bool IsMatch(List<string> names)
    {
        return names.Count == ingredients.Length &&
            names.OrderBy(n => n, StringComparer.Ordinal).SequenceEqual(ingredients.OrderBy(n => n, StringComparer.Ordinal));
    }
}
