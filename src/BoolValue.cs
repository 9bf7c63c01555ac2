/*
 * Asset holding a shared bool reactive property that components subscribe to and set.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "BoolValue", menuName = "Data/BoolValue", order = 0)]
public class BoolValue : ScriptableObject
{
  public BoolReactiveProperty prop = new BoolReactiveProperty();
}
