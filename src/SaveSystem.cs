/*
 * Keeps one persistent holder of progress and settings and mirrors it to a JSON file. Awake keeps
 * the first instance across scene loads and destroys later copies. Start loads the file, and Save
 * writes the current fields through PlayerData. Load also asks a LevelSelectManager, if one
 * exists, to redraw its map.
 */
using UnityEngine;
using System.IO;

public class SaveSystem : MonoBehaviour {
    public bool[] levels;
    public bool[] levelCompleted;
    public int golds;
    public bool cameraConstantFollow;

    public static SaveSystem instance;

    public float volume;

    void Awake() {
        if (!instance || instance == this) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
        }
    }

    void Start() {
        Load();
    }

    public void Save() {
        PlayerData playerData = new PlayerData();

        // Arrays are reference types, so PlayerData shares these arrays rather than copying them.
        playerData.levels = levels;
        playerData.levelCompleted = levelCompleted;

        playerData.golds = golds;
        playerData.constantCameraFollow = cameraConstantFollow;

        playerData.volume = volume;

        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(playerData));
    }

    public void Load() {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")) {
            PlayerData loadedData = null;
            try {
                loadedData = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
            } catch (System.ArgumentException) {
            }

            if (loadedData != null) {
                levels = loadedData.levels;
                levelCompleted = loadedData.levelCompleted;
                golds = loadedData.golds;
                volume = loadedData.volume;
                cameraConstantFollow = loadedData.constantCameraFollow;
            }
        }

        if (FindObjectOfType<LevelSelectManager>()) {
            FindObjectOfType<LevelSelectManager>().UpdateLevelMap();
        }

    }

    public void ResetSave() {
        // levelCompleted is indexed with the length of levels, so it must be at least as long;
        // cameraConstantFollow is left unchanged.
        for (int i = 0; i < levels.Length; i++) {
            levels[i] = false;
            levelCompleted[i] = false;
        }
        levels[0] = true;
        golds = 0;
        volume = .5f;
        Save();
        Load();
    }

}

[System.Serializable]
class PlayerData {
    public bool[] levels;
    public bool[] levelCompleted;
    public int golds;
    public bool constantCameraFollow;
    public float volume;
}
