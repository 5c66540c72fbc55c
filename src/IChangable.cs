/// <summary>
/// Lets an object switch to a named state string and report its current state.
/// </summary>
public interface IChangable
{
	void Change (string state);
	string GetState ();
}
