/*
 * Deactivates every object in testObjects when the scene starts.
 */
using UnityEngine;

public class TestActivator : MonoBehaviour {

    [SerializeField]
    private GameObject[] testObjects;
    
	void Start () {
        foreach (GameObject go in testObjects)
        {
            go.SetActive(false);
        }
	}

}
