/// <summary>
/// Serializable pair of a block state and a transform, editable in the Inspector.
/// </summary>
[System.Serializable]
public class BlockInfo
{
  public BlockState state;
  public UnityEngine.Transform pt;
}
