/*
 * Holds one shop item's name, price and value, formatted with rich-text colour tags for logging.
 */
using UnityEngine;

[System.Serializable]
public class ShopItemBalance {

    public string name;
    public int price;
    public float value;

    public override string ToString()
    {
        return string.Format("<color=green>ShopItem</color> Name:<color=yellow>{0}</color> Price:<color=yellow>{1}</color> Value:<color=yellow>{2}</color>",name,price,value);
    }
}
