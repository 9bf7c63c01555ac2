/*
 * Tests the car purchase and unlock rules of DataStore, the id lookups of CarCfgDic and the level
 * steps of LevelModel. Everything runs on template stores and assets made in memory, with no boot.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : World
{
    /// <summary>
    /// Makes a car config with only the id and price set; nothing else is filled in.
    /// </summary>
    static CarCfg Car(int id, int price)
    {
        var car = Asset<CarCfg>();
        car.id = id;
        car.price = price;
        return car;
    }

    /// <summary>
    /// Buying car 1 for 50 out of 60 leaves 10 and makes it current. Unlocking car 2 by level owns
    /// it and makes it the current car. Lookup by id 9 returns the third config, and id 5 sits at
    /// index 1.
    /// </summary>
    [Fact]
    public void A_car_is_bought_with_diamonds_or_unlocked_by_level_and_becomes_current()
    {
        var store = Template(diamond: 60);
        store.BuyCar(Car(1, 50));
        Assert.True(store.GetCarData(1).own);
        Assert.Equal((1, 10), (store.currentCarId.Value, store.diamond.Value));

        store.UnlockByLevel(store.GetCarData(2));
        Assert.True(store.GetCarData(2).own);
        Assert.Same(store.GetCarData(2), store.GetCurrentCarData());

        var dic = Asset<CarCfgDic>();
        dic.cars = new[] { Car(0, 0), Car(5, 10), Car(9, 20) };
        Assert.Same(dic.cars[2], dic.GetCarCfg(9));
        Assert.Equal(1, dic.GetIndex(5));
    }

    /// <summary>
    /// An exact price of 50 is enough but 51 is not. Car 0 is refused at price 0, as is id 7, which
    /// the test name treats as unknown. A failed purchase leaves the car unowned, the current id 0
    /// and all 50 diamonds.
    /// </summary>
    [Fact]
    public void Buying_needs_enough_diamonds_and_a_known_car_not_yet_owned()
    {
        var store = Template(diamond: 50);
        Assert.True(store.IsMoneyEnoughBuyCar(Car(1, 50)));
        Assert.False(store.IsMoneyEnoughBuyCar(Car(1, 51)));
        Assert.False(store.IsMoneyEnoughBuyCar(Car(0, 0)));
        Assert.False(store.IsMoneyEnoughBuyCar(Car(7, 0)));

        store.BuyCar(Car(2, 51));
        Assert.False(store.GetCarData(2).own);
        Assert.Equal((0, 50), (store.currentCarId.Value, store.diamond.Value));
    }

    /// <summary>
    /// Neither null nor the already-owned car 0 may change the current id of 2.
    /// </summary>
    [Fact]
    public void Unlocking_null_or_an_owned_car_changes_nothing()
    {
        var store = Template();
        store.currentCarId.Value = 2;
        store.UnlockByLevel(null);
        store.UnlockByLevel(store.GetCarData(0));
        Assert.Equal(2, store.currentCarId.Value);
    }

    /// <summary>
    /// An unknown id returns no config and index 0, the same index as the first car.
    /// </summary>
    [Fact]
    public void An_unknown_car_id_gives_no_config_and_index_0()
    {
        var dic = Asset<CarCfgDic>();
        dic.cars = new[] { Car(3, 0), Car(4, 0) };
        Assert.Null(dic.GetCarCfg(8));
        Assert.Equal(0, dic.GetIndex(8));
    }

    /// <summary>
    /// Init resets a level number of 4 back to chapter 0, level 0. Each ChangeTravelTime moves on
    /// one level: two finish chapter 0 and three more finish chapter 1, where IsEnd turns true and
    /// the stream stays on chapter 1.
    /// </summary>
    [Fact]
    public void Levels_run_through_each_chapter_to_the_end()
    {
        var model = Levels(2, 3);
        model.levelNum.Value = 4;
        model.Init();
        Assert.Equal((0, 0), (model.chapterNum.Value, model.levelNum.Value));
        Assert.Same(model.chapters[0].Maps[0], model.GetGameMap());

        model.ChangeTravelTime();
        Assert.Same(model.chapters[0].Maps[1], model.GetGameMap());
        model.ChangeTravelTime();
        Assert.Equal((1, 0), (model.chapterNum.Value, model.levelNum.Value));
        Assert.Same(model.chapters[1], model.chapterStream.Value);
        Assert.False(model.IsEnd());

        model.ChangeTravelTime();
        model.ChangeTravelTime();
        model.ChangeTravelTime();
        Assert.True(model.IsEnd());
        Assert.Same(model.chapters[1], model.chapterStream.Value);
    }

    /// <summary>
    /// Out-of-range indices are clamped: -1 gives the first map and 7 gives the last of three.
    /// </summary>
    [Fact]
    public void The_map_of_a_level_is_clamped_both_ways()
    {
        var chapter = Levels(3).chapters[0];
        Assert.Same(chapter.Maps[0], chapter.GetMap(-1));
        Assert.Same(chapter.Maps[2], chapter.GetMap(7));
    }
}
