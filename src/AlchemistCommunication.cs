/*
 * Drives the alchemist's branching dialogue. Each handler closes the bubble, has the player's
 * canvas show a line and sets the alchemist's reply. It then schedules an inherited method by name
 * with Invoke and rewires the inherited option delegates, labels and options count for the next
 * step. The branches end either at SureHelp, which hands off to Quest_2_1, or at Fine.
 */
using UnityEngine;

public class AlchemistCommunication : NPCCommunication
{

	// Use this for initialization
	void Start ()
    {
        // Only the first option is wired at start, and HumOk replaces it with OkayOkay, so the
        // player must push past two refusals before real choices appear.
        myFirstDelegate = HumOk;
        options = 1;
    }

    public void HumOk()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Hum okay...", 2);
        myText.text = "What, What!!! I told you I'm B-U-S-Y!";
        // StopSpeaking runs 0.5 s after the player's 2-second line. Invoke looks the method up by
        // its name string, so renaming that inherited method gives no compile error here.
        Invoke("StopSpeaking", 2.5f);
        myFirstDelegate = OkayOkay;
        firstOptionText.text = "Okay Okay!";
    }

    public void OkayOkay()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Okay Okay I'll leave you alone!", 2);
        myText.text = "Okay since you really don't seem to be wanting to leave me alone, what is it that you want?";
        Invoke("StopSpeaking", 2.5f);
        options = 2;
        myFirstDelegate = WhoAreYou;
        mySecondDelegate = Nevermind;
        firstOptionText.text = "Who are you";
        secondOptionText.text = "Nevermind";
    }

    public void WhoAreYou()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("I apologize but I don't remember seeing you anywhere before?", 3f);
        myText.text = "I'm the alchemist, but no time, if you like picking your nose in others stuff why don'T you help me?";
        // Unlike the dead-end branches, this one schedules StartDiscussion at 3.01 s, just after
        // the player's 3-second line, and it offers all three choices.
        Invoke("StartDiscussion", 3.01f);
        options = 3;
        firstOptionText.text = "Sure";
        secondOptionText.text = "Eh no thanks";
        thirdOptionText.text = "help with?";
        myFirstDelegate = SureHelp;
        mySecondDelegate = NoHelp;
        myThirdDelegate = HelpWithWhat;
    }

    public void Nevermind()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Nevermind, you're way too grumpy for me to talk to you.", 3f);
        myText.text = "Well what is it again! Go play somewhere else!";
        Invoke("StopSpeaking", 3.5f);
        options = 1;
        firstOptionText.text = "Fine";
        myFirstDelegate = Fine;
    }



    public void SureHelp()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Yeah sure whatever you need help with I'll do.", 3f);
        myText.text = "Good, Good";
        Invoke("StopSpeaking", 3.5f);
        options = 1;
        // No delegates or labels are reassigned, so accepting leaves the next step to Quest_2_1.
        // There must be a Quest_2_1 in the scene, because FindObjectOfType returns null when none
        // exists.
        FindObjectOfType<Quest_2_1>().HelpTheAlchemist();
    }

    public void NoHelp()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak( "No thanks, whatever you need I guess you'll be fine by yourself.", 3f);
        myText.text = "Well what is it again! Go play somewhere else!";
        Invoke("StopSpeaking", 3.5f);
        options = 1;
        firstOptionText.text = "Fine";
        myFirstDelegate = Fine;
    }

    public void HelpWithWhat()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Help you with what?\nWhat do you do?\nWhat do you need help with?", 3f);
        // This question drops back to two options that reuse the same SureHelp and NoHelp handlers
        // as WhoAreYou.
        Invoke("StartDiscussion", 3.01f);
        myText.text = "Ah you and your questions....\nI'm the alchemist!!!\nThere's somehting happening with the table world, so I'm doing research!\nSo you in?";
        options = 2;
        myFirstDelegate = SureHelp;
        mySecondDelegate = NoHelp;
        firstOptionText.text = "Sure";
        secondOptionText.text = "No way!";
    }

    public void Fine()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Whatever, I don't even know why I tried to speak with you again!", 3f);
        // Fine sets no new reply or delegates, so afterwards the first option still points at
        // Fine.
        Invoke("StopSpeaking", 3.5f);
    }
}
