using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class HarvestingFruitJsonConfig : MonoBehaviour
{
    private string anPath;
    private void Awake()
    {
        anPath = Application.persistentDataPath + "/HarvestingFruitJson.Json";
        InitStarManager();
    }
    public void SetJson(int level, int star)
    {
        var a = LoadJson();
        if (a.HarvestingFruitjson[level].Star <= star)
        {
            a.HarvestingFruitjson[level].Star = star;
            SaveJson(a);
        }
    }

    private void InitStarManager()
    {
        if (File.Exists(anPath)) { return; }
        FruitJson Manager = new FruitJson();
        Manager.HarvestingFruitjson = new List<FruitJsonData>();
        for (int j = 0; j < 15; j++)
        {
            FruitJsonData data = new FruitJsonData();
            data.Level = j;
            data.Star = 0;
            Manager.HarvestingFruitjson.Add(data);
        }
        SaveJson(Manager);
    }

    private void SaveJson(FruitJson sm)
    {
        string jsonstr = JsonUtility.ToJson(sm);
        string path = anPath;
        File.WriteAllText(path, jsonstr, Encoding.UTF8);
    }
    public FruitJson LoadJson()
    {

        if (File.Exists(anPath) == false)
        {
            return null;
        }
        string jsonstr = File.ReadAllText(anPath);
        FruitJson d = JsonUtility.FromJson<FruitJson>(jsonstr);
        return d;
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
    public int Level;
    public int Star;
}
