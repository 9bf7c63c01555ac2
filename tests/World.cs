/*
 * Gives each test a clean engine world: the constructor resets the player loop and points
 * persistent data at a fresh temp folder, which Dispose deletes. The test collection runs serially
 * because this engine and console state is shared. Helpers build assets, configured components and
 * level models, advance frames, and capture console output.
 */
using System;
using System.IO;
using UniRx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty engine world with its own data folder, and drives the game as the
/// example does: assets made here, objects woken, frames run.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps one test from reading files saved by another.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "tunnel-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = dataPath;
        Application.platform = RuntimePlatform.Android;
    }

    public void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// With the default step, Frames(120) advances two seconds of game time.
    /// </summary>
    protected static void Frames(int count, float seconds = 1f / 60)
    {
        for (int i = 0; i < count; i++) PlayerLoop.RunFrame(seconds);
    }

    protected static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    protected static IntValue Int(int value)
    {
        var asset = Asset<IntValue>();
        asset.prop.Value = value;
        return asset;
    }

    /// <summary>A behaviour on a new object, its fields set before Awake.</summary>
    protected static T Make<T>(Action<T> set = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // Deactivating first means AddComponent does not wake the component.
        go.SetActive(false);
        var component = go.AddComponent<T>();
        set?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    protected static string Log(Action run)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the real writer even if run throws, so later output is not lost.
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static DataStore Template(int diamond = 0)
    {
        var template = Asset<DataStore>();
        template.diamond.Value = diamond;
        // Three cars with ids 0 to 2, and only car 0 owned.
        template.carDatas = new[] { new CarData { id = 0, own = true }, new CarData { id = 1 }, new CarData { id = 2 } };
        return template;
    }

    protected static LevelModel Levels(params int[] mapsPerChapter)
    {
        var model = Asset<LevelModel>();
        model.chapterNum = new IntReactiveProperty();
        model.levelNum = new IntReactiveProperty();
        model.chapters = new OneChapter[mapsPerChapter.Length];
        for (int c = 0; c < mapsPerChapter.Length; c++)
        {
            model.chapters[c] = new OneChapter { Maps = new Map[mapsPerChapter[c]] };
            // Levels(2, 3) gives maps named map0.0, map0.1, map1.0, map1.1 and map1.2.
            for (int i = 0; i < mapsPerChapter[c]; i++) model.chapters[c].Maps[i] = new GameObject($"map{c}.{i}").AddComponent<Map>();
        }
        return model;
    }
}
