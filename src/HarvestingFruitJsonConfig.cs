/*
 * Keeps each level's best star count in a JSON file under persistentDataPath. Awake sets the path
 * and, if the file is absent, writes 15 entries with zero stars. SetJson reloads the file and
 * saves only when the new count is at least the stored one, so the best result is kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class HarvestingFruitJsonConfig : MonoBehaviour
{
    private string jsonPath;
    private void Awake()
    {
        jsonPath = Application.persistentDataPath + "/HarvestingFruitJson.Json";
        InitStarManager();
    }
    public void SetJson(int level, int star)
    {
        var fruitJson = LoadJson();
        // The level number is used directly as the list index, so it must be 0 to 14 as created.
        // An equal count rewrites the file with the same value.
        if (fruitJson.HarvestingFruitjson[level].Star <= star)
        {
            fruitJson.HarvestingFruitjson[level].Star = star;
            SaveJson(fruitJson);
        }
    }

    private void InitStarManager()
    {
        if (File.Exists(jsonPath)) { return; }
        FruitJson fruitJson = new FruitJson();
        fruitJson.HarvestingFruitjson = new List<FruitJsonData>();
        for (int j = 0; j < 15; j++)
        {
            FruitJsonData data = new FruitJsonData();
            data.Level = j;
            data.Star = 0;
            fruitJson.HarvestingFruitjson.Add(data);
        }
        SaveJson(fruitJson);
    }

    private void SaveJson(FruitJson fruitJson)
    {
        string jsonstr = JsonUtility.ToJson(fruitJson);
        File.WriteAllText(jsonPath, jsonstr, Encoding.UTF8);
    }
    public FruitJson LoadJson()
    {

        if (File.Exists(jsonPath) == false)
        {
            // With no file present this returns null, not an empty object.
            return null;
        }
        string jsonstr = File.ReadAllText(jsonPath);
        return JsonUtility.FromJson<FruitJson>(jsonstr);
    }
}
[System.Serializable]
public class FruitJson
{

    public List<FruitJsonData> HarvestingFruitjson = new List<FruitJsonData>();
}
[System.Serializable]
public class FruitJsonData
{
    /// <summary>
    /// These fields are public so JsonUtility serializes them.
    /// </summary>
    public int Level;
    public int Star;
}
