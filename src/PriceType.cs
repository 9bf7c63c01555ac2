/// <summary>
/// Declares no names, so a value can only be cast from a number.
/// </summary>
public enum PriceType
{
}
