/*
 * Runs one game scene. It keeps the player's money and a client-mood score, both shown on screen,
 * and offers three generated orders for the player to pick from. It then counts down the picked
 * order's time and steps a help panel through tutorial stages. CreateOrders fills three order
 * panels, and ApplyOrder keeps the chosen order in CurOrder, starts OrderTimer and sets
 * CurrentStage to 1, which reopens help. DestroyOrder closes the order view and stops that timer.
 * Other scripts reach this object through the lazily found Instance property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Each member has an explicit number, so an existing member's value must not change when items
    /// are inserted, because serialized arrays such as StartBurgerIngras store these integers.
    /// </summary>
    public enum ObjectType
    {
        sauce1 = 0, sauce2 = 1, sauce3 = 2, potato = 3, sausage= 4, loaf = 5, salad = 6 ,long_Loaf = 7,tomato = 8,
        glass = 9, cheese = 10, onion_circle = 11, cutlet = 12, drink1 = 13, drink2 = 14, drink3 = 15, drink4 = 16, drink5 = 17, drink6 = 18, drink7 = 19,
        drink8 = 20, ready_loaf = 21, ready_sausage = 22, ready_cutlet = 23, ready_potato = 24,

        dough = 25, dough_quad = 26, pozzy = 27, milk = 28, jam = 29,
        chocolate_top = 30, glaze_top = 31, jam_top = 32, cunjut = 33, candy = 34, nuts = 35,

        donutS_raw = 36, donutM_raw = 37, donutL_raw = 38,
        formS = 39, formM = 40, formL = 41,
        injector_empty = 42, injector_milk = 43, injector_jam = 44, injector_pozzy = 45
    }

    /// <summary>
    /// Cached by Instance on first access.
    /// </summary>
    private static GameManager instance;
    private int money;
    private int happyClients;
    public List<ObjectType> BurgerOrder = new List<ObjectType>();
    public List<ObjectType> HotDogOrder = new List<ObjectType>();
    public List<ObjectType> BurgerFinalOrder = new List<ObjectType>();
    public List<ObjectType> HotDogFinalOrder = new List<ObjectType>();

    /// <summary>
    /// These initializers only supply defaults, because values saved in the Inspector replace them.
    /// </summary>
    [SerializeField]
    private ObjectType[] StartBurgerIngras = new ObjectType[] { ObjectType.cheese, ObjectType.cutlet, ObjectType.onion_circle, ObjectType.salad, ObjectType.tomato };
    [SerializeField]
    private ObjectType[] StartHotDogIngras = new ObjectType[] { ObjectType.onion_circle, ObjectType.sausage, ObjectType.sauce1, ObjectType.sauce2, ObjectType.sauce3 };
    [SerializeField]
    private ObjectType[] StartDrinkIngras = new ObjectType[] { ObjectType.drink1, ObjectType.drink2, ObjectType.drink3, ObjectType.drink4, ObjectType.drink5, ObjectType.ready_potato };
    [SerializeField]
    private GameObject[] StartBurgerImages;
    [SerializeField]
    private GameObject[] StartHotdogImages;
    [SerializeField]
    private GameObject[] StartdrinkImages;
    [Space(15)]
    public Transform[] carWp;

    [Space(10)]
    [Header("GUI")]
    public RectTransform OrderWindowBurger;
    public RectTransform containerBurger;
    public RectTransform OrderWindowHotDog;
    public RectTransform containerHotDog;
    public GameObject LosePnl;
    public Text burgerTimerTxt;
    public Text moneyTxt;
    public GameObject handGui;
    public GameObject knifeGui;
    public GameObject trashGui;
    public bool canPushOrderBurgerBtn;
    public bool canPushOrderHotdogBtn;
    public AudioClip zarka;
    public AudioClip moika;
    public AudioClip happy;
    public AudioClip angry;
    /// <summary>
    /// Set by OpenHelp and cleared only when CloseOrder receives OrderWindowHotDog. OpenOrder reads
    /// it to decide whether to close helpPanel.
    /// </summary>
    private bool isHelpOpened;
    [HideInInspector]
    private int currentStage;

    public Transform floatingSP;
    public GameObject floatingCanvasPrefab;
    [Header("GUI заказа")]
    [SerializeField]
    private Sprite[] cakeSprites;
    [SerializeField]
    private Sprite[] fillingSprites1, fillingSprites2;
    [SerializeField]
    private Sprite[] creamSprites;
    [SerializeField]
    private Sprite[] toppingSprites;
    [Space]
    [SerializeField]
    private Sprite plusSprite;
    [Space]
    [SerializeField]
    private GameObject orderItemPrefab;
    [SerializeField]
    private Transform[] orderPanels;
    [SerializeField]
    private Transform helpPanel;
    [SerializeField]
    private GameObject applyOrderButton;
    [SerializeField]
    private GameObject showOrderButton;

    public GameObject noMoneyPanel;

    [Space]
    [SerializeField]
    private Sprite[] tutorialSprites;
    [SerializeField]
    private string[] helpTexts;
    [Space]
    [SerializeField]
    private Image moodImage;
    [SerializeField]
    private Sprite[] moodSprites;

    /// <summary>
    /// Holds the three candidate orders from CreateOrders until ApplyOrder picks one and sets this
    /// to null.
    /// </summary>
    private Order[] orders;


    /// <summary>
    /// Returns null if no GameManager exists in the scene; otherwise the first one found stays
    /// cached.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every assignment also rewrites moneyTxt, so moneyTxt must be assigned before Money is first
    /// set in LoadPP.
    /// </summary>
    public int Money
    {
        get
        {
            return money;
        }
        set
        {
            money = value;
            moneyTxt.text = money + string.Empty;
        }
    }

    /// <summary>
    /// The setter clamps the score to -10..10 and picks one of five mood sprites. Assigning -7
    /// gives index 3, -9 still gives index 3 because it is not below -9, and 12 is stored as 10
    /// with index 0.
    /// </summary>
    public int HappyClient
    {
        get
        {
            return happyClients;
        }
        set
        {
            happyClients = value;
            if (happyClients < -9)
            {
                happyClients = -10;
                moodImage.sprite = moodSprites[4];
            }
            else if (happyClients < -4)
            {
                moodImage.sprite = moodSprites[3];
            }
            else if (happyClients < 5)
            {
                moodImage.sprite = moodSprites[2];
            }
            else if (happyClients < 10)
            {
                moodImage.sprite = moodSprites[1];
            }
            else
            {
                happyClients = 10;
                moodImage.sprite = moodSprites[0];
            }
        }
    }

    /// <summary>
    /// The setter acts only on a new value. It stores the value and opens OrderWindowHotDog through
    /// OpenHelp, which loads the help text and image for that stage.
    /// </summary>
    public int CurrentStage
    {
        get
        {
            return currentStage;
        }
        set
        {
            if (value != currentStage)
            {
                currentStage = value;
                OpenHelp(OrderWindowHotDog);
            }
        }
    }

    public Order CurOrder { get; set; }

    /// <summary>
    /// Kept so DestroyOrder can stop the same countdown that ApplyOrder started.
    /// </summary>
    private IEnumerator orderTimerCoroutine;
    /// <summary>
    /// Seconds left on the current order, clamped at 0 by OrderTime.
    /// </summary>
    public float OrderTime { get; private set; }

    /// <summary>
    /// Handlers are removed in OnDisable so the static PlayerController events do not keep calling
    /// into a disabled or destroyed object.
    /// </summary>
    private void OnEnable()
    {
        PlayerController.eventHandableAction += ShowGuiHand;
        PlayerController.eventCookAction += ShowGuiCook;
    }

    private void OnDisable()
    {
        PlayerController.eventHandableAction -= ShowGuiHand;
        PlayerController.eventCookAction -= ShowGuiCook;
    }

    private void Start()
    {
        LoadPP();
    }

    private void OnDestroy()
    {
        LANRIDORCheatGUI.OnAddMoney -= CheatAddMoney;
    }

    private void CheatAddMoney(int amount)
    {
        Money += amount;
    }

    /// <summary>
    /// Time.timeScale survives scene loads, so this unpauses in case the previous scene was left
    /// paused. The method then starts with 20 money, subscribes the cheat handler that OnDestroy
    /// removes, and sets mood 0, which shows sprite index 2.
    /// </summary>
    private void LoadPP()
    {
        Pauser(false);
        Money = 20;

        LANRIDORCheatGUI.OnAddMoney += CheatAddMoney;

        HappyClient = 0;
    }

    /// <summary>
    /// Each order is generated from its own index and linked to the same client. Child 1 of each
    /// panel is the item container. A missing panel is logged and pauses the editor through
    /// Debug.Break.
    /// </summary>
    public void CreateOrders(BotController botController)
    {
        orders = new Order[3];
        for (int i = 0; i < 3; i++)
        {
            orders[i] = new Order();
            orders[i].GenerateByIndex(i);
            orders[i].client = botController;
            if (orderPanels[i] == null)
            {
                Debug.Log("i = " + i + " orderpanle = null");
                Debug.Log(this);
                Debug.Log(gameObject);
                Debug.Break();
            }
            FillOrderPanel(orderPanels[i].GetChild(1), orders[i]);
            OpenOrder(orderPanels[i]);
        }
        applyOrderButton.SetActive(true);

        CloseOrder(helpPanel);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same while this loop
    /// removes the old items by index.
    /// </summary>
    private void FillOrderPanel(Transform container, Order order)
    {
        GameObject item = null;

        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }

        // Each ingredient is an index triple: [0] picks fillingSprites1, [1] picks both
        // cakeSprites and fillingSprites2, and [2] picks creamSprites. images[0] is the prefab
        // root's Image, because GetComponentsInChildren lists the object itself first.
        for (int i = 0; i < order.cakeIngredients.Length; i++)
        {
            item = Instantiate(orderItemPrefab, container, false);
            var images = item.GetComponentsInChildren<Image>();
            images[0].sprite = cakeSprites[order.cakeIngredients[i][1]];
            images[1].sprite = fillingSprites1[order.cakeIngredients[i][0]];
            images[2].sprite = fillingSprites2[order.cakeIngredients[i][1]];
            images[3].sprite = creamSprites[order.cakeIngredients[i][2]];
        }

        // The last item shows only the topping, so its background and first and third children are
        // hidden.
        item = Instantiate(orderItemPrefab, container, false);
        item.GetComponent<Image>().enabled = false;
        item.transform.GetChild(0).gameObject.SetActive(false);
        item.transform.GetChild(1).GetComponent<Image>().sprite = toppingSprites[order.top];
        item.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Panel 0 is reused to display the chosen order whatever the index was, and the other two
    /// panels are closed.
    /// </summary>
    public void ApplyOrder(int index)
    {
        CurOrder = orders[index];
        orders = null;
        CloseOrder(orderPanels[1]);
        CloseOrder(orderPanels[2]);
        applyOrderButton.SetActive(false);
        FillOrderPanel(orderPanels[0].GetChild(1), CurOrder);
        showOrderButton.SetActive(true);
        orderTimerCoroutine = OrderTimer();
        StopCoroutine(orderTimerCoroutine);
        StartCoroutine(orderTimerCoroutine);

        // This reopens help at stage 1 only if the stage was not already 1.
        CurrentStage = 1;
    }

    /// <summary>
    /// Expects ApplyOrder to have run first, so that there is a timer coroutine to stop.
    /// </summary>
    public void DestroyOrder()
    {
        CloseOrder(OrderWindowBurger);
        showOrderButton.SetActive(false);
        StopCoroutine(orderTimerCoroutine);
    }

    /// <summary>
    /// Opening any panel also closes helpPanel while help is flagged open.
    /// </summary>
    public void OpenOrder(Transform panel)
    {
        panel.GetComponent<Animator>().Play("Open");

        if (isHelpOpened)
        {
            CloseOrder(helpPanel);
        }
    }

    public void CloseOrder(Transform panel)
    {
        panel.GetComponent<Animator>().Play("Close");
        if (panel == OrderWindowHotDog) isHelpOpened = false;
    }

    public void OpenHelp(RectTransform panel)
    {
        panel.GetComponent<Animator>().Play("Open");
        isHelpOpened = true;
        UpdateHelp();
    }

    /// <summary>
    /// The first Text and first Image under containerHotDog are rewritten. helpTexts and
    /// tutorialSprites need an entry for every stage value.
    /// </summary>
    public void UpdateHelp()
    {
        containerHotDog.GetComponentInChildren<Text>().text = helpTexts[currentStage];
        containerHotDog.GetComponentInChildren<Image>().sprite = tutorialSprites[currentStage];
    }

    public void ShowNoMoney()
    {
        Pauser(true);
        noMoneyPanel.SetActive(true);
    }

    /// <summary>
    /// Clears the saved "money" preference, pauses, and shows the lose panel. When happyClients is
    /// 5 or more, the reason text is replaced before the "Lose Game" event is sent.
    /// </summary>
    private void Lose()
    {
        PlayerPrefs.SetInt("money", 0);
        Pauser(true);
        LosePnl.SetActive(true);
        if (happyClients >= 5)
        {
            LosePnl.transform.Find("Background/TextReason").GetComponent<Text>().text = "Too many angry clients";
        }
        LANRIDORFlurry.Instance.pSetEventStr("Lose Game");
    }

    /// <summary>
    /// Starting from 95, the first tick shows "1:34". The display turns red at 30 seconds or less.
    /// OrderTime is clamped at 0, and 0 still satisfies the loop condition, so the loop keeps
    /// showing 0:00 until it is stopped.
    /// </summary>
    private IEnumerator OrderTimer()
    {
        OrderTime = CurOrder.time;
        while (OrderTime >= 0)
        {
            OrderTime -= 1;
            if (OrderTime <= 0) { OrderTime = 0; }
            burgerTimerTxt.color = (OrderTime <= 30) ? Color.red : Color.white;
            burgerTimerTxt.text = ((int)(OrderTime / 60)).ToString("0") + ":" + ((int)(OrderTime % 60)).ToString("00");
            // WaitForSeconds uses scaled time, so Pauser(true) also freezes this countdown.
            yield return new WaitForSeconds(1);
        }
    }
    private void ShowGuiHand(bool show)
    {
        handGui.SetActive(show);
    }
    public void AddMood(int amount)
    {
        HappyClient += amount;
    }
    private void ShowGuiCook(bool show)
    {
        knifeGui.SetActive(show);
    }
    /// <summary>
    /// A timeScale of 0 stops scaled time, Animator playback on the default update mode, and scaled
    /// waits until timeScale returns to 1.
    /// </summary>
    public void Pauser(bool pause)
    {
        if (pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// Scenes are loaded by name, so "Menu" and "Game" must be in the build's scene list.
    /// </summary>
    public void Menu()
    {
        SceneManager.LoadScene("Menu");
    }
    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }
    /// <summary>
    /// The amount is read under the key "reward" plus the type, so rewardType 2 reads "reward2".
    /// The value is truncated to an int before it is added.
    /// </summary>
    public void RewardTypeCoins(int rewardType)
    {
        Money += (int)GBNHZinit.GetDelay("reward" + rewardType);
    }

    /// <summary>
    /// Each sound method does nothing when no AudioManager instance exists.
    /// </summary>
    public void ClickSound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ClickSound();
        }
    }

    public void HappySound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(happy, 1);
        }
    }

    public void AngrySound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(angry, 1);
        }
    }
}
