/// <summary>
/// A stat name paired with its line of text in the status view.
/// </summary>
public class er<TName, TText>
{
	public TName name;
	public TText text;

	public er(TName name, TText text)
	{
		this.name = name;
		this.text = text;
	}
}
