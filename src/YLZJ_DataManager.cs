using Newtonsoft.Json;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the saved game, read from a JSON file under persistentDataPath on first use.
/// </summary>
public class YLZJ_DataManager : Singleton<YLZJ_DataManager>
{
    public YLZJ_GameData data;

    private string path;

    protected override void Init()
    {
        path = Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json");
        if (File.Exists(path))
        {
            // Replace keeps the skin lists from being appended to the defaults.
            data = JsonConvert.DeserializeObject<YLZJ_GameData>(File.ReadAllText(path), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
        else
        {
            data = new YLZJ_GameData();
        }
    }

    public void SaveByJson()
    {
        File.WriteAllText(path, JsonConvert.SerializeObject(data));
    }

    protected override void UnInit()
    {
    }
}
