/// <summary>
/// UpdateFromEx subclass with an empty Start and an empty UpdateMe override.
/// </summary>
public class DModeChange : UpdateFromEx
{
	void Start()
	{

	}

	public override void UpdateMe()
	{
	}
}
