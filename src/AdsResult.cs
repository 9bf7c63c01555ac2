/// <summary>
/// Names four ad results, numbered by declaration order: Rewarded is 0, newRound is 3.
/// </summary>
public enum AdsResult
{
    Rewarded,
    Error,
    Skip,
    newRound
}
