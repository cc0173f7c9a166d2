/*
 * Builds the whole match in code and then drives it from standard input. Build resets the static
 * engine and makes three template objects that are kept out of the scene: a bullet, an attack bee
 * and a repair bee. It then makes two hives at x = -30 and 30, each ringed by shields of barrier
 * portions, then Player1 orbiting Hive 2 and Player2 orbiting Hive 1, then two health bars. The
 * players, the hives and the bars are found again by name later, so Build must run before Status.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start. The Unity scene and its prefabs are not in the repository: Build() makes the same
// objects in code. Main reads lines of keys and an optional frame count ("d 20": d held for 20
// frames) and prints a status line after each.
public static class Arena
{
    public static void Build()
    {
        // Clears the static scene, clock, contact pairs and held keys, so Build can run again in
        // the same process, as the tests do, without leftover objects.
        Engine.Reset();
        // Engine.Prefab removes the object from the scene list, so it gets no frame messages and
        // Find cannot see it; it enters play only through copies made by Object.Instantiate, which
        // copy its tag and components.
        GameObject bullet = Engine.Prefab("Bullet");
        bullet.tag = "BULLET";
        BulletInfo bulletInfo = bullet.AddComponent<BulletInfo>();
        bulletInfo.damage = 10;
        // Bullet damage 10 against barrier portions of 20 means two hits bring down a portion, as
        // the tests assert.
        bulletInfo.activeTimeLimit = 2;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>();
        // Both bee templates get a trigger collider, so an overlap with them raises OnTriggerEnter
        // on both sides, and a Rigidbody, so the physics step moves them by their velocity.
        GameObject attackBee = Bee<AttackBee>("Attack Bee"), repairBee = Bee<RepairBee>("Repair Bee");
        // The hives are made before the players because Player finds its hive with
        // GameObject.Find, which returns null for a name not yet in the scene.
        Hive("Hive 1", -30);
        Hive("Hive 2", 30);
        // The seven keys are read by position as counter-clockwise, clockwise, closer, further,
        // shoot, attack bee and repair bee, so Player1 fires with e and Player2 with o.
        Player("Player1", "Hive 2", bullet, attackBee, repairBee, "a", "d", "s", "w", "e", "q", "r");
        Player("Player2", "Hive 1", bullet, attackBee, repairBee, "j", "l", "k", "i", "o", "u", "p");
        // Status finds these bars as "Hive Health 1" and "Hive Health 2" and prints their
        // localScale.x as each hive's bar.
        new GameObject("Hive Health 1").AddComponent<UIHealth>();
        new GameObject("Hive Health 2").AddComponent<UIHealth>();
    }

    private static GameObject Bee<T>(string name) where T : Component, new()
    {
        GameObject bee = Engine.Prefab(name);
        bee.AddComponent<T>();
        bee.AddComponent<Rigidbody>();
        bee.AddComponent<BoxCollider>().isTrigger = true;
        return bee;
    }

    // A hive with four shields, east, north, west and south, each of two barrier portions, 4 and
    // 5 from the hive inside their shield at 4.5.
    private static void Hive(string name, float x)
    {
        GameObject hive = new GameObject(name);
        hive.transform.position = new Vector3(x, 0, 0);
        HiveInfo info = hive.AddComponent<HiveInfo>();
        info.MaxHealth = 100;
        info.maxNumAttackBees = 2;
        hive.AddComponent<BoxCollider>();
        hive.AddComponent<AudioSource>();
        for (int side = 0; side < 4; side++)
        {
            // Rounding removes the float residue of cos and sin at right angles, so the normal is
            // an exact axis: side 0 gives (1,0,0) (east) and side 1 gives (0,1,0) (north), then
            // west and south.
            Vector3 normal = new Vector3(MathF.Round(Mathf.Cos(side * MathF.PI / 2)), MathF.Round(Mathf.Sin(side * MathF.PI / 2)), 0);
            // For the east normal (1,0,0), along is (0,1,0) and across is (1,0,0); the absolute
            // values keep every scale positive on the west and south sides too.
            Vector3 along = new Vector3(Math.Abs(normal.y), Math.Abs(normal.x), 0), across = new Vector3(Math.Abs(normal.x), Math.Abs(normal.y), 0);
            // The east shield of Hive 2 has size (2,11) and sits at (34.5,0), 4.5 from the hive on
            // the normal.
            GameObject shield = Part("Shield", hive.transform, normal * 4.5f, across * 2 + along * 11);
            shield.AddComponent<ShieldInfo>();
            shield.AddComponent<BoxCollider>().isTrigger = true;
            for (int distance = 4; distance <= 5; distance++)
            {
                // The offset normal*(distance-4.5) is -0.5 or +0.5 from the shield, so the
                // portions stand 4 and 5 from the hive. Their sizes are (1,9) and (1,11) along the
                // shield, so the outer east portion of Hive 2 is at (35,0).
                GameObject portion = Part("Barrier Portion", shield.transform, normal * (distance - 4.5f), across + along * (2 * distance + 1));
                portion.AddComponent<BarrierInfo>().maxHealth = 20;
                portion.AddComponent<BoxCollider>();
                portion.AddComponent<AudioSource>();
            }
        }
    }

    private static GameObject Part(string name, Transform parent, Vector3 offset, Vector3 size)
    {
        GameObject part = new GameObject(name);
        part.transform.parent = parent;
        // Position is set in world space from the parent's position at this moment, so each parent
        // must already be placed; Hive positions the hive before it makes the shields.
        part.transform.position = parent.position + offset;
        // The size vectors above leave z at 0; this gives every part a depth of 1, because the
        // stub's overlap test compares all three axes.
        part.transform.localScale = size + new Vector3(0, 0, 1);
        return part;
    }

    private static void Player(string name, string hive, GameObject bullet, GameObject attackBee, GameObject repairBee, params string[] keys)
    {
        GameObject player = new GameObject(name) { tag = "Player" };
        player.AddComponent<BoxCollider>().isTrigger = true;
        player.AddComponent<AudioSource>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // With a radius of 28, Player1 starts at (58,0) and Player2 starts at (-2,0).
        movement.centerOfOrbit = GameObject.Find(hive);
        // On its orbit before the first frame, so that a bee launched then leaves from it.
        player.transform.position = movement.centerOfOrbit.transform.position + new Vector3(28, 0, 0);
        movement.counterClockwise = keys[0];
        movement.clockwise = keys[1];
        movement.closer = keys[2];
        movement.further = keys[3];
        movement.shoot = keys[4];
        movement.attackBeeControl = keys[5];
        movement.repairBeeControl = keys[6];
        movement.bulletPrefab = bullet;
        movement.attackBeePrefab = attackBee;
        movement.repairBeePrefab = repairBee;
    }

    /// <summary>
    /// Builds the one status line from objects looked up by name: each player's position to two
    /// decimals and its health, then each hive's health, bar and standing portions, then bee and
    /// bullet counts.
    /// </summary>
    private static string Status()
    {
        string status = "";
        foreach (string name in new[] { "Player1", "Player2" })
        {
            GameObject player = GameObject.Find(name);
            status += $"{name} ({player.transform.position.x:0.00}, {player.transform.position.y:0.00}) health {player.GetComponent<PlayerMovement>().health} | ";
        }
        foreach (string n in new[] { "1", "2" })
        {
            HiveInfo hive = GameObject.Find("Hive " + n).GetComponent<HiveInfo>();
            // A portion belongs to a hive when its grandparent (portion, shield, hive) is that
            // hive; only objects active in the hierarchy are listed, so a fallen portion, or any
            // portion under a fallen shield, is not counted.
            int standing = Object.FindObjectsOfType<BarrierInfo>().Count(b => b.transform.parent.parent == hive.transform);
            // The health fraction is printed as a whole percentage, so 0.9 shows as "90%".
            status += $"Hive {n} {hive.GetHealthPercent() * 100:0}% bar {GameObject.Find("Hive Health " + n).transform.localScale.x:0.00} portions {standing} | ";
        }
        int bees = Object.FindObjectsOfType<AttackBee>().Length + Object.FindObjectsOfType<RepairBee>().Length;
        return status + $"bees {bees} bullets {Object.FindObjectsOfType<BulletInfo>().Length}";
    }

    public static void Main()
    {
        Build();
        string line;
        // The loop ends when standard input ends.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A last word that parses as an integer is the frame count; otherwise the count is 1.
            // So "d 20" runs 20 frames, "20" alone runs 20 frames with no key held, and a blank
            // line runs one frame with nothing held.
            int frames = words.Length > 0 && int.TryParse(words[^1], out int count) ? count : 1;
            // Numeric words are dropped from the key list. Press replaces the held set, so keys
            // missing from this line are released, and each listed key counts as newly pressed on
            // the first of these frames only.
            Engine.Press(words.Where(word => !int.TryParse(word, out _)).ToArray());
            for (int frame = 0; frame < frames; frame++)
            {
                Engine.Step();
            }
            Console.WriteLine(Status());
        }
    }
}
