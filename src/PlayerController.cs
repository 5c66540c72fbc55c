using System;
using UnityEngine;

/// <summary>
/// The player's hand: a tap selects what it hits, and the hand and knife buttons act on it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Raised after each selection: whether the hand button, and whether the knife button, can act.
    /// </summary>
    public static event Action<bool> eventHandableAction;
    public static event Action<bool> eventCookAction;

    [SerializeField] private Transform handTransform;

    private IHandable handItem;
    private GameObject target;
    private ISelectable selected;

    private IHandable pickTarget;
    private Item useTarget;
    private IContainer dropTarget;
    private ICuttable cutTarget;
    private ICooker cookTarget;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            bool isHit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
            SelectTarget(isHit ? hit.collider.gameObject : null);
        }
    }

    /// <summary>
    /// Picks into the hand, uses the held item on the target, or drops it there.
    /// </summary>
    public void HandAction()
    {
        SelectTarget(target);
        if (pickTarget != null)
        {
            pickTarget.Pick(handTransform);
            handItem = pickTarget;
        }
        else if (useTarget != null)
        {
            (handItem as IUsable).Use(useTarget);
        }
        else if (dropTarget != null)
        {
            handItem.Drop(dropTarget);
            handItem = null;
        }
        SelectTarget(target);
    }

    /// <summary>
    /// Cuts the target, or begins its cook.
    /// </summary>
    public void CookAction()
    {
        SelectTarget(target);
        if (cutTarget != null)
        {
            cutTarget.Cut();
        }
        else if (cookTarget != null)
        {
            cookTarget.BeginCook(cookTarget.CanCook());
        }
        SelectTarget(target);
    }

    /// <summary>
    /// Walks from the object up its parents to find what each button can do with it; nothing is
    /// selected when the object is gone or in the hand.
    /// </summary>
    private void SelectTarget(GameObject go)
    {
        pickTarget = null;
        useTarget = null;
        dropTarget = null;
        cutTarget = null;
        cookTarget = null;
        if ((handItem as Component) == null) handItem = null;
        if ((selected as Component) != null) selected.Select(false);
        selected = null;
        target = go != null && !IsInHand(go.transform) ? go : null;

        for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
        {
            IHandable handable = t.GetComponent<IHandable>();
            if (handItem == null && pickTarget == null && handable != null && handable.CanPick())
            {
                pickTarget = handable;
            }
            IUsable usable = handItem as IUsable;
            Item item = t.GetComponent<Item>();
            if (usable != null && useTarget == null && item != null && usable.CanUse(item))
            {
                useTarget = item;
            }
            IContainer container = t.GetComponent<IContainer>();
            if (handItem != null && dropTarget == null && container != null && container.IsAllowedToDrop(handItem as Item))
            {
                dropTarget = container;
            }
            ICuttable cuttable = t.GetComponent<ICuttable>();
            ICooker cooker = t.GetComponent<ICooker>();
            if (cutTarget == null && cookTarget == null)
            {
                if (cuttable != null && cuttable.CanCut()) cutTarget = cuttable;
                else if (cooker != null && cooker.CanCook() != null) cookTarget = cooker;
            }
        }

        bool canHand = pickTarget != null || useTarget != null || dropTarget != null;
        bool canCook = cutTarget != null || cookTarget != null;
        if (target != null)
        {
            selected = target.transform.GetComponentInParent<ISelectable>();
            if (selected != null) selected.Select(true, canHand || canCook ? 1 : 0);
        }
        if (eventHandableAction != null) eventHandableAction(canHand);
        if (eventCookAction != null) eventCookAction(canCook);
    }

    private bool IsInHand(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t == handTransform) return true;
        }
        return false;
    }
}
