/*
 * Adds the jigger's TypeName to a pan or a cake. CanUse decides whether the target qualifies. Use
 * applies the ingredient, sets GameManager.Instance.CurrentStage to 3 for a pan or 6 for a cake,
 * and plays the apply sound.
 */
using UnityEngine;

public class Jigger : HandableItem, IUsable
{
    /// <summary>
    /// A pan qualifies only when it is on the work table, not cooking, not full and already holding
    /// dough. A cake qualifies only when it is unbaked and has no cream.
    /// </summary>
    public bool CanUse(Item item)
    {
        Pan pan = item as Pan;
        ShortCake cake = item as ShortCake;

        if (pan != null && pan.IsOnWorkTable && pan.IsCooking() == null && !pan.IsFull())
        {
            foreach (Item i in pan.GetContainedItems())
            {
                if (i.TypeName == "Dough")
                {
                    return true;
                }
            }
        }
        else if (cake != null && !cake.HaveCream() && !cake.isBaked)
        {
            return true;
        }
        return false;
    }

    public void Use(Item item)
    {
        Pan pan = item as Pan;
        ShortCake cake = item as ShortCake;

        if (pan != null)
        {
            pan.AddJigger(TypeName);
            GameManager.Instance.CurrentStage = 3;
        }
        else if (cake != null)
        {
            cake.AddCream(TypeName);
            GameManager.Instance.CurrentStage = 6;
        }

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ApplySound();
        }
    }

}
