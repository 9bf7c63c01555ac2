/*
 * Moves this object to each position published by a shared position asset, starting with the
 * asset's current value.
 */
using UniRx;
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    public PositionValue posStream;

    void Start()
    {
        posStream.prop.Subscribe(p => transform.position = p).AddTo(this);
    }
}
