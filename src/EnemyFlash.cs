/*
 * Makes a sprite flash when hit by raising its _FlashAmount shader value through a
 * MaterialPropertyBlock, then setting it back to 0 after hitflashFrame frames.
 */
using UniRx;
using UnityEngine;

public class EnemyFlash : MonoBehaviour
{
    SpriteRenderer spr;
    MaterialPropertyBlock mpb;
    int flashAmountId;

    public float hitflashAmout = 1;
    public int hitflashFrame = 3;

    void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
        mpb = new MaterialPropertyBlock();
        flashAmountId = Shader.PropertyToID("_FlashAmount");
    }

    public void HitFlash()
    {
        // Reading the block first keeps other per-renderer overrides, and the block changes only
        // this renderer, not the shared material.
        spr.GetPropertyBlock(mpb);
        mpb.SetFloat(flashAmountId, hitflashAmout);
        spr.SetPropertyBlock(mpb);
        // AddTo ties the reset timer to this component, so the timer is dropped if the object is
        // destroyed first.
        Observable.TimerFrame(hitflashFrame).Subscribe(_ =>
        {
            mpb.SetFloat(flashAmountId,0);
            spr.SetPropertyBlock(mpb);
        }).AddTo(this);
    }
}
