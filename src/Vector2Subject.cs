/*
 * Asset with a Vector2 event stream that keeps no last value.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "Vector2Subject", menuName = "Data/Vector2Subject", order = 0)]
public class Vector2Subject : ScriptableObject
{
  public Subject<Vector2> prop = new Subject<Vector2>();
}
