/// <summary>
/// Names three ad display stages: Opened is 0, Started 1, Closed 2.
/// </summary>
public enum AdsState
{
    Opened,
    Started,
    Closed
}
