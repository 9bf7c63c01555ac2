// The start: does what Unity would do for the game's root object. It makes the assets a scene
// would hold, wakes MainManager, runs frames through the boot and a level start, then quits.
using System;
using UniRx;
using UnityEngine;

var template = ScriptableObject.CreateInstance<DataStore>();
template.carDatas = new[] { new CarData { id = 0, own = true }, new CarData { id = 1 }, new CarData { id = 2 } };
var gameStatus = ScriptableObject.CreateInstance<GameStatus>();
var levelModel = ScriptableObject.CreateInstance<LevelModel>();
levelModel.chapterNum = new IntReactiveProperty();
levelModel.levelNum = new IntReactiveProperty();
levelModel.chapters = new[] { Chapter("Cave", 3), Chapter("Sea", 2) };

var root = new GameObject("MainManager");
root.SetActive(false);
var main = root.AddComponent<MainManager>();
main.dataStoreTemple = template;
main.gameStatus = gameStatus;
main.levelModel = levelModel;
main.runCount = ScriptableObject.CreateInstance<IntValue>();
main.mainColorValue = ScriptableObject.CreateInstance<ColorValue>();
main.defaultColor = new Color(0.2f, 0.6f, 1f, 1f);
main.BgmAudioSource = new GameObject("Bgm").AddComponent<AudioSource>();
gameStatus.gameState.Subscribe(s => Debug.Log("gameState " + s));

Debug.Log("Data folder " + Application.persistentDataPath);
root.SetActive(true);
RunUntil(() => gameStatus.gameState.Value == GameState.PostLoading);
var store = DataStore.Instance;
Debug.Log($"Save: level {store.level.Value}, exp {store.exp.Value}, diamonds {store.diamond.Value}, car {store.currentCarId.Value}");

main.InitStart();
RunUntil(() => gameStatus.gameState.Value == GameState.PostLoading);
Debug.Log("Map in the scene: " + Resources.FindObjectsOfTypeAll<Map>()[^1].name);

// Three minutes in the level: the first launch is counted only then.
for (int i = 0; i < 180; i++) PlayerLoop.RunFrame(1);
store.SaveExp(25);

root.SendMessage("OnApplicationQuit");
UnityEngine.Object.Destroy(root);
return 0;

static void RunUntil(Func<bool> done)
{
    PlayerLoop.RunFrame();
    for (int frame = 0; !done(); frame++)
    {
        if (frame > 600) throw new TimeoutException("no scene loaded after 600 frames");
        PlayerLoop.RunFrame();
    }
}

static OneChapter Chapter(string name, int maps)
{
    var chapter = new OneChapter { Maps = new Map[maps] };
    for (int i = 0; i < maps; i++) chapter.Maps[i] = new GameObject($"{name} map {i}").AddComponent<Map>();
    return chapter;
}
