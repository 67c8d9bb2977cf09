/*
 * Runs the king's dialogue when level_2_1 is set. The first option leads through YesSir to a
 * night-watch choice, where accepting calls Quest_2_1's TakePartInTheNightWatch. The second option
 * leads through ScrewYou to Fine, which sets the Player's badGuy flag. Each handler closes the
 * bubble, shows the player's line and schedules an inherited method by name.
 */
using UnityEngine;

public class KingCommunication : NPCCommunication {

    public bool level_2_1;

	// Use this for initialization
	void Start ()
    {
        // Only the two delegates are wired here, and this class sets no labels or options count
        // until a reply.
        if (level_2_1)
        {
            myFirstDelegate = YesSir;
            mySecondDelegate = ScrewYou;
        }
    }

    public void ScrewYou()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Screw You. \n I'm going to create my own kingdom. \n With black jack and hookers.", 3);
        myText.text = "Fine then! \n\n I expel you from this kingdom, you are no longer my vassal!";
        myFirstDelegate = Fine;
        options = 1;
        firstOptionText.text = "Fine!";
        // StartDiscussion at 3.01 s follows the player's 3-second line and offers the single Fine
        // option.
        Invoke("StartDiscussion", 3.01f);
    }

    public void Fine()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Fine!", 0.5f);
        // Setting badGuy is this branch's only lasting effect in this class.
        FindObjectOfType<Player>().badGuy = true;
        Invoke("StopSpeaking", 0.5f);
    }

    public void YesSir()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Yes King Splayd. \n \nI'll protect the kingdom.", 3);
        myText.text = "Would you like to be part of the night watch? \n\n We need more guards to defend the village.";
        myFirstDelegate = TakePartInTheNigthWatch;
        mySecondDelegate = DontTakePartInTheNightWatch;
        options = 2;
        firstOptionText.text = "Yes my lord.";
        secondOptionText.text = "No my lord.";
        Invoke("StopSpeaking", 3.0f);
    }

    public void OkaySir()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("I'm on my way!", 2);
        Invoke("StopSpeaking", 2.0f);
    }

    public void TakePartInTheNigthWatch()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Yes my king, \n\nI'll be protecting the kingdom tonight" ,3);
        // This needs a Quest_2_1 in the scene.
        FindObjectOfType<Quest_2_1>().TakePartInTheNightWatch();
        Invoke("StopSpeaking", 3);
    }

    public void DontTakePartInTheNightWatch()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("I think my capacities would be more useful elsewhere, my king.", 3);
        Invoke("StopSpeaking", 3);
    }
}
