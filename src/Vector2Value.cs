/*
 * Asset holding a shared Vector2 reactive property that replays its current value.
 */
using UniRx;
using UnityEngine;


[CreateAssetMenu(fileName = "Vector2Value", menuName = "Data/Vector2Value", order = 0)]
public class Vector2Value : ScriptableObject
{
  public Vector2ReactiveProperty prop = new Vector2ReactiveProperty();
}
