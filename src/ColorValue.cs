/*
 * Asset holding a shared color reactive property that MainManager resets to its default color.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorValue", menuName = "Data/ColorValue", order = 0)]
public class ColorValue : ScriptableObject
{
  public ColorReactiveProperty prop = new ColorReactiveProperty();
}
