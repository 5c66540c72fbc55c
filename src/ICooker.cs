/// <summary>
/// Contract for cookers: report a cookable or in-progress Recipe, and start cooking one.
/// </summary>
public interface ICooker
{
    Recipe CanCook();
    Recipe IsCooking();
    void BeginCook(Recipe recipe);
}
