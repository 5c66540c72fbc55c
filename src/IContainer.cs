/// <summary>
/// Contract for item holders: capacity, drop and pick checks, placement, removal and listing.
/// </summary>
public interface IContainer
{
    bool IsFull();
    bool IsAllowedToDrop(Item item);
    bool IsAllowedToPick();
    void PlaceObject(Item item);
	void RemoveObject (Item item);
    Item[] GetContainedItems();
}
