/*
 * Dialogue for the general NPC, set up per level by the level_2_1 and level_3_2 flags. It follows
 * the same pattern as the other NPCs: close the bubble, show the player's line, rebind the
 * delegates, then reopen. Its answers hand off to the Quest_2_1 and Quest_3_2 objects in the
 * scene.
 */
using UnityEngine;

public class SirButterKnifeCommunication : NPCCommunication
{
    public bool level_2_1;
    public bool level_3_2;

    void Start()
    {
        // If both flags are set, level_2_1 takes priority.
        if (level_2_1)
        {
            myFirstDelegate = CountMeIn;
            mySecondDelegate = GoodLuck;
        }
        else if (level_3_2)
        {
            myText.text = "Oh Sir PastryFork,\nI'm glad you're well.\nWe sure got ambushed by those nasty monsters.\nWe need to stick to eachother. Else it'll be the end of us.";
            myFirstDelegate = Yeah;
            options = 1;
            firstOptionText.text = "Yeah";
        }
    }

    public void OkaySir()
    {
        ClosingBubble();

        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Yes General!", 2f);
        FindObjectOfType<Quest_2_1>().HelpButterKnife();
        Invoke("StopSpeaking", 2f);
    }

    public void CountMeIn()
    {
        ClosingBubble();

        FindObjectOfType<PlayerCanvas>().PlayerSpeak("General, \n \nI'll give you a hand.", 3f);
        myText.text = "We'll head out at dusk, \n \nBe sure to bring everything you need.";

        firstOptionText.text = "Yes Sir";
        options = 1;

        myFirstDelegate = OkaySir;

        // Reopens the bubble just after the 3 second player line ends, now with only the Yes Sir
        // option.
        Invoke("StartDiscussion", 3.01f);
    }

    public void No()
    {
        ClosingBubble();

        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Sorry General, \n\nBut I think I would prefer to do something else.", 3f);
        Invoke("StopSpeaking", 3f);
    }

    public void GoodLuck()
    {
        ClosingBubble();

        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Good luck with that, \n\nThink I'll go somewhere else. \n\nSee if anybody needs me.", 3f);
        Invoke("StopSpeaking", 3f);
    }

    public void Yeah()
    {
        ClosingBubble();

        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Yeah I'm glad to have found you back Sir Butterknife.\nThose creatures really gave use a hard time.", 4f);
        // No StopSpeaking is scheduled, so speaking stays set and E does not reopen this dialogue.
        FindObjectOfType<Quest_3_2>().JoinSirButterKnife();
    }
}
