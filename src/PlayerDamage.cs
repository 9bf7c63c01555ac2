/*
 * Shows smoke and then fire effects as health falls, driven by a shared health value.
 */
using UniRx;
using UnityEngine;

public class PlayerDamage : MonoBehaviour
{
    public PlayerCfg cfg;
    public IntValue healthValue;
    public GameObject smoke;
    public GameObject fire;
    public void Init(CompositeDisposable disposable)
    {
        healthValue.prop.Subscribe(h =>
        {
            OnHpChange(h);
        }).AddTo(disposable).AddTo(this);
    }
    private void OnHpChange(int h)
    {
        // With initHealth 100, health 50 shows smoke only and health 30 shows both.
        var v = (float)h / cfg.initHealth;
        this.fire.SetActive(v <= 0.31f);
        this.smoke.SetActive(v <= 0.61f);
    }

}
