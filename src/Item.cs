/*
 * Base for interactive objects. It provides glow highlighting, alternative state visuals, a type
 * name used for matching, and a link to the container holding the object.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [Header("Подсветка")]
    [SerializeField] protected GameObject[] glowRightObjects;
    [SerializeField] protected GameObject[] glowWrongObjects;

    [Header("Разные состояния")]
    [SerializeField] protected GameObject[] statesGameObjects;

    [Header("GUI")]
    [SerializeField] protected GameObject canvas;

    [SerializeField] protected bool isUndestroyable = false;
    public bool IsUndestroyable { get { return isUndestroyable; } }

    [SerializeField] private string typeName;
    public string TypeName { get { return typeName; } set { typeName = value; } }

    private IContainer currentContainer;
    public IContainer CurrentContainer { get { return currentContainer; } set { currentContainer = value; } }

    private int currentState = 0;
    /// <summary>
    /// Setting the state activates only the matching object. For example, value 1 with three
    /// objects shows the second and hides the other two, while an out-of-range value hides them
    /// all.
    /// </summary>
    public int CurrentState {
        get {
            return currentState;
        }

        set {
            currentState = value;
            for (int i = 0; i < statesGameObjects.Length; i++)
            {
                statesGameObjects[i].SetActive(i == currentState);
            }
        }
    }

    /// <summary>
    /// The right glow shows when selected and right, the wrong glow when selected and not right;
    /// deselecting hides both.
    /// </summary>
    protected virtual void Glow(bool isGlow, bool isRight = true)
    {
        foreach (GameObject go in glowRightObjects)
        {
            go.SetActive(isGlow && isRight);
        }
        foreach (GameObject go in glowWrongObjects)
        {
            go.SetActive(isGlow && !isRight);
        }
    }
}
