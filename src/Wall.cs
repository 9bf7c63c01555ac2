/*
 * Exposes this object's 2D collision entries, filtered by Utility.CheckLayer against the mask, as
 * an observable.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using static Utility;
public class Wall : MonoBehaviour
{
    public LayerMask mask;
    public IObservable<Collision2D> HitWallSignal()
    {
        // Each call creates a new filtered stream.
        return this.gameObject.OnCollisionEnter2DAsObservable().Where(col => CheckLayer(col, mask));

    }

}
