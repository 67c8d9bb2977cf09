/*
 * Plays out conversations with the talking characters. Pressing E near one opens its bubble and
 * choice buttons, and the test picks answers by calling ExecuteFirstDelegate or
 * ExecuteSecondDelegate. The hero's reply appears in the PlayerCanvas bubble, and the waits of
 * about 2.5 to 6 s after each answer cover that reply before the next press. Some answers end a
 * quest by writing to the SaveSystem, so those tests also place the matching quest subclass and
 * other characters of that level alongside the speaker.
 */
using UnityEngine;
using Xunit;

public class TalkTests : EngineTest
{
    [Fact]
    public void ENearACharacterOpensItsChoicesAndStopsTheHeroUntilHisLineIsSaid()
    {
        Player hero = Scenes.Hero(0, 0);
        // With options set to 2, only the first two choice buttons show.
        var king = Npc<KingCommunication>(.5f, k => { k.level_2_1 = true; k.options = 2; });
        var quest = Quest<Quest>();
        Engine.Step();
        Press(KeyCode.E);
        Assert.True(king.textBubble.activeSelf);
        Assert.Equal((true, true, false), (king.firstChoice.activeSelf, king.secondChoice.activeSelf, king.thirdChoice.activeSelf));
        // The hero cannot move while choosing. After the answer his reply shows, and about 3 s
        // later his bubble hides and movement returns.
        Assert.False(hero.movementAllowed);
        king.ExecuteFirstDelegate();
        var bubble = Object.FindObjectOfType<PlayerCanvas>();
        Assert.False(king.textBubble.activeSelf);
        Assert.True(bubble.myBubble.activeSelf);
        Assert.StartsWith("Yes King", bubble.myText.text);
        Engine.Run(3.02f);
        Assert.False(bubble.myBubble.activeSelf);
        Assert.True(hero.movementAllowed);
        // The hero's bubble follows him at its offset.
        Assert.Equal((Vector2)hero.transform.position + bubble.offset, (Vector2)bubble.transform.position);
        // E is ignored while cantSpeak is set, and also while the quest's levelDone is true; once
        // that is cleared, E opens the bubble again.
        king.cantSpeak = true;
        Press(KeyCode.E);
        king.cantSpeak = false;
        quest.levelDone = true;
        Press(KeyCode.E);
        Assert.False(king.textBubble.activeSelf);
        quest.levelDone = false;
        Press(KeyCode.E);
        Assert.True(king.textBubble.activeSelf);
        // Moving the hero 5 units away closes the bubble within 0.04 s.
        hero.transform.position = new Vector3(5, 0, 0);
        Engine.Run(.04f);
        Assert.False(king.textBubble.activeSelf);
    }

    [Fact]
    public void KingsNightWatchEndsQuest2_1AfterANo()
    {
        SaveSystem save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        var king = Npc<KingCommunication>(.5f, k => k.level_2_1 = true);
        var quest = Quest<Quest_2_1>();
        Engine.Step();
        Press(KeyCode.E);
        king.ExecuteFirstDelegate();
        Engine.Run(3.02f);
        // On the second talk the king offers "Yes my lord." and "No my lord."; a no leaves the
        // quest running, and yes on the third talk ends Quest_2_1 with slot 4.
        Press(KeyCode.E);
        Assert.Equal(("Yes my lord.", "No my lord."), (king.firstOptionText.text, king.secondOptionText.text));
        king.ExecuteSecondDelegate();
        Engine.Run(3.02f);
        Assert.False(quest.levelDone);
        Press(KeyCode.E);
        king.ExecuteFirstDelegate();
        Assert.True(save.levels[4] && save.levelCompleted[1] && quest.endGamePanel.activeSelf);
    }

    [Fact]
    public void KingExpelsTheHeroWhoSaysScrewYou()
    {
        Player hero = Scenes.Hero(0, 0);
        var king = Npc<KingCommunication>(.5f, k => k.level_2_1 = true);
        Quest<Quest>();
        Engine.Step();
        Press(KeyCode.E);
        // Answering with the second choice leads to a "Fine!" follow-up, and taking it turns the
        // hero bad.
        king.ExecuteSecondDelegate();
        Engine.Run(3.02f);
        Assert.True(king.textBubble.activeSelf);
        Assert.Equal("Fine!", king.firstOptionText.text);
        king.ExecuteFirstDelegate();
        Assert.True(hero.badGuy);
    }

    [Fact]
    public void AlchemistTalkLeadsToHelpingHimInQuest2_1()
    {
        SaveSystem save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        Npc<KingCommunication>(10);
        var alchemist = Npc<AlchemistCommunication>(.5f);
        Quest<Quest_2_1>();
        Engine.Step();
        // The alchemist's first two talks each give a fixed reply; the third ends with three
        // choices, and "Sure" completes level 1 through slot 13.
        foreach (string answer in new[] { "Hum okay...", "Okay Okay I'll leave you alone!" })
        {
            Press(KeyCode.E);
            alchemist.ExecuteFirstDelegate();
            Assert.Equal(answer, Object.FindObjectOfType<PlayerCanvas>().myText.text);
            Engine.Run(2.52f);
        }
        Press(KeyCode.E);
        alchemist.ExecuteFirstDelegate();
        Engine.Run(3.02f);
        Assert.True(alchemist.thirdChoice.activeSelf);
        Assert.Equal(("Sure", "Eh no thanks", "help with?"), (alchemist.firstOptionText.text, alchemist.secondOptionText.text, alchemist.thirdOptionText.text));
        alchemist.ExecuteFirstDelegate();
        Assert.True(save.levels[13] && save.levelCompleted[1]);
    }

