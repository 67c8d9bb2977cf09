/*
 * Runs the game's AI scripts in the stub engine: each test builds units with the Scenes helpers
 * and EngineTest's Level and Villager, advances time with Engine.Run for set spans of seconds,
 * then asserts on positions, health, stamina and targets. The expected numbers are tied to the
 * speeds, rates and radii set in the same test, so changing a setting means retracing the asserts
 * after it.
 */
using UnityEngine;
using Xunit;

public class AiTests : EngineTest
{
    [Fact]
    public void EnemyTargetsTheHeroClosesInAndHitsEveryAttackRateElseWandersAndStandsStillDead()
    {
        Level();
        Player hero = Scenes.Hero(0, 0);
        Enemies enemy = Scenes.Enemy(3, 0);
        // Placed 30 units from the hero, out of the fight, to cover the wandering case: it has to
        // end up near its goal ten units further on.
        Enemies wanderer = Scenes.Enemy(30, 0);
        wanderer.goal = Scenes.Create("Goal", 40, 0).transform;
        Engine.Run(2.5f);
        Assert.Same(hero.transform, enemy.target);
        Assert.Equal(1, enemy.transform.position.x, .05f);
        Assert.Equal(-1, enemy.transform.localScale.x);
        // Exactly one hit lands in the first 2.5 s and one more in the next second (9, then 8), so
        // these spans are tied to the enemy's attack rate.
        Assert.Equal(9, hero.health);
        Assert.NotNull(Object.FindObjectOfType<FloatingText>());
        Engine.Run(1);
        Assert.Equal(8, hero.health);
        enemy.GetComponent<Stats>().health = 0;
        Engine.Run(.1f);
        Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
        Engine.Run(11);
        Assert.InRange((wanderer.transform.position - wanderer.goal.position).magnitude, 0, 4.3f);
    }

