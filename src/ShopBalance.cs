/*
 * Indexes shop item balance entries by name for lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBalance {

    public Dictionary<string, ShopItemBalance> items;

    public ShopBalance(ShopItemBalance[] itemsList)
    {
        items = new Dictionary<string, ShopItemBalance>();
        for (int i = 0; i < itemsList.Length; i++)
        {
            AddItem(itemsList[i]);
        }
    }

    public void AddItem (ShopItemBalance item)
    {
        // Duplicate names are skipped, so the first entry with a given name wins.
        if (!items.ContainsKey(item.name))
        {
            items.Add(item.name, item);
        }
    }

    public ShopItemBalance GetItem (string name)
    {
        // Unknown names return null rather than throwing.
        if (items.ContainsKey(name))
        {
            return items[name];
        } else
        {
            return null;
        }
    }
}
