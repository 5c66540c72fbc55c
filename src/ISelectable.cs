/*
 * Contract for objects that toggle a selected state; the selection type defaults to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public interface ISelectable
{
    void Select(bool isSelected, int selectType = 1);
}
