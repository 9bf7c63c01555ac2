/*
 * Pooled effect that places itself and returns to its pool after time seconds, 1.6 by default.
 * Init starts the timer, and OnEnd clears the pool reference so a second call does nothing.
 */
using System;
using UniRx;
using UnityEngine;

public class TimerEffect : MonoBehaviour
{ 
    private ObjectPooler<TimerEffect> _pool;

    public float time =1.6f;

    public virtual void Init(ObjectPooler<TimerEffect> pool,Vector3 position, Quaternion rotation)
    {
        _pool = pool;
        transform.position = position;
        transform.rotation = rotation;

        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ => { OnEnd(); });
    }

    protected void OnEnd()
    {
        if (_pool != null)
        {
            _pool.Return(this);
            _pool = null;
        }
    }
}
