/*
 * A clickable level node on the map. It fetches the LevelSelectManager and sets its fill colour
 * from its flags. A mouse click, ignored over UI or while locked, passes this button to the
 * manager to fill the info panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSelectButton : MonoBehaviour {

    public string levelNumber;
    public string levelName;
    public string levelDescription;
    public string levelToLoad;
    public bool unlocked;
    public bool completed;
    public bool endLevel;
    private LevelSelectManager levelSelectManager;
    public SpriteRenderer myFill;

    private void Start()
    {
        levelSelectManager = FindObjectOfType<LevelSelectManager>();
        UpdateColor();
    }

    private void OnMouseDown()
    {
        // IsPointerOverGameObject keeps clicks on UI panels from reaching the map behind them.
        if (!EventSystem.current.IsPointerOverGameObject() && unlocked)
        {
            levelSelectManager.UpdateInfoPanel(this);
        }
    }

    /// <summary>
    /// endLevel gives red, otherwise completed gives cyan, otherwise unlocked gives white. A
    /// locked, unfinished button keeps whatever colour it had.
    /// </summary>
    public void UpdateColor()
    {
        if (endLevel)
        {
            myFill.color = Color.red;
        }
        else
        {
            if (completed)
            {
                myFill.color = Color.cyan;
            }
            else
            {
                if (unlocked)
                {
                    myFill.color = Color.white;
                }
            }
        }
    }
}
