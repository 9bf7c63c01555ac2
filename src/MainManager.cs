/*
 * Persistent manager that, on Awake, counts launches, loads saved config, initialises the shared
 * game state, level model and analytics, and then loads the menu scene. A scene change moves the
 * shared game state through PreLoading, Loading and PostLoading: a 0.3 second delay, an async
 * scene load, unloading of unused assets, and then instantiation of the map if one was given.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour
{
    public static MainManager Instance;
    public DataStore dataStoreTemple;
    public GameStatus gameStatus;
    public AudioSource BgmAudioSource;
    public AudioClip menuBgm;
    public AudioClip gameBgm;
    public LevelModel levelModel;
    public IntValue runCount;
    public Color defaultColor;
    public ColorValue mainColorValue;
    protected void Awake()
    {

        // Kept across scene loads so that it survives the switches it starts.
        DontDestroyOnLoad(gameObject);
        Instance = this;
        CheckRunTime();
        LoadConfig();
        // Runs before SwitchMenu, so the PreLoading state set there is already published to
        // MessageBroker listeners.
        gameStatus.Init();
        levelModel.Init();
        InitAppsFlyer();
        SwitchMenu();
        mainColorValue.prop.Value = defaultColor;
    }
    void InitAppsFlyer()
    {
        Debug.Log("AppsFlyer init");
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }
    void CheckRunTime()
    {
        // FirstRun records that the first-launch event was sent, so it is sent once per set of
        // saved prefs.
        if (PlayerPrefs.GetInt("FirstRun", 0) == 0)
        {
            AppsFlyer.trackEvent("event_first_launch", "1");
            PlayerPrefs.SetInt("FirstRun", 1);
        }
        runCount.prop.Value = PlayerPrefs.GetInt("RunCount", 0);
        Debug.Log("runCount " + runCount.prop.Value);
        // A first session raises the count only after 180 seconds, and later launches raise it at
        // once: on the first launch 0 becomes 1 after three minutes, and the next launch reads 1
        // and saves 2.
        if (runCount.prop.Value == 0)
        {
            Observable.Timer(System.TimeSpan.FromSeconds(3 * 60)).Subscribe(_ =>
            {
                IncreaseRunCount();
            });
        }
        else
        {
            IncreaseRunCount();
        }

    }
    void IncreaseRunCount()
    {
        runCount.prop.Value += 1;
        PlayerPrefs.SetInt("RunCount", runCount.prop.Value);
        Debug.Log("IncreaseRunCount " + runCount.prop.Value);
    }
    public void SwitchMenu()
    {
        SwitchScene("Tunnel", null);
    }
    public void InitStart()
    {
        // Unlike SwitchMenu, passes the level model's map, so the map is instantiated after the
        // load.
        SwitchScene("Tunnel", levelModel.GetGameMap());
    }
    protected void OnDestroy()
    {
        // Resets the shared color asset to the default, because the asset keeps its value after
        // this object is gone.
        mainColorValue.prop.Value = defaultColor;
        if (Instance != null)
        {
            Instance = null;
        }
    }
    void OnApplicationQuit()
    {
        // Reports Time.time, the seconds since startup, as the stage time when the app quits.
        Debug.Log("OnApplicationQuit event send");
        //关闭游戏 
        AppsFlyer.trackRichEvent("event_stage_time", new Dictionary<string, string>() { { "stage_time", Time.time.ToString() } });
    }
    public void SwitchScene(string sceneName, Map map)
    {
        // Drops a second request made during the 0.3 second delay.
        if (gameStatus.gameState.Value == GameState.PreLoading)
            return;
        gameStatus.gameState.Value = GameState.PreLoading;

        Observable.Timer(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
        {
            SwitchSceneAsync(sceneName, map);
        });

    }

    public void SwitchSceneAsync(string nextSceneName, Map nextMap)
    {
        gameStatus.gameState.Value = GameState.Loading;
        Debug.Log("SwitchSceneAsync " + nextSceneName);
        // Last waits for the load operation to finish before the next step runs.
        SceneManager.LoadSceneAsync(nextSceneName).ToObservable().Last().Subscribe(_ =>
         {
           SceneUnload(nextSceneName, nextMap);
         });
    }
    void SceneUnload(string sceneName, Map nextMap)
    {
        // Unused assets are freed before the map is instantiated and PostLoading is set.
        Resources.UnloadUnusedAssets().ToObservable().Last().Subscribe(_ =>
         {
           UpdateScenePostload(sceneName, nextMap);
         });
    }
    void UpdateScenePostload(string sceneName, Map nextMap)
    {
        if (nextMap != null) Instantiate(nextMap);
        gameStatus.gameState.Value = GameState.PostLoading;

        UpdateSceneReady(sceneName);
    }
    void UpdateSceneReady(string sceneName)
    {
        if (sceneName.StartsWith("Tunnel"))
        {
        }
    }
    void LoadConfig()
    {
        DataStore.LoadFromJSONorDefault(dataStoreTemple);
    }
}
