using System.Linq;
using UnityEngine;

/// <summary>
/// A surface holding Items: what it holds is the Items on its direct children, in order, so an
/// item detached from it has left it at once.
/// </summary>
public class Tray : Item, IContainer
{
    [SerializeField] private int capacity = 1;
    [SerializeField] private string[] typeNames = new string[0];
    [SerializeField] private Vector3 offset;

    /// <summary>
    /// While true, nothing is picked out of the tray.
    /// </summary>
    protected bool containedItemsBlocked;

    public virtual bool IsFull()
    {
        return GetContainedItems().Length >= capacity;
    }

    /// <summary>
    /// An empty list of type names takes any item.
    /// </summary>
    public virtual bool IsAllowedToDrop(Item item)
    {
        return !IsFull() && (typeNames.Length == 0 || typeNames.Contains(item.TypeName));
    }

    public bool IsAllowedToPick()
    {
        return !containedItemsBlocked;
    }

    /// <summary>
    /// Puts the item at the next stack place: the first one, counted in offsets, that no other
    /// held item stands on.
    /// </summary>
    public virtual void PlaceObject(Item item)
    {
        Item[] others = GetContainedItems().Where(i => i != item).ToArray();
        int place = 0;
        while (place < others.Length && others.Any(i => (i.transform.localPosition - offset * place).sqrMagnitude < 0.0001f))
        {
            place++;
        }
        item.transform.SetParent(transform);
        item.transform.localPosition = offset * place;
        item.transform.localRotation = Quaternion.identity;
    }

    public virtual void RemoveObject(Item item)
    {
        if (item.transform.parent == transform)
        {
            item.transform.SetParent(null);
        }
    }

    public Item[] GetContainedItems()
    {
        return transform.Cast<Transform>().Select(t => t.GetComponent<Item>()).Where(i => i != null).ToArray();
    }
}
