/*
 * Keeps one LevelManager alive across scene loads and loads scenes by name. A splash-screen
 * instance also loads LevelSelectScreen after timer seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    public static LevelManager instance;
    public bool splashScreen;
    public float timer;

    private void Awake()
    {
        // The first instance claims the static slot, and any later copy destroys its own
        // GameObject.
        if(!instance || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        if(splashScreen)
        {
            Invoke("LoadMenu", timer);
        }
    }

    void LoadMenu()
    {
        LoadLevel("LevelSelectScreen");
    }


    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }
}
