/// <summary>
/// None is 0, the value of any unset field; earnDiamond, end and relive follow.
/// </summary>
public enum AdsType
{
    None,
    earnDiamond,
    end,
    relive
}
