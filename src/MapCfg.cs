/*
 * Asset with one prefab reference, plus a chapter's ordered list of maps.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MapCfg", menuName = "Data/MapCfg", order = 0)]
public class MapCfg : ScriptableObject
{
  public GameObject handSomePrefab;
}

[System.Serializable]
public class OneChapter
{
  public Map[] Maps;
  public Map GetMap(int travelTime)
  {
    // Clamps the index, so with 3 maps a travelTime of 5 returns the last map and a travelTime of
    // -1 returns the first.
    var index = Mathf.Clamp(travelTime, 0, Maps.Length - 1);
    return Maps[index];
  }
  public bool IsNextChapter(int travelTime)
  {
    return travelTime >= Maps.Length;
  }
}
