/*
 * Asset collecting the live positions of many objects, with one reactive property per added
 * object.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "PositionGroupValue", menuName = "Data/PositionGroupValue", order = 0)]
public class PositionGroupValue : ScriptableObject
{
    public ReactiveCollection<ReactiveProperty<Vector3>> props = new ReactiveCollection<ReactiveProperty<Vector3>>();
    
    public void Add(GameObject item)
    {
        ReactiveProperty<Vector3> prop = new ReactiveProperty<Vector3>();
        // Checks the position each frame, and updates stop when the item is destroyed.
        item.transform.ObserveEveryValueChanged(x => x.position).Subscribe(
            p => prop.Value = p).AddTo(item);
        props.Add(prop);
    }

}
