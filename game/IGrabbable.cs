/// <summary>
/// Something the deer can hold: equipment and feed.
/// </summary>
public interface IGrabbable
{
}
