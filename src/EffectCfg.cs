/*
 * Empty abstract ScriptableObject base for effect configuration assets.
 */
using UnityEngine;

public abstract class EffectCfg : ScriptableObject
{
}
