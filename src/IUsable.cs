/*
 * Contract for objects used with an Item, after checking whether that Item is allowed.
 */
using UnityEngine;

public interface IUsable
{
    bool CanUse(Item item);
    void Use(Item item);
}
