/*
 * Drives a _FlashAmount shader value and the colour of one shared material to show warning
 * flashes. Flash pulses the value up and down for about the given time, FlashAndFade adds an alpha
 * fade, and HitFlash shows a short flash for a set number of frames. Awake, OnDisable and the end
 * of Flash put the material back to no flash and white.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class Warning : MonoBehaviour
{
    public Material material;
    int flashAmountId;

    public float hitflashAmout = 1;
    public int hitflashFrame = 3;

    void Awake()
    {
        flashAmountId = Shader.PropertyToID("_FlashAmount");
        material.SetFloat(flashAmountId, 0);
        material.color = Color.white;
    }

    private void OnDisable()
    {
        material.SetFloat(flashAmountId, 0);
        material.color = Color.white;
    }

    public void Flash(float time)
    {
        material.SetFloat(flashAmountId, 0);
        // Each loop lasts 0.2 s and the count is rounded up, so time 0.5 gives 3 loops, 0.6 s in
        // all. Yoyo swings the value between 0 and 0.4, and an odd count ends at 0.4, which
        // FlashComplete then clears.
        material.DOFloat(0.4f, "_FlashAmount", 0.2f).SetLoops(Mathf.CeilToInt(time / 0.2f),LoopType.Yoyo).OnComplete(FlashComplete);
    }

    public void HitFlash()
    {
        material.SetFloat(flashAmountId, hitflashAmout);
        Observable.TimerFrame(hitflashFrame).Subscribe(_ => { material.SetFloat(flashAmountId, 0); });
    }

    public void FlashAndFade(float time)
    {
        Flash(time);
        // The fade runs for time, while the flash loops run for the rounded-up time.
        material.DOFade(0.2f, time);
    }

    private void FlashComplete()
    {
        material.SetFloat(flashAmountId, 0);
        material.color = Color.white;
    }
}
