/*
 * Abstract base for hit effects, holding an EffectCfg setting and an Init step.
 */
using UnityEngine;

public abstract class BeHitEffect : MonoBehaviour
{
    public EffectCfg effectCfg;
    public abstract void Init();
}
