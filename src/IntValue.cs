/*
 * Asset holding a shared int reactive property, such as health or a run count.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "IntValue", menuName = "Data/IntValue", order = 0)]
public class IntValue : ScriptableObject
{
  public IntReactiveProperty prop = new IntReactiveProperty();
}
