/*
 * Scripted dialogue for the blacksmith NPC, built on NPCCommunication's three choice delegates.
 * Each answer handler closes the NPC bubble, shows the player's line through PlayerCanvas, then
 * rewrites the NPC text, option count and delegates for the next exchange. Handlers either reopen
 * the bubble with StartDiscussion just after the player's line expires, or schedule StopSpeaking
 * so E can start it again. The upgrade panel freezes player movement while it is open.
 */
using UnityEngine;

public class MrMeatMalletCommunication : NPCCommunication
{
    public bool level_2_1;

    public GameObject upgradePanel;

    void Start()
    {
        // Only the level_2_1 setup binds the three opening answers; otherwise no delegates are
        // assigned here.
        if (level_2_1)
        {
            myFirstDelegate = WhoAreYou;
            mySecondDelegate = ImFine;
            myThirdDelegate = NotGreat;
        }

        // The panel starts hidden so the first SetActiveUpgrade call opens it.
        upgradePanel.SetActive(false);
    }

    public void ImFine()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("I'm doing fine, but I still need to understand what the hell is happening.", 6f);
        // The bubble is not reopened here; the forging question appears when the player presses E
        // again after StopSpeaking.
        Invoke("StopSpeaking", 6.1f);

        myText.text = "Hey buddy,\nNeed any forging?";
        options = 2;
        firstOptionText.text = "Sure";
        secondOptionText.text = "No thanks";

        myFirstDelegate = Yes;
        mySecondDelegate = No;
    }

    public void NotGreat()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Not that great...\nI had to woke in the middle of the night to kill some of my own peasants who were in a complete frenzy.", 6f);
        Invoke("StopSpeaking", 6.1f);

        myText.text = "Hey buddy,\nNeed any forging?";
        options = 2;
        firstOptionText.text = "Sure";
        secondOptionText.text = "No thanks";

        myFirstDelegate = Yes;
        mySecondDelegate = No;
    }

    public void WhoAreYou()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Excuse me sir, I'm having some memory problems, probably due to last night. \nWho are you again?", 6f);
        myText.text = "I'm Mr.Meat Mallet of course!\nThe blacksmith!\nYou air head ahahah.\nNeed any forging?";
        options = 2;

        myFirstDelegate = Yes;
        mySecondDelegate = No;

        firstOptionText.text = "Yeah Sure";
        secondOptionText.text = "No Thanks";

        // Reopens just after the 6 second player line ends. speaking stays set, so E cannot
        // interrupt in the meantime.
        Invoke("StartDiscussion", 6.02f);
    }

    public void Yes()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Oh yeah, that could be handy.\nWhat can you do for me?", 3f);
        myText.text = "Sorry but the creator haven't gave me my barrel to quench yet. Maybe in a later build.";
        options = 1;

        myFirstDelegate = OhOk;
        firstOptionText.text = "Oh I See";

        Invoke("StartDiscussion", 3.01f);
    }

    public void No()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("No thanks MeatMallet.\nMaybe later.\nI'll be going now.", 3f);
        Invoke("StopSpeaking", 3.1f);
    }

    public void OhOk()
    {
        ClosingBubble();
        FindObjectOfType<PlayerCanvas>().PlayerSpeak("Oh I see,\nHope the creator find some time to give you a barrel soon then.", 3f);
        Invoke("StopSpeaking", 3.01f);
        myText.text = "Still no barrel sorry about that. Really can't forge without it. You know for quenching.";
        firstOptionText.text = "Oh ok";
        options = 1;
        // OhOk rebinds itself, so every later visit repeats this exchange.
        myFirstDelegate = OhOk;
    }

    public void CloseUpgrade()
    {
        // Acts only while the panel is open, so it can close the panel but never open it.
        if (upgradePanel.activeInHierarchy)
            SetActiveUpgrade();
    }

    public void SetActiveUpgrade()
    {
        // Toggle, then read the new state: open freezes the player, while closed restores movement
        // and ends the conversation.
        upgradePanel.SetActive(!upgradePanel.activeInHierarchy);
        if (upgradePanel.activeInHierarchy)
            FindObjectOfType<Player>().movementAllowed = false;
        if (!upgradePanel.activeInHierarchy)
        {
            FindObjectOfType<Player>().movementAllowed = true;
            StopSpeaking();
        }
    }
}
