/*
 * Tracks the current chapter and the level within it, exposing the chapter asset as a reactive
 * stream. Init must be called first: it builds chapterStream from chapterNum and resets levelNum
 * to 0 whenever the chapter changes. ChangeTravelTime advances one level and moves to the next
 * chapter when the chapter says so, and GetGameMap reads the map for the current position.
 */
using System;
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "LevelModel", menuName = "Player/LevelModel")]
public class LevelModel : ScriptableObject
{
    public IntReactiveProperty chapterNum;
    public IntReactiveProperty levelNum;


    public OneChapter[] chapters;

    
    
    public ReactiveProperty<OneChapter> chapterStream;

    public void Init()
    {
        chapterStream = chapterNum.Select(n => GetChapter(n)).ToReactiveProperty();
        
        chapterNum.Subscribe(c => { OnChapterChange(c); });
        // Force notify makes the level reset run even when chapterNum is already 0.
        chapterNum.SetValueAndForceNotify(0);
    }

    private void OnChapterChange(int n)
    {
        levelNum.Value = 0;
    }

    private OneChapter GetChapter(int chapter)
    {
        // Clamping keeps a chapter number past the end on the last chapter, so chapterStream stays
        // valid after IsEnd turns true; with 3 chapters, 3 maps to index 2.
        int index = Mathf.Clamp(chapter, 0, chapters.Length - 1);
        return chapters[index];
    }

    public bool IsEnd()
    {
        return chapterNum.Value >= chapters.Length;
    }

    public void ChangeTravelTime()
    {
        levelNum.Value++;
        if (chapterStream.Value.IsNextChapter(levelNum.Value))
        {
            // Advancing the chapter resets levelNum to 0 through the subscription made in Init.
            chapterNum.Value++;
        }
    }

    public Map GetGameMap()
    {
        return chapterStream.Value.GetMap(levelNum.Value);
    }
}
