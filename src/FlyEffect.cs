/*
 * Pooled effect that throws itself along an arc to one side and, on landing, spawns a water splash
 * from a second pool before returning to its own pool. Init places it, picks the landing point and
 * starts a one-second DOTween jump, and OnEnd runs when the jump completes.
 */
using DG.Tweening;
using UnityEngine;

public class FlyEffect : MonoBehaviour
{
    private ObjectPooler<FlyEffect> _pool;

    private ObjectPooler<AnimEffect> _waterEffectPool;   

    private Vector3 jumpTarget = new Vector3(-20,0.5f,0);

    public virtual void Init(ObjectPooler<FlyEffect> pool,Vector3 position, Quaternion rotation,
        ObjectPooler<AnimEffect> waterEffectPool)
    {
        _pool = pool;
        _waterEffectPool = waterEffectPool;
        transform.position = position;
        transform.rotation = rotation;

        // Identity rotation lands 5 to 15 units to the left and any other rotation 5 to 15 to the
        // right; y stays 0.5 and z stays 0.
        if (rotation == Quaternion.identity)
        {
            jumpTarget.x = position.x + Random.Range(-15f, -5f);
        }
        else
        {
            jumpTarget.x = position.x +  Random.Range(5f, 15f);
        }

        // Jump power 5, one hop, one second.
        transform.DOJump(jumpTarget, 5, 1, 1).OnComplete(OnEnd);
    }

    protected void OnEnd()
    {
        ShowWaterEffect(jumpTarget);
        if (_pool != null)
        {
            _pool.Return(this);
            _pool = null;
        }
    }

    public void ShowWaterEffect(Vector3 startPos)
    {
        if (_waterEffectPool != null)
        {
            var item = _waterEffectPool.Rent();
            item.Init(_waterEffectPool, startPos, Quaternion.identity);
        }
    }
}
