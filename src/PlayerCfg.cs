/*
 * Asset of player starting values; PlayerDamage divides health by initHealth.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerCfg", menuName = "PlayerCfg", order = 0)]
public class PlayerCfg : ScriptableObject
{
    public int initHealth;
    public float initOil;
    public float oilSpeed;
}
