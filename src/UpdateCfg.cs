/*
 * Serializable pair of a diamond amount and a target value.
 */
using System;

[Serializable]
public class UpdateCfg
{
    public int diamond;
    public int target;
}
