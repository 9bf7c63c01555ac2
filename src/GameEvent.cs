/// <summary>
/// Declares no named values; a field of this type holds 0 unless cast.
/// </summary>
public enum GameEvent
{
}
