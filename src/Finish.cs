/*
 * Grades the current order when this station is cut. It compares the cakes on the client tray with
 * GameManager.Instance.CurOrder and counts mistakes. The mistakes and client happiness become a
 * money reward, happiness is updated, and the reward appears as floating text. Finally the client
 * is sent away and the order is cleared. CanCut gates all of this on an order existing, and Cut
 * relies on that because it reads CurOrder without a check.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Finish : MonoBehaviour, ICuttable, ISelectable
{
    [Header("Подсветка")]
    [SerializeField] protected GameObject[] glowRightObjects;
    [SerializeField] protected GameObject[] glowWrongObjects;
    [SerializeField] private Tray clientTray;

    /// <summary>
    /// Unlike Item.Glow, the right and wrong glows are both set to the same value here.
    /// </summary>
    public void Select(bool isSelected, int selectType = 1)
    {
        foreach (GameObject go in glowRightObjects)
        {
            go.SetActive(isSelected && selectType != 0);
        }
        foreach (GameObject go in glowWrongObjects)
        {
            go.SetActive(isSelected && selectType != 0);
        }
    }

    public bool CanCut()
    {
        return GameManager.Instance.CurOrder != null;
    }

    public void Cut()
    {
        // Only the first item on the client tray is considered, and only if it is a HandableTray.
        HandableTray tray = clientTray.GetContainedItems() != null && clientTray.GetContainedItems().Length > 0 ? clientTray.GetContainedItems()[0] as HandableTray : null;
        string debugStr = "Result:\n";
        int missCount = 0;
        bool noOrder = false;

        // Holds one list per ordered layer: index 1 selects the cake base and index 2 the cream.
        List<int>[] lvl = GameManager.Instance.CurOrder.cakeIngredients;

        // Calculate
        if (tray != null)
        {
            ShortCake[] cakes = tray.GetContainedItems().Select(x => x as ShortCake).ToArray();
            if (cakes == null || cakes.Length == 0)
            {
                noOrder = true;
            }
            // Each layer of difference in count costs two mistakes; for example, 3 cakes for a
            // 2-layer order gives 2.
            missCount = (Mathf.Abs(cakes.Length - lvl.Length) * 2);
            debugStr += "Cakes: Need [ " + lvl.Length + " ] - Done: [ " + cakes.Length + " ]\n";
            // Only the ordered layers are graded: extra ones have already cost two mistakes each.
            for (int i = 0; i < cakes.Length && i < lvl.Length; i++)
            {
                ShortCake cake = cakes[i];
                // Each graded layer adds one mistake for being unbaked, one for a wrong base and
                // one for a wrong cream. The topmost layer adds one more for a wrong topping.
                missCount += (cake.isBaked ? 0 : 1);

                string ingra;
                switch(lvl[i][1])
                {
                    case 0:
                        ingra = "NutsCake";
                        break;
                    case 1:
                        ingra = "BerryCake";
                        break;
                    default:
                        ingra = "RaisinsCake";
                        break;
                }

                missCount += (cake.TypeName == ingra ? 0 : 1);

                switch (lvl[i][2])
                {
                    case 0:
                        ingra = "Honey";
                        break;
                    case 1:
                        ingra = "Milk";
                        break;
                    default:
                        ingra = "Sirup";
                        break;
                }

                missCount += (cake.GetCreamType() == ingra ? 0 : 1);

                switch (GameManager.Instance.CurOrder.top)
                {
                    case 0:
                        ingra = "Chocolate";
                        break;
                    case 1:
                        ingra = "Nuts";
                        break;
                    default:
                        ingra = "Apple";
                        break;
                }
                if (cake.isTopMost)
                {
                    missCount += (cake.GetToppingType() == ingra ? 0 : 1);
                }
            }
        }
        else
        {
            // A missing tray counts as ten mistakes.
            missCount = 10;
            debugStr += "NO CAKE!!!\n";
        }

        debugStr += "Mistakes: " + missCount;

        Debug.Log(debugStr);

        if (tray != null)
        {
            // DESTROY CUT CAKES
            Item[] cakes = tray.GetContainedItems();
            foreach (Item it in cakes)
            {
                Destroy(it.gameObject);
            }
        }

        // EVALUATION 
        int clientHappyResult = 10;
        // Maps happiness to a bonus: below -9 gives -10, -9 to -5 gives -5, -4 to 4 gives 0, 5 to
        // 9 gives 5, and 10 or more gives 10.
        if (GameManager.Instance.HappyClient < -9)
        {
            clientHappyResult = -10;
        }
        else if (GameManager.Instance.HappyClient < -4)
        {
            clientHappyResult = -5;
        }
        else if (GameManager.Instance.HappyClient < 5)
        {
            clientHappyResult = 0;
        }
        else if (GameManager.Instance.HappyClient < 10)
        {
            clientHappyResult = 5;
        }
        else
        {
            clientHappyResult = 10;
        }

        // Example: a 2-layer order with one mistake and happiness 6 pays 100 - 25 + 5 = 80.
        // Negative totals are clamped to 0.
        int result = 50 * GameManager.Instance.CurOrder.cakeIngredients.Length;
        result += (missCount * -25) + (clientHappyResult);

        if (result < 0)
        {
            result = 0;
        }
        // HAPPY STATES
        int happyStateChange = 0;

        if (tray != null && !noOrder)
        {
            // NO MISSCLICK && ORDER IN TIME
            happyStateChange = ((missCount <= 0) ? 1 : -1) + ((GameManager.Instance.OrderTime > 0) ? 1 : -1);
        }
        else
        {
            // No tray, or a tray with no cakes, costs two happiness points.
            happyStateChange = -2;
        }

        GameManager.Instance.HappyClient += happyStateChange;
        if (happyStateChange < 0)
        {
            GameManager.Instance.AngrySound();
        }
        else
        {
            GameManager.Instance.HappySound();
        }
        GameManager.Instance.Money += result;

        // FLOATING TEXT SPAWNER
        FloatingText text = Instantiate(GameManager.Instance.floatingCanvasPrefab, Vector3.zero, Quaternion.identity, GameManager.Instance.floatingSP).GetComponent<FloatingText>();
        text.transform.localPosition = Vector3.zero;
        text.transform.localRotation = Quaternion.identity;
        text.text = result.ToString();
        // Since the reward is clamped, only a zero reward shows red text.
        text.isRed = result <= 0;

        // CLIENT SPAWNER
        GameManager.Instance.CurOrder.client.FuckOffClient();
        GameManager.Instance.DestroyOrder();
        GameManager.Instance.CurOrder = null;
        GameManager.Instance.CurrentStage = 0;
    }
}
