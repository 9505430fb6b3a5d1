/*
 * Persists a small separate record, holding top scores for a base mode and twelve page counts plus
 * the current monster and skill level, as JSON in its own file. It follows the same pattern as
 * SaveState: Awake makes the first instance main, Start loads the file if present, and SaveGame
 * writes coreGameLightData out.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;


public class SaveStateLight : MonoBehaviour
{
#pragma warning disable
    public static SaveStateLight main;
    private string saveName = "/gamesave_ext.dat";

    [System.Serializable]
    public class GameDataLight
    {
        public int topScore_base;
        public int topScore_pages01;
        public int topScore_pages02;
        public int topScore_pages03;
        public int topScore_pages04;
        public int topScore_pages05;
        public int topScore_pages06;
        public int topScore_pages07;
        public int topScore_pages08;
        public int topScore_pages09;
        public int topScore_pages10;
        public int topScore_pages11;
        public int topScore_pages12;

        public int currentMonster;
        public int currentSkillLevel;
    }
    public GameDataLight coreGameLightData = new GameDataLight();

    private void Awake()
    {
        if(main == null)
            main = this;
    }

    public void SaveGame()
    {
        // Copies each field into a fresh object before serializing, so the file holds exactly
        // these fifteen fields.
        GameDataLight data = new GameDataLight();
        data.topScore_base = coreGameLightData.topScore_base;
        data.topScore_pages01 = coreGameLightData.topScore_pages01;
        data.topScore_pages02 = coreGameLightData.topScore_pages02;
        data.topScore_pages03 = coreGameLightData.topScore_pages03;
        data.topScore_pages04 = coreGameLightData.topScore_pages04;
        data.topScore_pages05 = coreGameLightData.topScore_pages05;
        data.topScore_pages06 = coreGameLightData.topScore_pages06;
        data.topScore_pages07 = coreGameLightData.topScore_pages07;
        data.topScore_pages08 = coreGameLightData.topScore_pages08;
        data.topScore_pages09 = coreGameLightData.topScore_pages09;
        data.topScore_pages10 = coreGameLightData.topScore_pages10;
        data.topScore_pages11 = coreGameLightData.topScore_pages11;
        data.topScore_pages12 = coreGameLightData.topScore_pages12;
        data.currentMonster = coreGameLightData.currentMonster;
        data.currentSkillLevel = coreGameLightData.currentSkillLevel;
        File.WriteAllText(Application.persistentDataPath + saveName, JsonUtility.ToJson(data));
    }

    public bool LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            GameDataLight data = JsonUtility.FromJson<GameDataLight>(File.ReadAllText(Application.persistentDataPath + saveName));
            // A loaded record replaces coreGameLightData as a whole.
            coreGameLightData = data;
        }
        else
        {
            Debug.LogError("No save data found!");
            return false;
        }
        return true;
    }

    public void ClearSave()
    {
        // File.Delete raises no error when the file is absent, so no existence check comes first.
        File.Delete(Application.persistentDataPath + saveName);
    }

    public bool HasSave()
    {
        return File.Exists(Application.persistentDataPath + saveName);
    }

    public void Start()
    {
        // The result is ignored, so a missing file logs an error and keeps the zeroed defaults.
        LoadGame();
    }
}
