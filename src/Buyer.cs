/*
 * Buys ingredients with GameManager money from a shop button whose child Text shows the price. One
 * branch spawns a copy of each prefab at spawnPoint with small random offsets and rotations.
 * Another branch refills the linked IngraCtrl instead, and any other case plays the denied sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buyer : MonoBehaviour
{
    public int price;
    public GameObject[] prefs;
    [Space(10)]
    public Transform spawnPoint;
    [Space(10)]
    public IngraCtrl ingra;
    // Use this for initialization
    void Start()
    {
        GetComponentInChildren<Text>().text = price.ToString();
    }

    public void BuyIngras()
    {
        Debug.Log("Buying");
        // Spawning needs an existing, empty spawnPoint, so a new batch waits until the previous
        // one has been taken away.
        if (spawnPoint && spawnPoint.childCount == 0 && GameManager.Instance.Money >= price)
        {
            GameManager.Instance.Money -= price;
            for (int i = 0; i < prefs.Length; i++)
            {
                GameObject spawnObject = Instantiate(prefs[i], spawnPoint.position + new Vector3 (Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.1f, 0.1f)), Quaternion.Euler(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180)));
                spawnObject.transform.SetParent(spawnPoint);
            }

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "ingredient");
            if (AudioManager.Instance)
            {
                AudioManager.Instance.ApplySound();
            }
        }
        else if (ingra != null && GameManager.Instance.Money >= price && ingra.fillAmount < 1)
        {
            Debug.Log("OK");
            GameManager.Instance.Money -= price;
            ingra.ChangeFillAmount(2);

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "ingredient");
            if (AudioManager.Instance)
            {
                AudioManager.Instance.ApplySound();
            }
        }
        else
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.DeniedSound();
            }
        }
    }
}
