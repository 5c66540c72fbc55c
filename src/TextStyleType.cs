/// <summary>
/// Names text style categories for titles, content, body text and buttons.
/// </summary>
public enum TextStyleType
{
	TitleBig,
	TitleContent,
	Text,
	Button,
	BigContent,
	BigButton
}
