/*
 * Drives a customer bot. It gets a random skin, walks on the NavMesh to WP[0], then goes idle and
 * asks GameManager for orders. When told to leave, it walks to WP[1] and destroys itself there,
 * while a new client named "Client" is spawned from the player prefab at WP[1].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
    [SerializeField] Texture[] skinsTextures;
    [SerializeField] GameObject BaseMashMaterial;
    public Transform[] WP;

    NavMeshAgent NMA;

    [SerializeField] GameObject player;

    /// <summary>
    /// Holds only the arrival routine started in Start, which OnDisable stops.
    /// </summary>
    IEnumerator coroutine;

    void Start()
    {
        NMA = GetComponent<NavMeshAgent>();
        SetRandomSkin();
        coroutine = CheckFinalDestination(0);
        StartCoroutine(coroutine);
    }

    private void OnDisable()
    {
        StopCoroutine(coroutine);
    }

    void SetRandomSkin()
    {
        BaseMashMaterial.GetComponent<Renderer>().material.mainTexture = skinsTextures[UnityEngine.Random.Range(0, skinsTextures.Length)];
    }

    public void FuckOffClient()
    {
        StartCoroutine(CheckFinalDestination(1));
        GameObject newBot = Instantiate(player, WP[1].position, Quaternion.identity);
        newBot.name = "Client";
    }

    /// <summary>
    /// Polls every half second. Arrival needs no pending path, a remaining distance within the
    /// stopping distance, and either no path or zero velocity. Index 0 then leads to ordering and
    /// any other index to destruction.
    /// </summary>
    IEnumerator CheckFinalDestination(int i)
    {
        NMA.SetDestination(WP[i].position);
        GetComponent<Animator>().Play("Walk");
        while (true)
        {
            if (!NMA.pathPending)
            {
                if (NMA.remainingDistance <= NMA.stoppingDistance)
                {
                    if (!NMA.hasPath || NMA.velocity.sqrMagnitude == 0f)
                    {
                        if (i == 0)
                        {
                            GetComponent<Animator>().Play("Idle");
                            GameManager.Instance.CreateOrders(this);
                        }
                        else
                        {
                            Destroy(gameObject);
                        }
                        break;
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
