/*
 * Runs the countess's dialogue only when level_3_2 is set. Start opens with one question, and
 * WhoAreYou then offers two answers. Giving the name schedules JoinCountess, which calls
 * Quest_3_2's JoinCountessChopStick, while refusing just ends the talk.
 */
using UnityEngine;

public class CountessChopStick : NPCCommunication
{
    public bool level_3_2;

    private void Start()
    {
        // Without the flag, nothing is wired in this class.
        if (level_3_2)
        {
            myText.text = "Who are you?\n\nWhat are you doing here!";
            options = 1;
            myFirstDelegate = WhoAreYou;
            firstOptionText.text = "Who are you";
        }
    }

    public void WhoAreYou()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Wait who are you?", 3.0f);
        myText.text = "I'm countess Chopstick from the teapot kingdom.\n\n But Wait I asked first!";
        // The reply appears through StartDiscussion at 3.01 s, just after the player's 3-second
        // line.
        Invoke("StartDiscussion", 3.01f);
        firstOptionText.text = "I'm Sir PastryFork";
        secondOptionText.text = "Not telling";
        myFirstDelegate = Im;
        mySecondDelegate = NotTelling;
        options = 2;
    }

    public void Im()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("I'm Sir PastryFork,\n\nA vassal of the King Splayd from the small cup kingdom", 4f);
        Invoke("StartDiscussion", 4.01f);
        myText.text = "Oh I see,\nThen as the Countess of the Teapot Kindom,\nI ask you sir to take me to your king right away.";
        // JoinCountess runs at 5 s, after StartDiscussion at 4.01 s has shown the countess's
        // reply.
        Invoke("JoinCountess", 5);
        options = 5;
    }

    public void NotTelling()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Not telling", 2f);
        Invoke("StopSpeaking", 2f);
    }

    public void JoinCountess()
    {
        FindObjectOfType<Quest_3_2>().JoinCountessChopStick();
    }
}
