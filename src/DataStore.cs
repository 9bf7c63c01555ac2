/*
 * Holds the player's persistent state (selected car, diamonds, level, experience and per-car
 * ownership) as reactive properties on one ScriptableObject instance. LoadFromJSONorDefault must
 * run first: it reads the saved file through EncryptorDecryptor or clones a template asset, and
 * sets the static instance that Instance returns. Every mutating method (UnlockByLevel, BuyCar,
 * SaveDiamond, SaveExp) writes the whole object back with SaveToJSON. Experience is stored
 * relative to the start of the current level, and level n starts at 10·n² total experience.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "DataStore", menuName = "Data/DataStore")]
public class DataStore : ScriptableObject
{
    private static DataStore _instance;

    public IntReactiveProperty currentCarId = new IntReactiveProperty();

    public IntReactiveProperty diamond = new IntReactiveProperty();
    
    public IntReactiveProperty level = new IntReactiveProperty();
    
    /// <summary>
    /// exp counts only the experience earned inside the current level, not the total.
    /// </summary>
    public IntReactiveProperty exp = new IntReactiveProperty();
    
    public ReactiveProperty<float> expPercent = new ReactiveProperty<float>();   //[0,1]

    public const float expLevelRatio = 20; 

    /// <summary>
    /// Lookups return the first entry with a matching id; an id without an entry gives null.
    /// </summary>
    public CarData[] carDatas;

    public CarData GetCarData(int id)
    {
        foreach (var carData in carDatas)
        {
            if (carData.id == id) return carData;
        }

        return null;
    }

    public CarData GetCurrentCarData()
    {
        return GetCarData(currentCarId.Value);
    }


    /// <summary>
    /// Does nothing for null or an already owned car; otherwise it marks the car owned, selects it
    /// and saves.
    /// </summary>
    public void UnlockByLevel(CarData data)
    {
        if(data == null) return;
        if(data.own) return;
        data.own = true;
        currentCarId.Value = data.id;
        SaveToJSON();
    }

    /// <summary>
    /// Buys only when IsMoneyEnoughBuyCar passes, which also rules out a missing or owned entry;
    /// for example, price 100 with 120 diamonds leaves 20 and selects the car.
    /// </summary>
    public void BuyCar(CarCfg carCfg)
    {
        CarData carData = GetCarData(carCfg.id);
        if (IsMoneyEnoughBuyCar(carCfg))
        {
            carData.own = true;
            currentCarId.Value = carCfg.id;
            diamond.Value -= carCfg.price;
            SaveToJSON();
        }
    }
    
    public bool IsMoneyEnoughBuyCar(CarCfg carCfg)
    {
        CarData carData = GetCarData(carCfg.id);
        if (carData == null) return false;
        if (carData.own) return false;

        // Equal amounts are enough: 100 diamonds buy a car priced 100.
        return !(diamond.Value < carCfg.price); // buy enough
    }

    /// <summary>
    /// add is applied as given, so a negative value lowers the count; the file is saved on every
    /// call.
    /// </summary>
    public void SaveDiamond(int add)
    {
        diamond.Value += add;
        SaveToJSON();
    }

    public float GetLvPercent()
    {
        // Share of the current level done: level 2 needs 50 (from 40 to 90), so 25 exp gives 0.5.
        return exp.Value / lvExp(level.Value);
    }
    
    /// <summary>
    /// Experience span of level n, equal to lvMinExp(n+1) − lvMinExp(n); for n = 2 it is 20·2.5 =
    /// 50.
    /// </summary>
    public float lvExp(int n) // level to exp
    {
        return expLevelRatio * (n + 0.5f);
    }
    
    /// <summary>
    /// Total experience at which level n starts. The (int) cast applies to the ratio only, so this
    /// is 20·n·n/2 in integer math, giving 40 for n = 2 and 90 for n = 3.
    /// </summary>
    public int lvMinExp(int n) // level min exp
    {
        return (int) expLevelRatio * n * n / 2;
    }
    
    /// <summary>
    /// Rebuilds total experience, climbs levels while the total reaches the next level's start, and
    /// keeps the remainder. Level 2 with exp 30 plus 25 gives 95 total, passes 90 into level 3,
    /// stops below 160 and leaves exp 5. Zero or negative gains are ignored.
    /// </summary>
    public void SaveExp(int add)
    {
        if (add <= 0) return;
        int e = lvMinExp(level.Value) + exp.Value + add;
    
        int newLevel = level.Value;
        while (e >= lvMinExp(newLevel + 1))
        {
            newLevel++;
        }

        level.Value = newLevel;
        exp.Value = e - lvMinExp(newLevel);
        SaveToJSON();
    }

    /// <summary>
    /// When no instance is set yet, searches every loaded DataStore, including assets; returns null
    /// if none is loaded.
    /// </summary>
    public static DataStore Instance
    {
        get
        {
            if (!_instance) _instance = Resources.FindObjectsOfTypeAll<DataStore>().FirstOrDefault();
            return _instance;
        }
    }

    public static void LoadFromJSONorDefault(DataStore template)
    {
        // The version suffix is part of the file name, so a different suffix reads and writes a
        // separate save file.
        var path = Utility.SavedDataPath("Tunnel_DataStore"+version);
        if (File.Exists(path))
        {
            LoadFromJSON(path);
        }
        else
        {
            Debug.Log("LoadDefault , file not exist" + path);
            InitializeFromDefault(template);
        }
    }

    private static void InitializeFromDefault(DataStore settings)
    {
        // Works on a copy so runtime changes never write into the template asset; HideAndDontSave
        // keeps the copy out of the hierarchy, scene saving and unused-asset unloading.
        _instance = Instantiate(settings);
        _instance.hideFlags = HideFlags.HideAndDontSave;
    }

    static string version = "_0";
    private static void LoadFromJSON(string path)
    {
        Debug.Log("LoadFromJSON " + path);
        // Any previous instance is destroyed first, and fields absent from the JSON keep the
        // defaults of the freshly created object.
        if (_instance) DestroyImmediate(_instance);

        _instance = CreateInstance<DataStore>();
        string jsonString = File.ReadAllText(path);
        // EncryptDecrypt is used in both directions: here it turns saved text back into JSON, and
        // in SaveToJSON it turns JSON into saved text.
        string data = EncryptorDecryptor.EncryptDecrypt(jsonString);
        JsonUtility.FromJsonOverwrite(data, _instance);
        _instance.hideFlags = HideFlags.HideAndDontSave;
    }

    public void SaveToJSON()
    {
        var path = Utility.SavedDataPath("Tunnel_DataStore"+version);
        Debug.LogFormat("Saving DataStore to {0}", path);
        string jsonString = JsonUtility.ToJson(this);
        string data = EncryptorDecryptor.EncryptDecrypt(jsonString);
        FileInfo file = new FileInfo(path);
        // Creates the save folder if needed before the whole file is overwritten.
        file.Directory.Create();
        File.WriteAllText(path, data);
    }
}
