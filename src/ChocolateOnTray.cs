/*
 * When cut, this chocolate replaces itself with one instance of each state prefab, placed into the
 * container it sat in.
 */
using UnityEngine;

public class ChocolateOnTray : Item, ICuttable, ISelectable
{
    public bool CanCut()
    {
        return true;
    }

    public void Cut()
    {
        // The container is read before unparenting, because the parent lookup would find nothing
        // afterwards.
        IContainer currentConteiner = GetComponentInParent<IContainer>();
        transform.parent = null;
        Destroy(gameObject);

        foreach (GameObject go in statesGameObjects)
        {
            GameObject chocoPiece = Instantiate(go);
            currentConteiner.PlaceObject(chocoPiece.GetComponent<Item>());
        }
    }

    public void Select(bool isSelected, int selectType = 1)
    {
        Glow(isSelected, selectType != 0);
    }
}
