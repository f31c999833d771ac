/// <summary>
/// An ID paired with the index it goes to, e.g. an initial equipment ID and its slot.
/// </summary>
public class gd<TId, TIndex>
{
	public TId id;
	public TIndex index;

	public gd(TId id, TIndex index)
	{
		this.id = id;
		this.index = index;
	}
}
