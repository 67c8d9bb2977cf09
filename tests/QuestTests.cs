/*
 * Checks each level's Quest subclass: which ending it picks, when it fires, and which save slots
 * it unlocks and marks complete. Each test places the hero, enemies or talking characters,
 * destroys some of them, runs the engine, then reads the SaveSystem and the quest's end panel.
 * Restart gives the second and third scenarios a fresh scene, and reading the save file confirms
 * that a finished quest is written out.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class QuestTests : EngineTest
{
    [Fact]
    public void Quest1_1EndsTwoSecondsAfterTheEnemiesOrTheHeroAreGone()
    {
        SaveSystem save = Scenes.SaveSystem();
        Player hero = Scenes.Hero(0, 0);
        Enemies enemy = Scenes.Enemy(30, 0);
        var quest = Quest<Quest_1_1>();
        quest.completionRate = .5f;
        Engine.Step();
        // With the enemy gone, levelDone is set within 1 s, but the end panel only appears between
        // 1 and 3 s.
        Object.Destroy(enemy.gameObject);
        Engine.Run(1);
        Assert.True(quest.levelDone);
        Assert.False(quest.endGamePanel.activeSelf);
        Engine.Run(2);
        Assert.True(quest.endGamePanel.activeSelf);
        Assert.StartsWith("You successfully", quest.endGameText.text);
        // Winning unlocks slot 1 and completes level 0, leaving slot 2 locked; the file shows the
        // same.
        Assert.True(save.levels[1] && save.levelCompleted[0] && !save.levels[2]);
        Assert.Contains("\"levels\":[true,true,false", File.ReadAllText(savePath));
        Restart();
        save = Scenes.SaveSystem();
        Scenes.Enemy(30, 0);
        hero = Scenes.Hero(0, 0);
        Quest<Quest_1_1>();
        Engine.Step();
        // The hero's death takes the other branch: slot 2 unlocks instead of slot 1, and level 0
        // still counts as complete.
        Object.Destroy(hero.gameObject);
        Engine.Run(3);
        Assert.True(save.levels[2] && save.levelCompleted[0] && !save.levels[1]);
    }

    [Fact]
    public void Quest2_1KingDeathUnlocksSlot3AndTheFirstEndingStands()
    {
        SaveSystem save = Scenes.SaveSystem();
        Player hero = Scenes.Hero(0, 0);
        var king = Npc<KingCommunication>(5);
        var quest = Quest<Quest_2_1>();
        Engine.Step();
        // The king's death unlocks slot 3 and completes level 1; the hero dying afterwards does
        // not replace the ending text.
        Object.Destroy(king.gameObject);
        Engine.Run(1);
        Assert.True(save.levels[3] && save.levelCompleted[1]);
        Object.Destroy(hero.gameObject);
        Engine.Run(1);
        Assert.StartsWith("The King", quest.endGameText.text);
        Restart();
        save = Scenes.SaveSystem();
        hero = Scenes.Hero(0, 0);
        Npc<KingCommunication>(5);
        quest = Quest<Quest_2_1>();
        Engine.Step();
        // When the hero dies first, the ending is the killed text, and the written file does not
        // mark level 1 complete.
        Object.Destroy(hero.gameObject);
        Engine.Run(1);
        Assert.StartsWith("You have been killed", quest.endGameText.text);
        Assert.True(File.Exists(savePath) && !save.levelCompleted[1]);
    }

    [Fact]
    public void Quest2_2IsAMassacreWhenNoGoodOneIsLeftAfterTenSecondsElseEndsAtAutoEnd()
    {
        SaveSystem save = Scenes.SaveSystem();
        Stats villager = Villager(0, 0);
        Villager(30, 0, true, 1);
        var quest = Quest<Quest_2_2>();
        // With autoEnd at 20 and the only good villager gone, the massacre ending fires between
        // 9.9 and 10.1 s and unlocks slot 8.
        quest.autoEnd = 20;
        Engine.Step();
        Object.Destroy(villager.gameObject);
        Engine.Run(9.9f);
        Assert.False(quest.levelDone);
        Engine.Run(.2f);
        Assert.True(save.levels[8] && save.levelCompleted[2] && quest.endGamePanel.activeSelf);
        Restart();
        save = Scenes.SaveSystem();
        // While a good villager lives, nothing ends until autoEnd: by 20.1 s slot 9 unlocks
        // instead of slot 8.
        Villager(0, 0);
        Quest<Quest_2_2>().autoEnd = 20;
        Engine.Run(20.1f);
        Assert.True(save.levels[9] && save.levelCompleted[2] && !save.levels[8]);
    }

    [Fact]
    public void Quest3_1EndsWhenAllEnemiesTheKingOrTheHeroAreGone()
    {
        SaveSystem save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        Npc<KingCommunication>(5);
        // With no enemies at all, the quest ends within a second on slot 6.
        Quest<Quest_3_1>();
        Engine.Run(1);
        Assert.True(save.levels[6] && save.levelCompleted[4]);
        Restart();
        save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        Scenes.Enemy(30, 0);
        // With the king destroyed and an enemy still alive, slot 7 unlocks instead of slot 6.
        Object.Destroy(Npc<KingCommunication>(5).gameObject);
        Quest<Quest_3_1>();
        Engine.Run(1);
        Assert.True(save.levels[7] && save.levelCompleted[4] && !save.levels[6]);
        Restart();
        Scenes.SaveSystem();
        Scenes.Enemy(30, 0);
        Npc<KingCommunication>(5);
        // The hero is destroyed before the quest exists, and it still ends with the killed text.
        Object.Destroy(Scenes.Hero(0, 0).gameObject);
        var quest = Quest<Quest_3_1>();
        Engine.Run(1);
        Assert.StartsWith("You have been killed", quest.endGameText.text);
    }

    [Fact]
    public void Quest3_2SirButterKnifesDeathUnlocksSlot10()
    {
        SaveSystem save = Scenes.SaveSystem();
        Scenes.Hero(0, 0);
        var knight = Npc<SirButterKnifeCommunication>(5);
        var quest = Quest<Quest_3_2>();
        Engine.Step();
        // The knight's death ends the quest within 0.1 s on slot 10 and completes level 5.
        Object.Destroy(knight.gameObject);
        Engine.Run(.1f);
        Assert.True(save.levels[10] && save.levelCompleted[5] && quest.levelDone);
    }
}
