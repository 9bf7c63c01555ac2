/*
 * Asset with a payload-free event stream that, unlike a reactive property, keeps no last value.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "UnitValue", menuName = "Data/UnitValue", order = 0)]
public class UnitValue : ScriptableObject
{
  public Subject<Unit> prop = new Subject<Unit>();
}
