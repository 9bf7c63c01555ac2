/// <summary>
/// Declares no names, so only the default 0 or a cast number fits.
/// </summary>
public enum BlockState
{
}