    [Fact]
    public void SlimeTargetsHurtsAtMostEveryAttackRateBlockedByStaminaAndItsChargeEndsOnContact()
    {
        Level();
        Stats villager = Villager(2, 0);
        villager.blocking = true;
        GameObject body = Scenes.Body("Slime", 0, 0, new AnimationClip(), 1, out Transform feet);
        GameObject sensor = Scenes.Create("SlimeTrigger", 0, 0, body.transform);
        sensor.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 3; });
        sensor.Add<SlimeTrigger>();
        GameObject mouth = Scenes.Create("SlimeAttack", 0, 0, body.transform);
        mouth.Add<Collider2D>(c => { c.isTrigger = true; c.radius = .5f; });
        mouth.Add<SlimeAttack>(a => { a.attackRate = 1; a.damage = 1; });
        Slime slime = body.Add<Slime>(s => { s.speed = 1; s.attackRange = .8f; s.hurlRate = 2; s.hurlSpeed = 3; s.maxHealth = 3; s.badGuy = true; s.feet = feet; });
        Engine.Run(1.5f);
        Assert.Same(villager.transform, slime.target);
        // The villager blocks with stamina 5, so after 1.5 s the first hit must have cost one
        // stamina and no health.
        Assert.Equal((10f, 4f), (villager.health, villager.stamina));
        // With speed 1 and hurlSpeed 3, the slime is mid-charge at speed 3 after 0.6 s. A tenth of
        // a second later it has reached the villager two units away, and it is back to speed 1
        // with Rushing cleared.
        Engine.Run(.6f);
        Assert.Equal(3, slime.speed);
        Engine.Run(.1f);
        Assert.Equal(1, slime.speed);
        Assert.False(slime.myAnimator.GetBool("Rushing"));
        // With stamina at zero the block no longer saves health, and attackRate 1 lets only one
        // hit through in the 1.1 s run, so health drops just to 9.
        villager.stamina = 0;
        Engine.Run(1.1f);
        Assert.Equal((9f, 0f), (villager.health, villager.stamina));
    }

    [Fact]
    public void KnightGoesToHisPlaceEngagesABadGuyAndReturnsOnceItIsGone()
    {
        Level();
        Transform post = Scenes.Create("Post").transform;
        GameObject body = Scenes.Body("Knight", 2, 0, Scenes.AttackClip("SetWeaponActive"), 2, out Transform feet);
        body.Add<Stats>(s => { s.maxHealth = 10; s.feet = feet; });
        GameObject sensor = Scenes.Create("KnightTrigger", 0, 0, body.transform);
        sensor.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 3; });
        sensor.Add<KnightTrigger>();
        KnightAi knight = body.Add<KnightAi>(k => { k.speed = 1; k.attackRate = 1; k.attackRange = 1; k.myPlace = post; });
        Engine.Run(3);
        Assert.Equal(0, knight.transform.position.x, .15f);
        Player hero = Scenes.Hero(2.5f, 0);
        // Marking the hero a bad guy makes it the knight's foe, and health from 5 to 8 allows for
        // a varying number of hits in the next 3 s.
        hero.badGuy = true;
        Engine.Run(3);
        Assert.Same(hero.transform, knight.target);
        Assert.InRange(hero.health, 5, 8);
        Object.Destroy(hero.gameObject);
        Engine.Run(3);
        Assert.Same(post, knight.target);
        Assert.False(knight.attacking);
        Assert.Equal(0, knight.transform.position.x, .15f);
    }

    [Fact]
    public void SimpleAiTargetsOtherSidesMovesWhileItsCastsAreClearAndDropsFarAndDestroyedTargets()
    {
        Stats unit = Villager(0, 0);
        GameObject sensor = Scenes.Create("Sensor", 0, 0, unit.transform);
        sensor.Add<Collider2D>(c => { c.isTrigger = true; c.radius = 3; });
        SimpleAi ai = sensor.Add<SimpleAi>(a =>
        {
            a.speed = 1;
            a.rangeLimit = 5;
            a.targetRefreshRate = .5f;
            a.castMask = 1 << 8;
            a.leftEnd = Scenes.Create("LeftEnd", 0, .3f, sensor.transform).transform;
            a.rightEnd = Scenes.Create("RightEnd", 0, -.3f, sensor.transform).transform;
        });
        // foe is on the other side (bad guy, alignement 1) and inside the radius-3 sensor. other
        // is on that side too but 20 units up, out of reach. The villager at -2.5 is on the unit's
        // own side.
        Stats foe = Villager(2.5f, 0, true, 1);
        Stats other = Villager(1, 20, true, 1);
        foreach (Stats target in new[] { Villager(-2.5f, 0), foe, other })
        {
            GameObject hitbox = Scenes.Create("Hitbox", 0, 0, target.transform);
            hitbox.tag = "Targetable";
            hitbox.layer = 8;
            hitbox.Add<Collider2D>();
        }
        Engine.Run(1);
        Assert.Same(foe.gameObject, Assert.Single(ai.targets));
        Assert.Equal(1, unit.transform.position.x, .05f);
        // Sits at leftEnd's height, 0.3 ahead of the unit at x=1, on cast layer 8, so the unit
        // must still be at x=1 after the next run.
        GameObject wall = Scenes.Create("Wall", 1.3f, .3f);
        wall.layer = 8;
        wall.Add<Collider2D>(c => c.radius = .1f);
        Engine.Run(.5f);
        Assert.Equal(1, unit.transform.position.x, .05f);
        Assert.Equal(Vector2.zero, ai.CheckForPath(new Vector2(1.6f, .6f)));
        Assert.Equal(new Vector2(0, -1), ai.CheckForPath((Vector2)unit.transform.position + new Vector2(0, -5)));
        // Moved beyond rangeLimit 5. The 0.6 s run passes the 0.5 s targetRefreshRate, so the
        // targets must be cleared by then.
        foe.transform.position = new Vector3(20, 0, 0);
        Engine.Run(.6f);
        Assert.Empty(ai.targets);
        Assert.Null(ai.currentTarget);
        foe.transform.position = new Vector3(2.5f, 0, 0);
        Engine.Run(.1f);
        other.transform.position = new Vector3(1, -2, 0);
        Engine.Run(.1f);
        Object.Destroy(foe.gameObject);
        Engine.Run(.6f);
        Assert.Same(other.gameObject, Assert.Single(ai.targets));
        Assert.Same(other.gameObject, ai.currentTarget);
    }
}
