/*
 * Asset describing one car: id, price type and price, icon and prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarCfg", menuName = "Car/CarCfg")]
public class CarCfg : ScriptableObject
{
    public int id;
    public PriceType priceType;
    public int price;
    public Sprite icon;
    public Ballid prefab;
}
