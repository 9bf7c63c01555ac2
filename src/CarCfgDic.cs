/*
 * Asset listing car configs, with linear lookups by id. GetCarCfg returns null for an unknown id,
 * while GetIndex returns 0, the same as for the first car.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarCfgDic", menuName = "Car/CarCfgDic")]
public class CarCfgDic:ScriptableObject
{
    public CarCfg[] cars;

    public CarCfg GetCarCfg(int id)
    {
        for(int i=0;i<cars.Length;i++)
        {
            CarCfg carCfg = cars[i];
            if (id == carCfg.id)
            {
                return carCfg;
            }
        }
        return null;
    }
    
    public int GetIndex(int id)
    {
        for(int i=0;i<cars.Length;i++)
        {
            if (cars[i].id == id) return i;
        }
        return 0;
    }
}
