/*
 * Asset sharing a reactive PlayableAsset and a reactive show flag between components.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Playables;

[CreateAssetMenu(fileName = "StartShowCfgValue", menuName = "Data/StartShowCfgValue", order = 0)]
public class StartShowCfgValue : ScriptableObject
{
  public ReactiveProperty<PlayableAsset> prop = new ReactiveProperty<PlayableAsset>();
  public BoolReactiveProperty isShow = new BoolReactiveProperty();
}
