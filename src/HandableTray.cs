/*
 * Uses the same pick and drop rules as HandableItem for a tray that carries its contents. Each
 * contained Rigidbody is kinematic while the tray is held and is released on drop, so the stack
 * moves with the tray.
 */
using UnityEngine;

public class HandableTray : Tray, IHandable
{
    public virtual bool CanPick()
    {
        return (CurrentContainer == null) || (CurrentContainer != null && CurrentContainer.IsAllowedToPick());
    }

    public virtual void Pick(Transform handTransform)
    {
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().isKinematic = true;
        transform.SetParent(handTransform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        foreach (Item item in GetContainedItems())
        {
            if (item.GetComponent<Rigidbody>() != null)
                item.GetComponent<Rigidbody>().isKinematic = true;
        }

        // The tray leaves its old container after being parented to the hand. CurrentContainer is
        // then cleared so CanPick treats the tray as free.
        if (CurrentContainer != null) CurrentContainer.RemoveObject(this);
        CurrentContainer = null;
    }

    public virtual void Drop(IContainer container)
    {
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().isKinematic = false;

        foreach (Item item in GetContainedItems())
        {
            if (item.GetComponent<Rigidbody>() != null)
                item.GetComponent<Rigidbody>().isKinematic = false;
        }

        container.PlaceObject(this);

        CurrentContainer = container;
    }
}
