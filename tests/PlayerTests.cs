/*
 * Exercises the hero's Player component and the Stats behaviour shared with other characters:
 * walking, blocking, attacking, stamina, death and damage popups. Tests create characters through
 * Scenes and the local helpers, then drive them with axes and key presses. Duel and Swing give a
 * repeatable fight: the hero at the origin with his sword drawn and a villager one unit to his
 * right, and each Swing presses right and waits half a second, longer than the 0.42 s the
 * clip-event test times for one attack.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : EngineTest
{
    [Fact]
    public void AxesMoveTheHeroAtSpeedFacingHisWayUnlessStoppedOrDone()
    {
        Quest quest = Quest<Quest>();
        Player hero = Scenes.Hero(0, 0);
        Input.SetAxisRaw("Horizontal", -1);
        Engine.Run(1);
        // Horizontal -1 for one second moves x by -2, so the hero's speed is 2 here.
        Assert.Equal(-2, hero.transform.position.x, .05f);
        Assert.Equal(-1, hero.transform.localScale.x);
        Assert.True(hero.myAnimator.GetBool("Walking"));
        Input.SetAxisRaw("Vertical", 1);
        Vector2 start = hero.transform.position;
        Engine.Run(1);
        // With both axes held the distance over a second is still 2, so diagonal input is
        // normalised.
        Assert.Equal(2, ((Vector2)hero.transform.position - start).magnitude, .05f);
        hero.StopMoment();
        start = hero.transform.position;
        Engine.Run(.5f);
        Assert.Equal(start, (Vector2)hero.transform.position);
        // Restoring movementAllowed does not free him while the quest's levelDone is set.
        quest.levelDone = hero.movementAllowed = true;
        Engine.Run(.5f);
        Assert.Equal(start, (Vector2)hero.transform.position);
    }

    [Fact]
    public void HeroDrawsBlocksTurnsAttacksForStaminaAndTurnsBadWithOffense()
    {
        Player hero = Scenes.Hero(0, 0);
        Engine.Step();
        Assert.False(hero.weapon.activeSelf);
        Press(KeyCode.Alpha1);
        Assert.True(hero.weapon.activeSelf);
        Input.SetKey(KeyCode.DownArrow, true);
        Input.SetAxisRaw("Horizontal", -1);
        Engine.Run(1);
        Assert.True(hero.blocking);
        // While blocking he moves at half speed, 1 unit in a second instead of 2, and keeps facing
        // right even though he walks left.
        Assert.Equal(-1, hero.transform.position.x, .05f);
        Assert.Equal(1, hero.transform.localScale.x);
        Input.SetKey(KeyCode.DownArrow, false);
        Input.SetAxisRaw("Horizontal", 0);
        // After the block ends, the first LeftArrow press only turns him left and costs no
        // stamina; the second attacks and costs 5 of 10.
        Press(KeyCode.LeftArrow);
        Assert.False(hero.blocking);
        Assert.Equal((-1f, 10f), (hero.transform.localScale.x, hero.stamina));
        Press(KeyCode.LeftArrow);
        Assert.Equal(5, hero.stamina);
        Assert.True(hero.myAnimator.GetBool("Attack"));
        hero.myAnimator.ResetTrigger("Attack");
        // A press right after an attack is ignored, while one 0.5 s later attacks again.
        Press(KeyCode.LeftArrow);
        Assert.False(hero.myAnimator.GetBool("Attack"));
        Engine.Run(.5f);
        Press(KeyCode.LeftArrow);
        Assert.True(hero.myAnimator.GetBool("Attack"));
        // Five seconds refill stamina to 10.
        Engine.Run(5);
        Assert.Equal(10, hero.stamina);
        // An offense count of 4 is enough to make the hero a bad guy on the next step.
        hero.offense = 4;
        Engine.Step();
        Assert.True(hero.badGuy);
    }

    [Fact]
    public void AttackClipEventsArmTheSwordAndItsColliderSwitchSwingsIt()
    {
        Player hero = Scenes.Hero(0, 0);
        Engine.Step();
        Press(KeyCode.Alpha1);
        Press(KeyCode.RightArrow);
        var weapon = hero.weapon.GetComponent<Weapon>();
        var swing = hero.weapon.GetComponent<Collider2D>();
        // attackAllowed drops as the attack starts; the clip events set attacking and enable the
        // sword collider by 0.12 s, clear both by 0.32 s and allow attacks again by 0.42 s.
        Assert.False(hero.attackAllowed);
        Engine.Run(.12f);
        Assert.True(weapon.attacking && swing.enabled);
        Engine.Run(.2f);
        Assert.False(weapon.attacking || swing.enabled);
        Engine.Run(.1f);
        Assert.True(hero.attackAllowed);
    }

    [Fact]
    public void AtNoHealthAStatsPaysItsGoldDiesAndIsGoneASecondLater()
    {
        SaveSystem save = Scenes.SaveSystem();
        // The enemy's second value, 3, comes back as the golds paid into the save on death.
        Enemies enemy = Scenes.Enemy(20, 3);
        Engine.Step();
        Stats stats = enemy.GetComponent<Stats>();
        // Depth is expected to follow the feet: z equals the feet's y.
        Assert.Equal(stats.feet.position.y, enemy.transform.position.z);
        stats.health = 0;
        Engine.Step();
        Assert.True(stats.dead && stats.myAnimator.GetBool("Death"));
        Assert.Equal(3, save.golds);
        // The dead body is expected to be destroyed between 0.9 and 1.0 s after death.
        Engine.Run(.9f);
        Assert.True(enemy);
        Engine.Run(.1f);
        Assert.False(enemy);
    }

    /// <summary>
    /// The hero, sword drawn, faces a villager on his right.
    /// </summary>
    static (Player, Stats) Duel()
    {
        Level();
        Player hero = Scenes.Hero(0, 0);
        Stats villager = Villager(1, 0);
        Engine.Step();
        Press(KeyCode.Alpha1);
        return (hero, villager);
    }

    static void Swing()
    {
        Press(KeyCode.RightArrow);
        Engine.Run(.5f);
    }

    [Fact]
    public void SwordHitsTakeHealthAndCountOffenseOnGoodPeople()
    {
        var (hero, villager) = Duel();
        Swing();
        // A swing takes 2 health, 10 to 8, and counts one offense against a good villager; against
        // a bad guy it still hurts, 8 to 6, but offense stays at 1.
        Assert.Equal((8f, 1), (villager.health, hero.offense));
        villager.badGuy = true;
        Swing();
        Assert.Equal((6f, 1), (villager.health, hero.offense));
    }

    [Fact]
    public void BlocksTakeStaminaOnlyWhenItCoversTheHitButTheCollisionPathAlways()
    {
        var (hero, villager) = Duel();
        villager.blocking = true;
        Swing();
        // The block absorbs the hit: health stays 10 and stamina drops to 3.
        Assert.Equal((10f, 3f), (villager.health, villager.stamina));
        villager.stamina = 1;
        Swing();
        // At stamina 1 the block cannot cover the hit, so health drops to 8 and stamina stays 1.
        Assert.Equal((8f, 1f), (villager.health, villager.stamina));
        // With the sword collider no longer a trigger, the hit takes the collision path, which
        // takes 2 stamina even from 1, down to -1, and no health. The hero's stamina is refilled
        // first so he can swing.
        hero.weapon.GetComponent<Collider2D>().isTrigger = false;
        hero.stamina = 10;
        Swing();
        Assert.Equal((8f, -1f), (villager.health, villager.stamina));
    }

    [Fact]
    public void EachHitShowsItsNumberUnderTheCanvasInItsColourForItsClip()
    {
        var (hero, villager) = Duel();
        Swing();
        FloatingText popup = Object.FindObjectOfType<FloatingText>();
        Text number = popup.animator.GetComponent<Text>();
        // The popup is parented to the Canvas, shows the damage 2, sits at the screen point 0.25
        // above the villager and is gone within a second.
        Assert.Same(GameObject.Find("Canvas").transform, popup.transform.parent);
        Assert.Equal("2", number.text);
        Assert.Equal(new Color(0.56f, 0.0863f, 0.1765f, 1f), number.color);
        Vector3 point = Camera.main.WorldToScreenPoint(villager.transform.position + new Vector3(0, .25f, 0));
        Assert.Equal((Vector2)point, (Vector2)popup.transform.position);
        Engine.Run(1);
        Assert.False(popup);
    }
}