    [Fact]
    public void AlchemistSendsTheHeroAwayAfterNevermind()
    {
        Scenes.Hero(0, 0);
        var alchemist = Npc<AlchemistCommunication>(.5f);
        Quest<Quest>();
        Engine.Step();
        Press(KeyCode.E);
        alchemist.ExecuteFirstDelegate();
        Engine.Run(2.52f);
        Press(KeyCode.E);
        alchemist.ExecuteFirstDelegate();
        Engine.Run(2.52f);
        Press(KeyCode.E);
        // After the two fixed replies, the second choice leads to "Fine", and the next talk's
        // first answer gives the "Whatever" reply.
        alchemist.ExecuteSecondDelegate();
        Assert.Equal("Fine", alchemist.firstOptionText.text);
        Engine.Run(3.52f);
        Press(KeyCode.E);
        alchemist.ExecuteFirstDelegate();
        Assert.StartsWith("Whatever", Object.FindObjectOfType<PlayerCanvas>().myText.text);
    }

    [Fact]
    public void MeatMalletTalkRepeatsOhISeeAndHisUpgradePanelLocksMovementUntilClosed()
    {
        Player hero = Scenes.Hero(0, 0);
        // The upgrade panel is a fresh object supplied here.
        var smith = Npc<MrMeatMalletCommunication>(.5f, m => { m.level_2_1 = true; m.options = 3; m.upgradePanel = Scenes.Create("UpgradePanel"); });
        Quest<Quest>();
        Engine.Step();
        Assert.False(smith.upgradePanel.activeSelf);
        Press(KeyCode.E);
        smith.ExecuteFirstDelegate();
        Engine.Run(6.04f);
        // After the first exchange the bubble comes back with the third choice hidden even though
        // options is 3.
        Assert.True(smith.textBubble.activeSelf && !smith.thirdChoice.activeSelf);
        smith.ExecuteFirstDelegate();
        Engine.Run(3.02f);
        Assert.Equal("Oh I See", smith.firstOptionText.text);
        // Each further talk answers "Oh ok".
        for (int talk = 0; talk < 2; talk++)
        {
            smith.ExecuteFirstDelegate();
            Engine.Run(3.02f);
            Press(KeyCode.E);
            Assert.Equal("Oh ok", smith.firstOptionText.text);
        }
        // The upgrade panel locks movement; CloseUpgrade hides it, ends speaking and gives
        // movement back.
        smith.SetActiveUpgrade();
        Assert.True(smith.upgradePanel.activeSelf);
        Assert.False(hero.movementAllowed);
        smith.CloseUpgrade();
        Assert.False(smith.upgradePanel.activeSelf || smith.speaking);
        Assert.True(hero.movementAllowed);
    }

    [Fact]
    public void SirButterKnifeTakesTheHeroOnHisExpeditionOrJoinsHimInLevel3_2()
    {
        SaveSystem save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        Npc<KingCommunication>(10);
        var knight = Npc<SirButterKnifeCommunication>(.5f, b => b.level_2_1 = true);
        Quest<Quest_2_1>();
        Engine.Step();
        Press(KeyCode.E);
        knight.ExecuteFirstDelegate();
        Engine.Run(3.02f);
        // In level 2_1, "Yes Sir" completes level 1 through slot 5.
        Assert.Equal("Yes Sir", knight.firstOptionText.text);
        knight.ExecuteFirstDelegate();
        Assert.True(save.levels[5] && save.levelCompleted[1]);
        Restart();
        save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        knight = Npc<SirButterKnifeCommunication>(.5f, b => b.level_3_2 = true);
        Quest<Quest_3_2>();
        Engine.Step();
        Press(KeyCode.E);
        // In level 3_2 the knight offers "Yeah" on the first talk, and taking it unlocks slot 11
        // and completes level 5.
        Assert.Equal("Yeah", knight.firstOptionText.text);
        knight.ExecuteFirstDelegate();
        Assert.True(save.levels[11] && save.levelCompleted[5]);
    }

    [Fact]
    public void CountessAsksAgainAfterNotTellingAndJoinsFiveSecondsAfterTheHeroNamesHimself()
    {
        SaveSystem save = Scenes.SaveSystem();
        Player hero = Scenes.Hero(0, 0);
        Npc<SirButterKnifeCommunication>(10);
        var countess = Npc<CountessChopStick>(.5f, c => c.level_3_2 = true);
        var quest = Quest<Quest_3_2>();
        Engine.Step();
        Press(KeyCode.E);
        countess.ExecuteFirstDelegate();
        Engine.Run(3.02f);
        Assert.Equal((true, true), (countess.firstChoice.activeSelf, countess.secondChoice.activeSelf));
        // "Not telling" closes the countess's bubble, frees the hero about 2 s later and leaves
        // the quest running.
        countess.ExecuteSecondDelegate();
        Assert.Equal("Not telling", Object.FindObjectOfType<PlayerCanvas>().myText.text);
        Assert.False(countess.textBubble.activeSelf);
        Engine.Run(2.02f);
        Assert.True(hero.movementAllowed);
        Assert.False(quest.levelDone);
        Press(KeyCode.E);
        Assert.True(countess.textBubble.activeSelf);
        Assert.EndsWith("I asked first!", countess.myText.text);
        Assert.Equal((true, true), (countess.firstChoice.activeSelf, countess.secondChoice.activeSelf));
        Assert.Equal("I'm Sir PastryFork", countess.firstOptionText.text);
        countess.ExecuteFirstDelegate();
        // After the hero names himself, slot 12 is still locked at 4.9 s and unlocked by 5.1 s,
        // completing level 5.
        Engine.Run(4.9f);
        Assert.False(save.levels[12]);
        Engine.Run(.2f);
        Assert.True(save.levels[12] && save.levelCompleted[5]);
    }
}
