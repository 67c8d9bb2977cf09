/*
 * Holds the levelDone flag that Player and NPCs check; LoadNextLevel goes to the level select
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour
{
    public GameObject endGamePanel;
    public Text endGameText;
    public string nextLevel;

    public bool levelDone;

    public void LoadNextLevel()
    {
        FindObjectOfType<LevelManager>().LoadLevel("LevelSelectScreen");
    }
}
