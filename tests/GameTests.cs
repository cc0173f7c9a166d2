using UnityEngine;
using Xunit;

// Through Arena.Build() and Engine.Step(), as the start joins the scripts. One class: the
// stand-in's scene is static, so the tests do not run in parallel.
public class GameTests
{
    private static void Run(int frames)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Step();
        }
    }

    private static float Radius(GameObject player, string hive) =>
        (player.transform.position - GameObject.Find(hive).transform.position).magnitude;

    [Fact]
    public void TurnKeysOrbitTheCentreAndRadiusKeysStayInRange()
    {
        Arena.Build();
        GameObject player = GameObject.Find("Player1");
        Run(1);
        Assert.Equal(new Vector3(58, 0, 0), player.transform.position);
        Engine.Press("d");
        Run(20);
        Assert.Equal(30 + 28 * Mathf.Cos(-1.5f), player.transform.position.x, 3);
        Assert.Equal(28 * Mathf.Sin(-1.5f), player.transform.position.y, 3);
        Engine.Press("w");
        Run(30);
        Assert.InRange(Radius(player, "Hive 2"), 29f, 29.11f);
        Engine.Press("s");
        Run(60);
        Assert.InRange(Radius(player, "Hive 2"), 26.89f, 27f);
    }
}
