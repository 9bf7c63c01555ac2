/*
 * Asset of float tuning values; the field initializers give the defaults that a new asset starts
 * with.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameCfg", menuName = "GameCfg", order = 0)]
public class GameCfg : ScriptableObject
{
    public float diamondRatio = 10f;
    public float initSpeed = 5f;
    public float speedpow = 0.75f;
    public float initPlatFormScale = 2f;
    public float speedpowDiv = 1.4f;
}
