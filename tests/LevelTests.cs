/*
 * Checks in-level behaviour: the HUD, the camera, the blacksmith's swings and walking by the axes.
 * Each test builds the level or adds components to bare objects, sets state or input, advances the
 * engine by a step or by seconds, and asserts on the components it finds. Values written to the
 * SaveSystem before BuildLevel1_1 are the ones the level reads.
 */
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    [Fact]
    public void HudShowsHeroHealthStaminaGoldsAndEscapeTogglesThePause()
    {
        Scenes.SaveSystem().golds = 4;
        Scenes.BuildLevel1_1();
        Engine.Step();
        var hud = Object.FindObjectOfType<UIManager>();
        // Health changes after the first step and a second Step follows, so the HUD is expected to
        // refresh from the hero each frame: health 7 of 10 gives slider 7 and "7/10", while
        // stamina stays full at "10/10".
        Object.FindObjectOfType<Player>().health = 7;
        Engine.Step();
        Assert.False(hud.escPanel.activeSelf);
        Assert.Equal((7f, 10f), (hud.healthSlider.value, hud.staminaSlider.value));
        Assert.Equal(("7/10", "10/10", "Golds :4"), (hud.healthText.text, hud.staminaText.text, hud.goldText.text));
        Press(KeyCode.Escape);
        Assert.True(hud.escPanel.activeSelf);
        Press(KeyCode.Escape);
        Assert.False(hud.escPanel.activeSelf);
    }

    [Fact]
    public void CameraTakesTheSavedFollowModeClosesInOnTheHeroAndResets()
    {
        Scenes.SaveSystem().cameraConstantFollow = true;
        Scenes.BuildLevel1_1();
        var follow = Object.FindObjectOfType<CameraFollow>();
        // The saved mode is constant follow, yet the camera's flag is still false at 0.1 s and
        // true by 0.14 s, so it picks up the saved mode shortly after start rather than on its
        // first frame.
        Engine.Run(.1f);
        Assert.False(follow.constantFollow);
        Engine.Run(.04f);
        Assert.True(follow.constantFollow);
        follow.target.position = new Vector3(3, 0, 0);
        Engine.Run(1);
        // With the target moved to x=3, one second leaves the camera somewhere between 1 and 3, so
        // it closes in instead of jumping.
        Assert.InRange(follow.transform.position.x, 1, 3);
        follow.Reset();
        Assert.Equal(new Vector3(0, 0, -10), follow.transform.position);
    }

    [Fact]
    public void CameraWithoutConstantFollowMovesOnlyOnceTheHeroLeavesItsTrigger()
    {
        Scenes.SaveSystem();
        Scenes.BuildLevel1_1();
        var follow = Object.FindObjectOfType<CameraFollow>();
        Engine.Step();
        // At x=1.5 the camera is expected to hold still for a second, and at x=3 it is expected to
        // reach x=3 within 0.01 after two seconds.
        follow.target.position = new Vector3(1.5f, 0, 0);
        Engine.Run(1);
        Assert.Equal(0, follow.transform.position.x, .01f);
        follow.target.position = new Vector3(3, 0, 0);
        Engine.Run(2);
        Assert.Equal(3, follow.transform.position.x, .01f);
    }

    [Fact]
    public void BlacksmithSwingsAtOnceThenEveryAttackRate()
    {
        GameObject smith = Scenes.Create("Smith");
        Animator animator = smith.Add<Animator>();
        smith.Add<BlackSmith>(b => b.attackRate = 1);
        Engine.Step();
        Assert.True(animator.GetBool("Attack"));
        animator.ResetTrigger("Attack");
        // With attackRate 1, 0.9 s after the first swing is too soon and 1.1 s is late enough for
        // the next trigger.
        Engine.Run(.9f);
        Assert.False(animator.GetBool("Attack"));
        Engine.Run(.2f);
        Assert.True(animator.GetBool("Attack"));
    }

    [Fact]
    public void MovementAndGhostWalkByTheAxesFacingTheirWay()
    {
        GameObject mover = Scenes.Create("Mover");
        mover.Add<Rigidbody2D>();
        mover.Add<Movement>(m => m.speed = 2);
        GameObject ghost = Scenes.Create("Ghost", 0, 1);
        ghost.Add<Rigidbody2D>();
        Animator animator = ghost.Add<Animator>();
        ghost.Add<PlayerGhost>(g => g.speed = 1);
        Input.SetAxisRaw("Horizontal", -1);
        Input.SetAxisRaw("Vertical", -1);
        Engine.Run(1);
        // Both axes at -1 for one second move the mover 2 units (its speed) and the ghost 1 unit
        // from its start at (0,1), so diagonal input is normalised rather than giving speed times
        // √2.
        Assert.Equal(2, ((Vector2)mover.transform.position).magnitude, .05f);
        Assert.Equal(1, ((Vector2)ghost.transform.position - new Vector2(0, 1)).magnitude, .05f);
        Assert.Equal((-1f, -1f), (mover.transform.localScale.x, ghost.transform.localScale.x));
        // The ghost's z is expected to equal its y.
        Assert.Equal(ghost.transform.position.y, ghost.transform.position.z);
        Assert.True(animator.GetBool("Walking"));
    }
}
