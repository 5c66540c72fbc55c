/// <summary>
/// Something the knife button acts on, with CanCut checked first.
/// </summary>
public interface ICuttable
{
    bool CanCut();
    void Cut();
}
