/*
 * Pooled animated effect: Init stores the owning pool and places the object, and OnEnd returns it
 * to that pool once, then clears the reference so later calls do nothing.
 */
using UnityEngine;

public class AnimEffect : MonoBehaviour
{
    private ObjectPooler<AnimEffect> _pool;
    
    public virtual void Init(ObjectPooler<AnimEffect> pool,Vector3 position, Quaternion rotation)
    {
        _pool = pool;

        transform.position = position;
        transform.rotation = rotation;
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
