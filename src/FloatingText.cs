using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The money a serve earned, shown over the counter for a while: red when it earned nothing.
/// </summary>
public class FloatingText : MonoBehaviour
{
    [SerializeField] private float lifeTime = 2f;

    [HideInInspector] public string text;
    [HideInInspector] public bool isRed;

    private void Start()
    {
        Text label = GetComponentInChildren<Text>();
        label.text = text;
        label.color = isRed ? Color.red : Color.white;
        Destroy(gameObject, lifeTime);
    }
}
