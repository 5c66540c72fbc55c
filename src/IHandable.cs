/*
 * Contract for objects that can be checked, picked into a hand Transform and dropped into an
 * IContainer.
 */
using UnityEngine;

public interface IHandable
{
    bool CanPick();
    void Pick(Transform handTransform);
    void Drop(IContainer container);
}
