/*
 * Cooks ingredients placed in a pan by matching them against recipes. Placing or removing an item
 * adds or removes its TypeName in the ingredients list. CanCook returns a Recipe built from the
 * first match, but only while the pan sits on a work table and is idle. BeginCook blocks the
 * contents and runs CookingCoroutine, which swaps the contents for a cooked prefab, then may swap
 * them for a burned one unless the result is taken out. AddJigger adds a type name without an item
 * and starts cooking at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Pan : HandableTray, ICooker
{
    [SerializeField] protected Recipe[] recipes;

    public  bool IsOnWorkTable
    {
        get { return isOnWorkTable; }
        private set { isOnWorkTable = value; }
    }

    private Recipe cookingRecipe;
    private IEnumerator cookingCoroutine;

    /// <summary>
    /// Starts true; each Drop recomputes it from the tag of the receiving container.
    /// </summary>
    private bool isOnWorkTable = true;
    /// <summary>
    /// Holds type names with duplicates allowed, and Remove drops one occurrence.
    /// </summary>
    private List<string> ingredients = new List<string> ();

    public Transform GetTransform()
    {
        return transform;
    }

    public override bool CanPick()
    {
        return false;
    }

    public override void Drop(IContainer container)
    {
        base.Drop(container);

        MonoBehaviour mContainer = container as MonoBehaviour;

        // A container that is not a MonoBehaviour, or that lacks the WorkTray tag, counts as off
        // the table, so items can't be dropped in and CanCook returns null.
        IsOnWorkTable = mContainer != null && mContainer.CompareTag("WorkTray");
    }

    public override bool IsAllowedToDrop(Item item)
    {
        return IsOnWorkTable && base.IsAllowedToDrop(item) && cookingRecipe == null && !IsFull();
    }

    public override void PlaceObject(Item item)
    {
        base.PlaceObject(item);

        ingredients.Add(item.TypeName);

        // Placing dough advances the game stage to 2.
        if (item.TypeName == "Dough")
        {
            GameManager.Instance.CurrentStage = 2;
        }
    }

    public override void RemoveObject(Item item)
    {
        base.RemoveObject(item);
        ingredients.Remove(item.TypeName);
    }

    public Recipe CanCook()
    {
        if (!IsOnWorkTable || cookingRecipe != null)
        {
            return null;
        }

        // Recipes are tried in array order, and the first one that matches wins.
        foreach (Recipe recipe in recipes)
        {
            if (recipe.IsMatch(ingredients))
            {
                return new Recipe(recipe);
            }
        }

        return null;
    }

    public Recipe IsCooking()
    {
        return cookingRecipe;
    }

    public void BeginCook(Recipe recipe)
    {
        cookingRecipe = recipe;

        containedItemsBlocked = true;

        canvas.SetActive(true);
        cookingCoroutine = CookingCoroutine();
        StartCoroutine(cookingCoroutine);
    }

    private void EndCook()
    {
        cookingRecipe = null;

        containedItemsBlocked = false;
        canvas.SetActive(false);

        GameManager.Instance.CurrentStage = 4;
        StopCoroutine(cookingCoroutine);
    }

    private IEnumerator CookingCoroutine()
    {
        Text text = canvas.GetComponentInChildren<Text>();
        Image image = canvas.GetComponentInChildren<Image>();

        // Timer runs past zero into negative values for the burn phase. With CookTime 5 and
        // BurnTime 3, the cooked item appears after 5 s; left in the pan, it burns after 3 more s
        // while red 0, -1, -2 is shown, and taken out, the cook ends.
        float timer = cookingRecipe.CookTime;

        while (timer > 0)
        {
            text.text = timer.ToString("0");

            yield return new WaitForSeconds(1);
            timer--;
        }

        // Detaching before Destroy takes the items out of the hierarchy at once, since Unity
        // defers destruction to the end of the frame.
        ingredients.Clear();
        foreach (Item item in GetContainedItems())
        {
            item.transform.SetParent(null);
            Destroy(item.gameObject);
        }

        GameObject go = Instantiate(Resources.Load<GameObject>("Cooked/" + cookingRecipe.ResultPrefabName));
        Item newItem = go.GetComponent<Item>();
        newItem.TypeName = cookingRecipe.ResultType;
        // PlaceObject also records the result type in ingredients. Setting CurrentContainer lets
        // the burn loop detect when the result is taken out.
        PlaceObject(newItem);
        newItem.CurrentContainer = this;

        if (AudioManager.Instance != null) AudioManager.Instance.ApplySound();

        // A recipe with BurnTime of zero or less ends right after the cooked item appears.
        if (cookingRecipe.BurnTime <= 0)
        {
            EndCook();
            yield break;
        }

        Color textColor = text.color;
        text.color = Color.red;
        // The loop ends early as soon as the cooked item's container is no longer this pan.
        while (timer > -cookingRecipe.BurnTime && newItem.CurrentContainer == (IContainer)this)
        {
            text.text = timer.ToString("0");

            yield return new WaitForSeconds(1);
            timer--;
        }
        text.color = textColor;

        // Taking the result out keeps it cooked and ends the cook without burning it.
        if (newItem.CurrentContainer != (IContainer)this)
        {
            EndCook();
            yield break;
        }

        // Left in the pan past the burn time, the cooked item is destroyed and replaced by the
        // burned prefab from Resources.
        ingredients.Clear();
        foreach (Item item in GetContainedItems())
        {
            item.transform.SetParent(null);
            Destroy(item.gameObject);
        }

        go = Instantiate(Resources.Load<GameObject>("Burned/" + cookingRecipe.FailedPrefabName));
        newItem = go.GetComponent<Item>();
        newItem.TypeName = cookingRecipe.FailedType;
        PlaceObject(newItem);
        newItem.CurrentContainer = this;

        EndCook();
    }

    public void AddJigger(string type)
    {
        // The type is added before checking, so it counts toward the recipe match; with no match
        // it is removed again.
        ingredients.Add(type);

        if (CanCook() == null)
        {
            Debug.LogError("Что то пошло не так! Не готовится еда! Что же делать нам тогда?");
            ingredients.Remove(type);
            return;
        }

        // CanCook runs a second time here, so the Recipe passed on is a fresh one built from the
        // same match.
        BeginCook(CanCook());

        containedItemsBlocked = false;
    }
}
