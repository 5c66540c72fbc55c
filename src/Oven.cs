/*
 * Runs an oven that bakes ShortCakes on a timer, with its door toggled through the ICuttable Cut
 * action. Cut calls UseDoor, which starts DoorCouroutine to flip isOpened and set the door
 * rotation. Closing the door with any unbaked ShortCake in the first contained container calls
 * BeginCook. CookingCoroutine then counts down bakeTime seconds while fading the icons, and calls
 * EndCook to mark the cakes baked and set the stage to 7. CanCut blocks the door while either
 * coroutine is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

public class Oven : Tray, ICuttable
{
    [SerializeField] private Transform doorTransform;

    [Space]
    [SerializeField] private GameObject powerLedGameObject;
    [SerializeField] private Image iconBaking;
    [SerializeField] private Image iconReady;
    [SerializeField] private GameObject bakePanel;

    [SerializeField] private float doorSpeed = 30;
    [SerializeField] private float bakeTime = 15;
    readonly private Color transparent = new Color(1,1,1,0);

    private bool isOpened = false;
    /// <summary>
    /// Acts as a busy flag: it is non-null from UseDoor until the coroutine's last step, and both
    /// UseDoor and CanCut check it.
    /// </summary>
    private IEnumerator doorCouroutine;
    private IEnumerator cookingCoroutine;

    private void UseDoor()
    {
        if (doorCouroutine == null)
        {
            // The canvas is hidden while the door moves; BeginCook shows it again when a bake
            // starts.
            canvas.SetActive(false);
            doorCouroutine = DoorCouroutine();
            StartCoroutine(doorCouroutine);
        } 
    }

    private IEnumerator DoorCouroutine()
    {
        float speed = doorSpeed * (isOpened ? -1 : 1);

        // The flip happens before the branch, so the branch tests the new state: a closed door
        // sets isOpened to true and takes the open rotation.
        isOpened = !isOpened;

        if (isOpened)
        {
            doorTransform.localEulerAngles = new Vector3(0,-90,90);
        } else
        {
            doorTransform.localEulerAngles = new Vector3(-90, -90, 90);
            // A bake starts only when the first contained item is a container holding items and at
            // least one of them is an unbaked ShortCake.
            if (IsFull() &&
                GetContainedItems() != null &&
                GetContainedItems().Length > 0 &&
                (GetContainedItems()[0] as IContainer).GetContainedItems().Length > 0)
            {
                if((GetContainedItems()[0] as IContainer).GetContainedItems().Any(c => !(c as ShortCake).isBaked))
                {
                    BeginCook();
                }
                    
            }
        }

        // Yielding once keeps doorCouroutine set for one frame, so CanCut stays false until the
        // next frame.
        yield return null;

        doorCouroutine = null;
    }

    public override bool IsFull()
    {
        // A closed oven counts as full, so while it is shut IsFull is true whatever the base tray
        // holds.
        return base.IsFull() || !isOpened;
    }

    public bool CanCut()
    {
        return doorCouroutine == null && cookingCoroutine == null;
    }

    public void Cut()
    {
        UseDoor();
    }

    private void BeginCook()
    {
        // Stays blocked for the whole bake; EndCook clears it.
        containedItemsBlocked = true;

        cookingCoroutine = CookingCoroutine();
        
        powerLedGameObject.SetActive(true);
        canvas.SetActive(true);
        StartCoroutine(cookingCoroutine);
    }

    private void EndCook()
    {

        containedItemsBlocked = false;
        powerLedGameObject.SetActive(false);

        iconBaking.color = transparent;
        iconReady.color = Color.white;

        Item[] items = (GetContainedItems()[0] as IContainer).GetContainedItems();

        int i = 0;

        // Every cake is marked baked with isTopMost cleared, then only the last one in the array
        // gets isTopMost.
        for (; i < items.Length; i++)
        {
            (items[i] as ShortCake).isBaked = true;
            (items[i] as ShortCake).isTopMost = false;
        }

        (items[i-1] as ShortCake).isTopMost = true;

        GameManager.Instance.CurrentStage = 7;

        StopCoroutine(cookingCoroutine);
        cookingCoroutine = null;
    }

    private IEnumerator CookingCoroutine()
    {
        Text text = canvas.GetComponentInChildren<Text>();

        iconBaking.color = Color.white;
        iconReady.color = transparent;

        text.gameObject.SetActive(true);

        GetComponent<AudioSource>().Play();

        // With bakeTime 15 the text shows 15 down to 1, one per second. The lerp factor falls from
        // 1 to 1/15, so the baking icon fades out while the ready icon fades in.
        for (float timer = bakeTime; timer > 0; timer--)
        {
            text.text = timer.ToString("0");

            iconBaking.color = Color.Lerp(transparent, Color.white, (timer / bakeTime));
            iconReady.color = Color.Lerp(Color.white, transparent, (timer / bakeTime));

            yield return new WaitForSeconds(1);
        }

        iconBaking.color = transparent;
        iconReady.color = Color.white;
        text.text = string.Empty;

        if (AudioManager.Instance != null) AudioManager.Instance.ApplySound();

        EndCook();
    }

}
