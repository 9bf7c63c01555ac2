/*
 * Tweens a material's _TopColor and _BottomColor over one second to the pair picked by
 * colorTypeValue whenever that value changes.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class SetGradientMaterialColor : MonoBehaviour
{
    public Material material;
    public Color[] topColors;
    public Color[] bottomColors;

    public IntValue colorTypeValue;

    private void Start()
    {
        // Without this check, an empty array would make the modulo below divide by zero.
        if(topColors.Length>0&&bottomColors.Length>0)
        {
            colorTypeValue.prop.Subscribe(i => { OnColorChange(i); }).AddTo(this);
        }
    }

    private void OnColorChange(int type)
    {
        // Indexes wrap, so type 5 with three top colours picks the third.
        Color tc = topColors[type % topColors.Length];
        Color bc = bottomColors[type % bottomColors.Length];
        
        material.DOColor(tc, "_TopColor", 1f);
        material.DOColor(bc, "_BottomColor", 1f);
    }
}
