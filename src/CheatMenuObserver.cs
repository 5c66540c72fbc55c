/*
 * Cheat panel over the tray: each frame it shows or hides three buttons from the tray contents and
 * the current order, and its handlers clear the tray, add the next cake layer, or mark every
 * stacked cake baked. The tray is looked up lazily in Update, which must run before any handler
 * uses it.
 */
using System.Linq;
using UnityEngine;

public class CheatMenuObserver : MonoBehaviour
{
    public GameObject btnClear;
    public GameObject btnAddCake;
    public GameObject btnBakeAll;


    Tray tray;

    void Start()
    {
        // Running Update once here sets the button visibility before the first frame is drawn.
        Update();
    }
    void Update()
    {
        if (tray == null)
            tray = FindObjectOfType<HandableTray>();
        var storedItems = tray.GetContainedItems();
        var order = GameManager.Instance.CurOrder;

        btnClear.SetActive(storedItems.Length > 0);
        // The add button shows only while the tray holds fewer layers than the order lists, so
        // AddCakeLayer's index stays inside cakeIngredients.
        btnAddCake.SetActive(order != null && storedItems.Length < order.cakeIngredients.Length);
        btnBakeAll.SetActive(storedItems.Length > 0);
    }

    public void ClearTray()
    {
        tray.GetContainedItems().ToList().ForEach(item => Destroy(item.gameObject));

        if( AudioManager.Instance != null )
            AudioManager.Instance.ApplySound();
    }

    public void AddCakeLayer()
    {
        var order = GameManager.Instance.CurOrder;
        int numItems = tray.GetContainedItems().Length;
        // The topping goes only on the layer that completes the order: with 3 ingredient entries
        // and 2 cakes already on the tray, numItems is 2 and 2 + 1 == 3.
        bool addToping = numItems + 1 == order.cakeIngredients.Length;
        // The next layer's entry is the one at the current item count; its element 1 picks the
        // cake prefab and element 2 picks the cream.
        var ingredients = order.cakeIngredients[numItems];
        string type;
        switch (ingredients[1])
        {
            case 0: type = "NutsCake"; break;
            case 1: type = "BerryCake"; break;
            default: type = "RaisinsCake"; break;
        }
        // The prefab is loaded from Resources under "Cooked/" plus the cake type name.
        var cakeObj = GameObject.Instantiate(Resources.Load<GameObject>("Cooked/" + type));
        ShortCake cake = cakeObj.GetComponent<ShortCake>();
        cake.TypeName = type;
        switch (ingredients[2])
        {
            case 0: type = "Honey"; break;
            case 1: type = "Milk"; break;
            default: type = "Sirup"; break;
        }
        cake.AddCream(type);
        if (addToping)
        {
            switch (order.top)
            {
                case 0: type = "Chocolate"; break;
                case 1: type = "Nuts"; break;
                default: type = "Apple"; break;
            }
            cake.PlaceToppingCheat(type);
        }
        tray.PlaceObject(cake);
        // The container is set after PlaceObject so the cake records the tray as its holder.
        cake.CurrentContainer = tray;

        if( AudioManager.Instance != null )
            AudioManager.Instance.ApplySound();
    }
    public void BakeAllTray()
    {
        var cakes = tray.GetContainedItems().Cast<ShortCake>().ToList();
        cakes.ForEach(cake =>
        {
            cake.isBaked = true;
            cake.isTopMost = false;
        });
        // Only the last cake in the tray's item order stays marked as top-most.
        cakes.Last().isTopMost = true;

        if( AudioManager.Instance != null )
            AudioManager.Instance.ApplySound();
    }
}   
