/*
 * Tracks which slots of a hot dog are filled by counting each slot transform's children; a slot
 * with none counts as free. Sausages and onions passed in are moved into the first free slot of
 * their array. Ketchup is instead cloned from the ketchupGO entry whose IngraType matches the
 * requested type. CanAddKetchup decides whether ketchup fits from how many sausage and ketchup
 * slots are filled.
 */
using UnityEngine;

public class HotDog : MonoBehaviour {

    public GameObject[] ketchup;
    public GameObject[] sausage;
    public GameObject[] onion;
    public GameObject[] ketchupGO;

    [Space(20)]
    public GameObject long_loaf;

    public bool CanAddKetchup()
    {
        int countHotDog = 0;
        foreach (GameObject go in sausage) {
            if (go.transform.childCount != 0){
                countHotDog++;
            }
        }

        int countKetchup = 0;
        foreach (GameObject go in ketchup) {
            if (go.transform.childCount != 0) {
                countKetchup++;
            }
        }

        if (countHotDog == 0) {
            return false;
        }
         
        // One sausage allows ketchup only while no ketchup slot is filled. Two sausages allow it
        // at any ketchup count. For example, one sausage with one ketchup returns false, and so
        // does any other sausage count.
        if(countHotDog == 1 && countKetchup == 0){
            return true;
        }
        if (countHotDog == 2) {
            return true;
        }

        return false;
    }

    public void SetLongLoaf(){
        long_loaf.SetActive(true);
    }

    public bool CheckFreePlace(GameObject[] obj)
    {
        foreach (GameObject go in obj)
        {
            // Returns true at the first empty slot; an empty array returns false.
            if (go.transform.childCount == 0)
                return true;
        }
        return false;
    }

    GameObject GetKetchup(GameManager.ObjectType ot){
        foreach (GameObject go in ketchupGO)
        {
            if (go.GetComponent<IngraCtrl>().IngraType == ot)
                return go;
        }
        // Returns null when no entry's IngraType matches.
        return null;
    }

    public void SetKetchupPlace(GameManager.ObjectType ot)
    {
        foreach (GameObject go in ketchup)
        {
            if (go.transform.childCount == 0)
            {
                // Only the first empty slot gets a clone, placed at that slot's world position and
                // rotation. Parenting the clone then marks the slot as filled.
                GameObject newObject = Instantiate(GetKetchup(ot) , go.transform.position , go.transform.rotation);
                newObject.transform.SetParent(go.transform);
                break;
            }
        }
    }

    public void SetSausagePlace(GameObject go)
    {
        foreach (GameObject go1 in sausage){
            if (go1.transform.childCount == 0){
                // Zeroing the local pose after reparenting snaps the object onto the slot. With no
                // free slot, the object is left where it was.
                go.transform.SetParent(go1.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                break;
            }
        }
    }

    public void SetOnionPlace(GameObject go)
    {
        foreach (GameObject go1 in onion)
        {
            if (go1.transform.childCount == 0)
            {
                go.transform.SetParent(go1.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                break;
            }
        }
    }

}
