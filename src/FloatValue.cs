/*
 * Asset holding a shared float reactive property for components to read, set and observe.
 */
using UniRx;
using UnityEngine;


[CreateAssetMenu(fileName = "FloatValue", menuName = "Data/FloatValue", order = 0)]
public class FloatValue : ScriptableObject
{
  public FloatReactiveProperty prop = new FloatReactiveProperty();
}
