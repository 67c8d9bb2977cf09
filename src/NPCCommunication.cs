/*
 * Base class for talking NPCs. A trigger collider tracks whether the player is near, and pressing
 * E opens the text bubble. UI buttons call the Execute methods, which run the handlers that
 * subclasses bound to the three delegates. The speaking flag blocks a new E press until
 * StopSpeaking clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCCommunication : MonoBehaviour
{
    public delegate void FirstDelegate();
    public delegate void SecondDelegate();
    public delegate void ThirdDelegate();

    public FirstDelegate myFirstDelegate;
    public SecondDelegate mySecondDelegate;
    public ThirdDelegate myThirdDelegate;

    /// <summary>
    /// Choice buttons StartDiscussion shows: 1 to 3 shows that many, above 3 hides all, and 0 or
    /// less leaves them as they were.
    /// </summary>
    public int options;

    public bool speaking;
    public GameObject firstChoice;
    public GameObject secondChoice;
    public GameObject thirdChoice;

    public Text firstOptionText;
    public Text secondOptionText;
    public Text thirdOptionText;

    public GameObject textBubble;
    public Text myText;

    public bool playerClose;
    public bool cantSpeak;

    void Start()
    {
        speaking = false;
    }

    private void Update()
    {
        // Quest is looked up only after the key test passes, so the search does not run every
        // frame.
        if(Input.GetKeyDown(KeyCode.E) && playerClose && !speaking)
        {
            if (!FindObjectOfType<Quest>().levelDone && !cantSpeak)
            {
                speaking = true;
                StartDiscussion();
            }

            
        }
        else if (textBubble.activeInHierarchy && !playerClose)
        {
            // Leaving range hides an open bubble.
            textBubble.SetActive(false);
        }
    }

    public void ClosingBubble()
    {
        textBubble.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only a Player on the collider's own object counts, not one on a parent.
        if (other.GetComponent<Player>())
        {
            playerClose = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Player>())
        {
            playerClose = false;
        }
    }

    public void StartDiscussion()
    {
        if(options > 3)
        {
            firstChoice.SetActive(false);
            secondChoice.SetActive(false);
            thirdChoice.SetActive(false);
        }
        else if(options > 2)
        {
            firstChoice.SetActive(true);
            secondChoice.SetActive(true);
            thirdChoice.SetActive(true);
        }
        else if(options > 1)
        {
            firstChoice.SetActive(true);
            secondChoice.SetActive(true);
            thirdChoice.SetActive(false);
        }
        else if (options > 0)
        {
            firstChoice.SetActive(true);
            secondChoice.SetActive(false);
            thirdChoice.SetActive(false);
        }
        

        // This toggles rather than shows, so handlers close the bubble first for this call to
        // reopen it.
        textBubble.SetActive(!textBubble.activeInHierarchy);
        // This also freezes the player, and PlayerCanvas.SetUnActive gives movement back when the
        // player's line ends.
        FindObjectOfType<Player>().StopMoment();
    }

    public void ExecuteFirstDelegate()
    {
        // Throws if the matching delegate was never assigned.
        myFirstDelegate();
    }

    public void ExecuteSecondDelegate()
    {
        mySecondDelegate();
    }

    public void ExecuteThirdDelegate()
    {
        myThirdDelegate();
    }

    public void StopSpeaking()
    {
        speaking = false;
    }
}
