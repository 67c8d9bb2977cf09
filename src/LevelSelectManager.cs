/*
 * Runs the level-select screen. Awake copies SaveSystem's per-level unlocked and completed flags
 * onto the button array. Clicking a button copies its texts and scene name into the info panel,
 * and LoadLevel loads that scene. The option handlers change SaveSystem's camera-follow and volume
 * settings and save them at once, and cameraCheck shows gray when constant follow is on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {

    public string levelToLoad;
    public Image cameraCheck;

    private SaveSystem saveSystem;

    public GameObject optionPanel;
    public GameObject instructionPanel;
    public GameObject levelInfoPanel;
    public Text selectedLevelNumber;
    public Text selectedLevelName;
    public Text selectedLevelDescription;
    public GameObject loadButton;
    /// <summary>
    /// Button i is paired with SaveSystem.levels[i] and levelCompleted[i], so both arrays need at
    /// least as many entries as there are buttons.
    /// </summary>
    public LevelSelectButton[] buttons;

    private void Awake()
    {
        saveSystem = FindObjectOfType<SaveSystem>();
        // Because this runs in Awake, it sets the flags before each button's Start calls
        // UpdateColor.
        UpdateLevelMap();
    }

    private void Start()
    {
        if (FindObjectOfType<SaveSystem>().cameraConstantFollow)
        {
            cameraCheck.color = Color.gray;
        }
        else
        {
            cameraCheck.color = Color.white;
        }
    }


    public void UpdateLevelMap()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (saveSystem.levels[i])
            {
                // A locked level's button is hidden, and its completed flag is left as it was.
                buttons[i].gameObject.SetActive(true);
                if (saveSystem.levelCompleted[i])
                {
                    buttons[i].completed = true;
                }
                else
                {
                    buttons[i].completed = false;
                }
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
            }
            // unlocked is copied for every button, so OnMouseDown can ignore locked ones.
            buttons[i].unlocked = saveSystem.levels[i];
            buttons[i].UpdateColor();
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    #region - UI
    public void ToggleOptionPanel()
    {
        optionPanel.SetActive(!optionPanel.activeInHierarchy);
    }

    public void ToggleInstructionPanel()
    {
        instructionPanel.SetActive(!instructionPanel.activeInHierarchy);
    }

    public void ResetSave()
    {
        // Clearing the scene name and hiding the panel drops any level chosen before the reset.
        levelToLoad = string.Empty;
        levelInfoPanel.SetActive(false);
        FindObjectOfType<SaveSystem>().ResetSave();
    }

    public void UpdateInfoPanel(LevelSelectButton currentButton)
    {
        if (!levelInfoPanel.activeInHierarchy)
        {
            levelInfoPanel.SetActive(true);
        }
        if (currentButton.endLevel == true)
        {
            // End-level entries show their info but hide the load button, so they cannot be
            // started from here.
            loadButton.SetActive(false);
        }
        else
        {
            loadButton.SetActive(true);
        }
        selectedLevelDescription.text = currentButton.levelDescription;
        selectedLevelName.text = currentButton.levelName;
        selectedLevelNumber.text = currentButton.levelNumber;
        // LoadLevel uses the scene name stored from the last button that was clicked.
        levelToLoad = currentButton.levelToLoad;
    }

    public void LoadLevel()
    {
        SceneManager.LoadScene(levelToLoad);
    }

    public void ChangeCameraFollow()
    {
        // Each FindObjectOfType call searches the scene again. The flag is flipped, shown in
        // cameraCheck, then saved.
        FindObjectOfType<SaveSystem>().cameraConstantFollow = !FindObjectOfType<SaveSystem>().cameraConstantFollow;
        if (FindObjectOfType<SaveSystem>().cameraConstantFollow)
        {
            cameraCheck.color = Color.gray;
        }
        else
        {
            cameraCheck.color = Color.white;
        }
        FindObjectOfType<SaveSystem>().Save();
    }

    public void ChangeMusic(float change)
    {
        // The change is added as given, so 0.5 plus -0.1 gives 0.4. That value is saved, and
        // UpdateSound then copies it to the music's AudioSource.
        FindObjectOfType<SaveSystem>().volume += change;
        FindObjectOfType<SaveSystem>().Save();
        FindObjectOfType<MusicManager>().UpdateSound();
    }
    #endregion
}
