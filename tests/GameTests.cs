/*
 * Tests the game end to end. Each test rebuilds the arena with Arena.Build, which also resets the
 * static engine, then sets keys with Engine.Press and advances frames with Run. It checks
 * positions, health values and object counts found through GameObject.Find,
 * Object.FindObjectsOfType and the transform hierarchy. Run can stop at the first frame on which a
 * condition holds, so the asserts that follow see the state just after a hit lands.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Through Arena.Build() and Engine.Step(), as the start joins the scripts. One class: the
// stand-in's scene is static, so the tests do not run in parallel.
public class GameTests
{
    // Runs the frames, or stops at the first after which until() holds.
    private static void Run(int frames, Func<bool> until = null)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Step();
            // With no condition, the null-conditional call yields null, which is not equal to
            // true, so all frames run.
            if (until?.Invoke() == true)
            {
                return;
            }
        }
    }

    // Hives that spawn no attack bees (the rule never holds with 1), for tests of the players' bees.
    private static void QuietHives()
    {
        foreach (HiveInfo hive in Object.FindObjectsOfType<HiveInfo>())
        {
            hive.maxNumAttackBees = 1;
        }
    }

    /// <summary>
    /// The distance is measured in world units from the hive's centre, and z counts too.
    /// </summary>
    private static float Radius(GameObject player, string hive) =>
        (player.transform.position - GameObject.Find(hive).transform.position).magnitude;

    [Fact]
    public void TurnKeysOrbitTheCentreAndRadiusKeysStayInRange()
    {
        Arena.Build();
        GameObject player = GameObject.Find("Player1");
        Run(1);
        // After one frame with no key held, Player1 is still at Hive 2's x of 30 plus the radius
        // of 28.
        Assert.Equal(new Vector3(58, 0, 0), player.transform.position);
        Engine.Press("d");
        Run(20);
        // The expected angle of -1.5 rad after 20 frames works out to -0.075 rad per frame, or
        // 3.75 rad/s at the stub's 0.02 s per frame, turning clockwise.
        Assert.Equal(30 + 28 * Mathf.Cos(-1.5f), player.transform.position.x, 3);
        Assert.Equal(28 * Mathf.Sin(-1.5f), player.transform.position.y, 3);
        Engine.Press("w");
        Run(30);
        // The bounds require the radius to end near 29 after 30 frames of w, and near 27 after 60
        // frames of s.
        Assert.InRange(Radius(player, "Hive 2"), 29f, 29.11f);
        Engine.Press("s");
        Run(60);
        Assert.InRange(Radius(player, "Hive 2"), 26.89f, 27f);
    }

    [Fact]
    public void ShootKeyTurnsFiringTowardTheCentreOnAndOffAndBulletsExpire()
    {
        Arena.Build();
        Engine.Press("e");
        Run(34);
        BulletInfo[] bullets = Object.FindObjectsOfType<BulletInfo>();
        // Three bullets are alive after 34 frames of e. Each moves along -x, from Player1's side
        // at x = 58 toward Hive 2's centre at x = 30.
        Assert.Equal(3, bullets.Length);
        Assert.All(bullets, bullet => Assert.Equal(new Vector3(-28, 0, 0), bullet.GetComponent<Rigidbody>().velocity));
        // Press clears the previous key state, so e counts as newly pressed again, and across the
        // next 60 frames no further bullets appear.
        Engine.Press("e");
        Run(60);
        Assert.Equal(3, Object.FindObjectsOfType<BulletInfo>().Length);
        Run(50);
        // After 144 frames (2.88 s at 0.02 s), all bullets are gone; Build gives them an
        // activeTimeLimit of 2.
        Assert.Empty(Object.FindObjectsOfType<BulletInfo>());
    }

    [Fact]
    public void BulletsWearDownBarrierPortionsUnlessImmuneAndTheShieldFallsWithTheLast()
    {
        Arena.Build();
        // East is the first side Build makes, so the first child of Hive 2 is its east shield,
        // facing Player1. Inside it, the first portion is the inner one at 4 and the last is the
        // outer one at 5.
        Transform shield = GameObject.Find("Hive 2").transform.Cast<Transform>().First();
        BarrierInfo inner = shield.Cast<Transform>().First().GetComponent<BarrierInfo>();
        BarrierInfo outer = shield.Cast<Transform>().Last().GetComponent<BarrierInfo>();
        Assert.Equal(new Vector3(35, 0, 0), outer.transform.position);
        Engine.Press("e");
        Run(100, () => outer.GetCurrentHealth() < 20);
        Assert.Equal(10, outer.GetCurrentHealth());
        // After the repair, 11 frames (0.22 s) are still within the 0.3 s passed in, and health is
        // back at 20; in the next 11 frames a bullet takes 10 again.
        outer.repairAndActivateImmunity(0.3f);
        Run(11);
        Assert.Equal(20, outer.GetCurrentHealth());
        Run(11);
        Assert.Equal(10, outer.GetCurrentHealth());
        Run(11);
        Assert.False(outer.gameObject.activeSelf);
        Assert.True(shield.gameObject.activeSelf);
        Run(20, () => inner.GetCurrentHealth() < 20);
        Assert.Equal(10, inner.GetCurrentHealth());
        // With the outer portion gone, the shield's health equals what the inner portion has left.
        Assert.Equal(10, shield.GetComponent<ShieldInfo>().GetHealth());
        Run(11);
        Assert.False(inner.gameObject.activeSelf);
        Assert.False(shield.gameObject.activeSelf);
        // Below a tenth of its health, the shield falls with what stands under it.
        Arena.Build();
        shield = GameObject.Find("Hive 2").transform.Cast<Transform>().First();
        inner = shield.Cast<Transform>().First().GetComponent<BarrierInfo>();
        // The inner portion's maximum is lowered to 1, so the shield falls, as the comment above
        // describes, while the inner portion is never hit and keeps its health of 1.
        inner.maxHealth = 1;
        Engine.Press("e");
        Run(100, () => !shield.gameObject.activeSelf);
        Assert.False(inner.gameObject.activeSelf);
        Assert.Equal(1, inner.GetCurrentHealth());
    }

    [Fact]
    public void HiveHitLowersHealthAndBarAndStopsItsAttackBees()
    {
        Arena.Build();
        HiveInfo hive = GameObject.Find("Hive 2").GetComponent<HiveInfo>();
        GameObject player = GameObject.Find("Player1");
        // Only attack bees aimed at Player1 are counted.
        Func<int> bees = () => Object.FindObjectsOfType<AttackBee>().Count(bee => bee.target == player);
        Engine.Press("e");
        Run(10);
        // Two bees matches maxNumAttackBees = 2, which Build sets for each hive.
        Assert.Equal(2, bees());
        Run(200, () => hive.GetHealthPercent() < 1);
        // A fraction of 0.9 is one bullet of damage 10 against MaxHealth 100.
        Assert.Equal(0.9, hive.GetHealthPercent(), 3);
        Assert.Equal(1.9, GameObject.Find("Hive Health 2").transform.localScale.x, 3);
        int spawned = bees();
        Run(5);
        // No bee aimed at Player1 is added in the five frames after the hit.
        Assert.Equal(spawned, bees());
    }

    [Fact]
    public void AttackBeeFliesToTheOtherPlayerAndStrikesAndStunsIt()
    {
        Arena.Build();
        QuietHives();
        Run(1);
        PlayerMovement player1 = GameObject.Find("Player1").GetComponent<PlayerMovement>();
        PlayerMovement player2 = GameObject.Find("Player2").GetComponent<PlayerMovement>();
        Engine.Press("q");
        Run(700, () => player2.health < 100);
        // The bee's strike costs Player2 10 health, and Player1, which launched it, is untouched.
        Assert.Equal(90, player2.health);
        Assert.Equal(100, player1.health);
        Vector3 struck = player2.transform.position;
        // j is Player2's counter-clockwise key: Player2 does not move for 120 frames (2.4 s) of
        // holding it, but does move within the next 10.
        Engine.Press("j");
        Run(120);
        Assert.Equal(struck, player2.transform.position);
        Run(10);
        Assert.NotEqual(struck, player2.transform.position);
        // Each Press makes q newly pressed for one frame, so this asks for three launches; only
        // two attack bees exist afterwards.
        for (int press = 0; press < 3; press++)
        {
            Engine.Press("q");
            Run(1);
        }
        Assert.Equal(2, Object.FindObjectsOfType<AttackBee>().Length);
    }

    [Fact]
    public void RepairBeeStandsTheWeakestShieldsPortionsAgainImmune()
    {
        Arena.Build();
        QuietHives();
        Run(1);
        // The east shield of Hive 1 is at x = -25.5, between the hive and Player2, who starts at x
        // = -2.
        Transform shield = GameObject.Find("Hive 1").transform.Cast<Transform>().First();
        BarrierInfo[] portions = shield.Cast<Transform>().Select(portion => portion.GetComponent<BarrierInfo>()).ToArray();
        // o is Player2's shoot key: the first press starts firing and the second, 22 frames later,
        // stops it, while bullets still in flight bring down the outer portion.
        Engine.Press("o");
        Run(22);
        Engine.Press("o");
        Run(100, () => !portions[1].gameObject.activeSelf);
        // r is Player2's repair-bee key.
        Engine.Press("r");
        Run(1000, () => portions[1].gameObject.activeSelf);
        // Both portions of the shield are back at full health and immune.
        Assert.All(portions, portion => Assert.True(portion.GetCurrentHealth() == 20 && portion.getImmuneStatus()));
        Engine.Press("o");
        Run(70);
        // Firing again with o leaves the outer portion at 20 for 70 frames while it is immune, and
        // it takes damage within the next 200.
        Assert.Equal(20, portions[1].GetCurrentHealth());
        Run(200);
        Assert.True(portions[1].GetCurrentHealth() < 20);
    }
}
