/*
 * Lets an Item be picked into a hand and dropped into a container, keeping CurrentContainer
 * matched to where it sits.
 */
using UnityEngine;

public class HandableItem : Item, ISelectable, IHandable
{
    public void Select(bool isSelected, int isRight)
    {
        Glow(isSelected, isRight != 0);
    }

    public virtual bool CanPick()
    {
        // Free items can always be picked; contained ones only if their container allows it.
        return (CurrentContainer == null) || (CurrentContainer != null && CurrentContainer.IsAllowedToPick());
    }

    public virtual void Pick(Transform handTransform)
    {
        // Kinematic while held so physics does not pull it from the hand; Drop turns physics back
        // on.
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().isKinematic = true;
        transform.SetParent(handTransform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        if (CurrentContainer != null) CurrentContainer.RemoveObject(this);
        CurrentContainer = null;
    }

    public virtual void Drop(IContainer container)
    {
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().isKinematic = false;
        container.PlaceObject(this);
        CurrentContainer = container;
    }
}
