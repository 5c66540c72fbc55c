using System.Linq;
using UnityEngine;

/// <summary>
/// One cake layer: it takes a cream while unbaked, and holds one topping, placed once it is baked
/// and on top.
/// </summary>
public class ShortCake : HandableItem, IContainer
{
    public bool isBaked;
    public bool isTopMost;

    [SerializeField] private string[] toppingTypes = new string[0];

    private string creamType;

    public void AddCream(string type)
    {
        creamType = type;
    }

    public bool HaveCream()
    {
        return !string.IsNullOrEmpty(creamType);
    }

    public string GetCreamType()
    {
        return creamType;
    }

    /// <summary>
    /// The topping's type, or null while the layer is bare.
    /// </summary>
    public string GetToppingType()
    {
        Item topping = GetContainedItems().FirstOrDefault();
        return topping != null ? topping.TypeName : null;
    }

    public bool IsFull()
    {
        return GetContainedItems().Length > 0;
    }

    public bool IsAllowedToDrop(Item item)
    {
        return isBaked && isTopMost && !IsFull() && toppingTypes.Contains(item.TypeName);
    }

    public bool IsAllowedToPick()
    {
        return true;
    }

    public void PlaceObject(Item item)
    {
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
    }

    public void RemoveObject(Item item)
    {
        if (item.transform.parent == transform)
        {
            item.transform.SetParent(null);
        }
    }

    /// <summary>
    /// As on a Tray, the topping is the Item on a direct child.
    /// </summary>
    public Item[] GetContainedItems()
    {
        return transform.Cast<Transform>().Select(t => t.GetComponent<Item>()).Where(i => i != null).ToArray();
    }

    /// <summary>
    /// Places the topping prefab Toppings/type without the drop rules, as the cheat panel does for
    /// cakes.
    /// </summary>
    public void PlaceToppingCheat(string type)
    {
        Item topping = Instantiate(Resources.Load<GameObject>("Toppings/" + type)).GetComponent<Item>();
        topping.TypeName = type;
        PlaceObject(topping);
        topping.CurrentContainer = this;
    }
}
