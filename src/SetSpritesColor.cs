/*
 * Tweens every child SpriteRenderer over one second to the colour picked by colorTypeValue
 * whenever that value changes.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class SetSpritesColor : MonoBehaviour
{
    public Color[] colors;

    public IntValue colorTypeValue;

    private SpriteRenderer[] sps;


    private void Awake()
    {
        // Renderers are collected once in Awake, so children added later are not tinted.
        sps = GetComponentsInChildren<SpriteRenderer>();
        if(colors.Length>0)
        {
            colorTypeValue.prop.Subscribe(i => { OnColorChange(GetColor(i)); }).AddTo(this);
        }
    }

    /// <summary>
    /// Wraps the index, so type 4 with three colours gives colors[1]; a negative type falls back to
    /// cyan.
    /// </summary>
    private Color GetColor(int type)
    {
        if(colors.Length >0 && type >=0)
            return colors[type % colors.Length];
        return Color.cyan;
    }

    private void OnColorChange(Color c)
    {
        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].DOColor(c, 1f);
        }
    }
}
