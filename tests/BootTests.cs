/*
 * Boots MainManager with test assets and checks what a launch leaves behind: game state, scene
 * requests, first-run and run-count prefs, the data store and level maps. It also checks the
 * encoded save file that the next boot reads back. PlayerLoop.Reset between two boots in one test
 * gives the second boot a fresh start, while prefs and the save file carry over.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : World
{
    /// <summary>
    /// All fields are set in Make's setup, before the manager starts. A null template falls back to
    /// one holding 7 diamonds, and cyan is the default colour the tests expect after boot and
    /// teardown.
    /// </summary>
    MainManager Boot(DataStore template = null)
    {
        var main = Make<MainManager>(m =>
        {
            m.dataStoreTemple = template ?? Template(diamond: 7);
            m.gameStatus = Asset<GameStatus>();
            m.levelModel = Levels(3, 2);
            m.runCount = Asset<IntValue>();
            m.mainColorValue = Asset<ColorValue>();
            m.defaultColor = Color.cyan;
        });
        Frames(30);
        return main;
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, so hidden maps are counted too.
    /// </summary>
    static int MapsNamed(string name) => Resources.FindObjectsOfTypeAll<Map>().Count(m => m.name == name);

    /// <summary>
    /// The store in use must be a separate object from the template but carry its 7 diamonds. The
    /// colour must be reset to the default cyan, and both streams must be set.
    /// </summary>
    [Fact]
    public void Boot_counts_the_launch_loads_the_defaults_and_switches_to_the_tunnel_scene()
    {
        var template = Template(diamond: 7);
        var log = Log(() => Boot(template));

        Assert.Equal(GameState.PostLoading, MainManager.Instance.gameStatus.gameState.Value);
        Assert.Contains("LoadSceneAsync Tunnel", log);
        Assert.Contains("event_first_launch", log);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
        Assert.NotSame(template, DataStore.Instance);
        Assert.Equal(7, DataStore.Instance.diamond.Value);
        Assert.Equal(Color.cyan, MainManager.Instance.mainColorValue.prop.Value);
        Assert.NotNull(MainManager.Instance.levelModel.chapterStream.Value);
        Assert.NotNull(MainManager.Instance.gameStatus.stayStream);
    }

    /// <summary>
    /// The first launch leaves the run count at 0 for 170 steps and records 1 after 10 more, 180 in
    /// all, which the test name ties to three minutes. A later boot raises the count to 2 at once,
    /// both in the asset and in prefs.
    /// </summary>
    [Fact]
    public void The_first_launch_counts_after_three_minutes_and_a_later_one_at_once()
    {
        var first = Boot();
        Frames(170, 1);
        Assert.Equal(0, first.runCount.prop.Value);
        Frames(10, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("RunCount"));

        PlayerLoop.Reset();
        Assert.Equal(2, Boot().runCount.prop.Value);
        Assert.Equal(2, PlayerPrefs.GetInt("RunCount"));
    }

    /// <summary>
    /// Starting level 1 is expected to leave two objects named map0.1. On quit the stage-time event
    /// is logged, and destroying the manager puts the colour back to cyan and clears Instance.
    /// </summary>
    [Fact]
    public void Level_start_places_the_level_map_and_quit_reports_and_resets()
    {
        var main = Boot();
        main.levelModel.levelNum.Value = 1;
        main.InitStart();
        Frames(30);
        Assert.Equal(GameState.PostLoading, main.gameStatus.gameState.Value);
        Assert.Equal(2, MapsNamed("map0.1"));

        main.mainColorValue.prop.Value = Color.white;
        Assert.Contains("event_stage_time", Log(() => main.gameObject.SendMessage("OnApplicationQuit")));
        Object.Destroy(main.gameObject);
        Assert.Equal(Color.cyan, main.mainColorValue.prop.Value);
        Assert.Null(MainManager.Instance);
    }

    /// <summary>
    /// SwitchMenu, called while the InitStart switch is pending, must add no second scene load.
    /// Only the map0.0 objects are then present.
    /// </summary>
    [Fact]
    public void A_switch_requested_while_one_is_pending_is_ignored()
    {
        var main = Boot();
        var log = Log(() =>
        {
            main.InitStart();
            main.SwitchMenu();
            Frames(30);
        });
        Assert.Single(log.Split('\n'), line => line.Contains("LoadSceneAsync"));
        Assert.Equal(2, MapsNamed("map0.0"));
    }

    /// <summary>
    /// After 30 diamonds and 45 experience, level 2 with 5 left is 10 percent of 50. The save file
    /// must not contain "diamond" in plain text, yet EncryptDecrypt turns it back into readable
    /// text. The next boot reads 7 + 30 = 37 diamonds, level 2, 5 experience and car 0 owned.
    /// </summary>
    [Fact]
    public void Progress_is_saved_encoded_and_read_back_by_the_next_boot()
    {
        Boot();
        var store = DataStore.Instance;
        store.SaveDiamond(30);
        store.SaveExp(45);
        Assert.Equal((2, 5), (store.level.Value, store.exp.Value));
        Assert.Equal(5f / 50, store.GetLvPercent());
        var file = File.ReadAllText(Utility.SavedDataPath("Tunnel_DataStore_0"));
        Assert.DoesNotContain("diamond", file);
        Assert.Contains("diamond", EncryptorDecryptor.EncryptDecrypt(file));

        PlayerLoop.Reset();
        Boot();
        Assert.NotSame(store, DataStore.Instance);
        Assert.Equal((37, 2, 5), (DataStore.Instance.diamond.Value, DataStore.Instance.level.Value, DataStore.Instance.exp.Value));
        Assert.True(DataStore.Instance.GetCarData(0).own);
    }

    /// <summary>
    /// Zero and negative gains change nothing and write no save file. From level 1 with 5
    /// experience, a gain of 30 ends at level 2 with 5, which fits a 30-point step out of level 1.
    /// </summary>
    [Fact]
    public void SaveExp_climbs_one_level_and_ignores_no_gain()
    {
        var store = Template();
        store.level.Value = 1;
        store.exp.Value = 5;
        store.SaveExp(0);
        store.SaveExp(-3);
        Assert.Equal((1, 5), (store.level.Value, store.exp.Value));
        Assert.False(File.Exists(Utility.SavedDataPath("Tunnel_DataStore_0")));
        store.SaveExp(30);
        Assert.Equal((2, 5), (store.level.Value, store.exp.Value));
    }
}
