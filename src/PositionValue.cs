/*
 * Asset publishing one object's position once Init binds it.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "PositionValue", menuName = "Data/PositionValue", order = 0)]
public class PositionValue : ScriptableObject
{
    public Vector3ReactiveProperty prop = new Vector3ReactiveProperty();
    public void Init(GameObject source)
    {
        // Polls the position each frame and emits only on change; polling stops when the source is
        // destroyed.
        source.transform.ObserveEveryValueChanged(x => x.position).Subscribe(
            p => prop.Value = p).AddTo(source);
    }
}
