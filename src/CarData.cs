/*
 * Serializable per-car save record pairing a car id with whether it is owned.
 */
using System;

[Serializable]
public class CarData
{
    public int id;
    public bool own;
}
