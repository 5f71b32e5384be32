/*
 * Each test builds one or a few objects with Obj or Child, sets the component's public fields
 * directly, then drives the stub engine with Engine.Frame or Engine.Run and checks what came out.
 * Spawned copies are found by their "(Clone)" suffix through Named, and their headings through
 * Yaws, whose expected lists are written in ascending yaw. Successive Run calls within a test add
 * up, so each expected count or position is worked from the total time since setup. Static input
 * state is set through Input.SetAxis, Input.SetButton and Input.mousePosition before the engine
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each component on a small setup, run by the engine loop from Start on.
public class ComponentTests : EngineTest
{
    [Fact]
    public void MasterrockFiresAHazardFromOneOfItsFourGunsTurnedBackward()
    {
        var boss = Obj("Boss");
        var rock = boss.AddComponent<Masterrock>();
        rock.startUp = 1;
        rock.midgetRate = 0.5f;
        rock.angle = 20;
        rock.hazard = Engine.Prefab("Midget");
        rock.gun = Child(boss, 2.5f, 2.5f);
        rock.gun1 = Child(boss, -2.5f, 2.5f);
        rock.gun2 = Child(boss, 2.5f, -2.5f);
        rock.gun3 = Child(boss, -2.5f, -2.5f);

        // 0.9 s is still before startUp of 1 s, so nothing may have fired yet.
        Engine.Run(0.9f);
        Assert.Empty(Named("Midget(Clone)"));
        Engine.Run(2.2f);
        var midgets = Named("Midget(Clone)");
        // With 3.1 s in total and startUp 1 at midgetRate 0.5, shots come at 1, 1.5, 2, 2.5 and 3
        // s, which makes five.
        Assert.Equal(5, midgets.Count);
        foreach (GameObject m in midgets)
        {
            Vector3 p = m.transform.position;
            Assert.Equal(2.5f, System.Math.Abs(p.x), 3);
            Assert.Equal(2.5f, System.Math.Abs(p.z), 3);
            // Each gun is turned backward, so a yaw of 180 plus or minus the angle of 20 gives the
            // range 160 to 200.
            Assert.InRange(m.transform.eulerAngles.y, 160, 200);
        }
        // The key x + 10z gives each of the four guns its own value (2.5 + 25, -2.5 + 25, 2.5 -
        // 25, -2.5 - 25), so more than one distinct key means more than one gun was used.
        Assert.True(midgets.Select(m => m.transform.position.x + 10 * m.transform.position.z).Distinct().Count() > 1);
    }

    [Fact]
    public void ServantRockPlaysABombAnAimedBurstOrATripleBurstWithSound()
    {
        var boss = Obj("Boss");
        var audio = boss.AddComponent<AudioSource>();
        var rock = boss.AddComponent<ServantRock>();
        rock.startUp = 1;
        rock.fireRate = 1;
        rock.spamCount = 3;
        rock.spamRate = 0.2f;
        rock.angle = 25;
        rock.focushazard = Engine.Prefab("Focus");
        rock.trihazard = Engine.Prefab("Tri");
        rock.boomhazard = Engine.Prefab("Boom");
        rock.gun = Child(boss, 0, -2.5f);

        Engine.Run(0.9f);
        // The first pattern is not due until startUp, so no sound may be playing at 0.9 s.
        Assert.False(audio.isPlaying);
        // Twelve patterns of 1.6 s each, the last burst complete.
        Engine.Run(18.8f);
        Assert.True(audio.isPlaying);
        int booms = Named("Boom(Clone)").Count, focus = Named("Focus(Clone)").Count, tri = Named("Tri(Clone)").Count;
        Assert.True(booms > 0 && focus > 0 && tri > 0);
        // Aimed shots and triple shots come in bursts of spamCount 3, so their counts must be
        // multiples of three.
        Assert.Equal(0, focus % 3);
        Assert.Equal(0, tri % 3);
        // A bomb counts as one pattern and a burst of three shots as one, so the patterns add up
        // to twelve.
        Assert.Equal(12, booms + focus / 3 + tri / 3);
        foreach (GameObject shot in Engine.Objects().Where(g => g.name.EndsWith("(Clone)")))
        {
            Near(new Vector3(0, 0, -2.5f), shot.transform.position);
            // The gun faces backward and the angle is 25, so every shot lies within 180 plus or
            // minus 25.
            Assert.InRange(shot.transform.eulerAngles.y, 155, 205);
        }
    }

    [Fact]
    public void SpearFiresOnceAndGoesOrFiresInAConeEveryFireRate()
    {
        var once = Obj("Once", 3, 0, 90);
        var single = once.AddComponent<Spear>();
        single.shot = Engine.Prefab("Shot");
        single.startWait = 1;
        single.shoots = true;
        var cone = Obj("Cone", 0, 0, 180);
        var spear = cone.AddComponent<Spear>();
        spear.shot = Engine.Prefab("Dart");
        spear.startWait = 1;
        spear.fireRate = 0.5f;
        spear.angle = 30;
        spear.shotSpawn = cone.transform;

        // At 0.9 s both spears are still inside their startWait of 1 s.
        Engine.Run(0.9f);
        Assert.Empty(Named("Shot(Clone)"));
        Assert.Empty(Named("Dart(Clone)"));
        Engine.Run(2.2f);
        var shot = Assert.Single(Named("Shot(Clone)"));
        Near(new Vector3(3, 0, 0), shot.transform.position);
        // The one-shot spear sits at x 3 facing yaw 90, and its single shot takes over both.
        Assert.Equal(90, shot.transform.eulerAngles.y, 2);
        // Once the one-shot spear has fired, its own object is gone.
        Assert.Empty(Named("Once"));
        var darts = Yaws("Dart(Clone)");
        Assert.Equal(8, darts.Count);
        // The cone faces 180 with angle 30, so each dart lies between 150 and 210.
        Assert.All(darts, y => Assert.InRange(y, 150, 210));
        // Half of the eight darts on each side of the heading shows the cone is symmetric.
        Assert.Equal(4, darts.Count(y => y <= 180));
    }

    [Fact]
    public void SpecialBombFiresARingEveryRateAlignedToItsHeadingWhenTruer()
    {
        var ring = Obj("Ring", 0, 0, 10);
        var truer = ring.AddComponent<SpecialBomb>();
        truer.shot = Engine.Prefab("Shot");
        truer.span = 90;
        truer.rate = 1;
        truer.truer = true;
        var loose = Obj("Loose").AddComponent<SpecialBomb>();
        loose.shot = Engine.Prefab("Spark");
        loose.span = 120;
        loose.rate = 1;

        Engine.Run(0.1f);
        // A span of 90 gives 360 / 90 = 4 shots, starting from the ring's heading of 10 when truer
        // is set: 10, 100, 190 and 280.
        Assert.Equal(new float[] { 10, 100, 190, 280 }, Yaws("Shot(Clone)"));
        var sparks = Yaws("Spark(Clone)");
        // A span of 120 gives 360 / 120 = 3 sparks, each 120 degrees from the next.
        Assert.Equal(3, sparks.Count);
        Assert.Equal(120, sparks[1] - sparks[0], 1);
        Assert.Equal(120, sparks[2] - sparks[1], 1);
        Engine.Run(1);
        // After 1.1 s in total and a rate of 1, a second ring of four has been fired, making
        // eight.
        Assert.Equal(8, Named("Shot(Clone)").Count);
    }

    [Fact]
    public void TriShotSpreadsThreeShotsAimsWhenFocusAndFiresNoneWhenSingle()
    {
        Obj("Player", 5, 0).tag = "Player";
        var spread = Obj("Spread").AddComponent<TriShot>();
        spread.shot = Engine.Prefab("Shot");
        spread.angle = 20;
        var aimed = Obj("Aimed").AddComponent<TriShot>();
        aimed.shot = Engine.Prefab("Aim");
        aimed.angle = 15;
        aimed.focus = true;
        var single = Obj("Single").AddComponent<TriShot>();
        single.shot = Engine.Prefab("None");
        single.single = true;

        Engine.Frame();
        // An angle of 20 around a heading of 0 gives -20, which reads back as 340.
        Assert.Equal(new float[] { 0, 20, 340 }, Yaws("Shot(Clone)"));
        // The player at x 5 lies at a bearing of 90 from the origin, and an angle of 15 on each
        // side gives 75 and 105.
        Assert.Equal(new float[] { 75, 90, 105 }, Yaws("Aim(Clone)"));
        Assert.Empty(Named("None(Clone)"));
        // The spreading TriShot is gone after firing, while the single one, which fires nothing,
        // stays.
        Assert.Empty(Named("Spread"));
        Assert.Single(Named("Single"));
    }

    static Ufo MakeUfo(string name, string shot, float fireRate)
    {
        var ufo = Obj(name).AddComponent<Ufo>();
        // Each Ufo gets an AudioSource, because the test checks isPlaying on all three.
        ufo.gameObject.AddComponent<AudioSource>();
        ufo.shot = Engine.Prefab(shot);
        ufo.fireRate = fireRate;
        return ufo;
    }

    [Fact]
    public void UfoFiresAFanDownOrUpWhenFriendlyAndSingleTurningShotsWhenMini()
    {
        var enemy = MakeUfo("Enemy", "Down", 0.51f);
        var friend = MakeUfo("Friend", "Up", 0.51f);
        friend.friendly = true;
        var mini = MakeUfo("Mini", "Spin", 0.11f);
        mini.mini = true;
        mini.tilt = 360;

        Engine.Frame();
        // An enemy fan points backward: 180 and 180 plus or minus 20.
        Assert.Equal(new float[] { 160, 180, 200 }, Yaws("Down(Clone)"));
        // A friendly fan points forward, so -20 reads back as 340.
        Assert.Equal(new float[] { 0, 20, 340 }, Yaws("Up(Clone)"));
        Assert.Single(Named("Spin(Clone)"));
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying && friend.GetComponent<AudioSource>().isPlaying
            && mini.GetComponent<AudioSource>().isPlaying);

        Engine.Run(1);
        // Six shots make two fans of three.
        Assert.Equal(6, Named("Down(Clone)").Count);
        Assert.Equal(9, Named("Spin(Clone)").Count);
        // A tilt of 360 turns the mini Ufo's single shots, so most of the nine headings differ.
        Assert.True(Yaws("Spin(Clone)").Distinct().Count() > 5);
    }

    [Fact]
    public void MoversSetVelocityOrMoveAlongForwardAndSpinnerDriftsAndSpins()
    {
        var bolt = Obj("Bolt", 0, 0, 90);
        bolt.AddComponent<Rigidbody>();
        bolt.AddComponent<Bolt>().speed = 5;
        var mover = Obj("Mover");
        mover.AddComponent<Rigidbody>();
        mover.AddComponent<Done_Mover>().speed = -2;
        var forward = Obj("Forward", 0, 0, 90);
        forward.AddComponent<MoveForward>().movementSpeed = 3;
        var spinner = Obj("Spinner").AddComponent<Spinner>();
        spinner.spinspeed = 90;
        spinner.runspeed = 2;
        spinner.risespeed = -1;

        Engine.Run(1);
        // Speed 5 along the forward of an object at yaw 90 is a velocity of 5 along +x.
        Near(new Vector3(5, 0, 0), bolt.GetComponent<Rigidbody>().velocity);
        // The tolerances on these positions allow for the frame steps that make up the second.
        Near(new Vector3(5, 0, 0), bolt.transform.position, 0.15f);
        // A negative speed of -2 along forward at yaw 0 moves the mover to z -2 after 1 s.
        Near(new Vector3(0, 0, -2), mover.transform.position, 0.1f);
        Near(new Vector3(3, 0, 0), forward.transform.position, 0.1f);
        // runspeed 2 moves the spinner along x and risespeed -1 along z, giving (2, 0, -1) after 1
        // s.
        Near(new Vector3(2, 0, -1), spinner.transform.position, 0.1f);
        Assert.NotEqual(0, spinner.transform.eulerAngles.y);
    }

    [Fact]
    public void RotatorsTumbleAndSpinTheRigidbody()
    {
        var tumbler = Obj("Tumbler").AddComponent<RandomRotator>();
        tumbler.tumblemin = 30;
        tumbler.tumblemax = 90;
        var spun = Obj("Spun");
        var body = spun.AddComponent<Rigidbody>();
        spun.AddComponent<Done_RandomRotator>().tumble = 5;

        Engine.Run(0.5f);
        // An unrotated quaternion has w of 1; w = cos(angle / 2), so w below 0.999 means a turn of
        // more than about 5 degrees.
        Assert.True(System.Math.Abs(tumbler.transform.rotation.w) < 0.999f);
        Vector3 spin = body.angularVelocity;
        // The squared spin must be above zero and at most 25, that is a spin of at most the tumble
        // of 5.
        Assert.InRange(spin.x * spin.x + spin.y * spin.y + spin.z * spin.z, 1e-6f, 25);
        Assert.True(System.Math.Abs(spun.transform.rotation.w) < 0.9999f);
    }

    [Fact]
    public void FollowPlayerTurnsTowardAndFollowsThePlayerUntilItIsGone()
    {
        var player = Obj("Player", 10, 0);
        player.tag = "Player";
        var homer = Obj("Homer", 0, 0, 180).AddComponent<FollowPlayer>();
        homer.moveSpeed = 2;
        homer.rotationSpeed = 2;

        Engine.Frame();
        // The player at x 10 lies at a bearing of 90, and the homer, which starts at 180, faces it
        // after a single frame.
        Assert.Equal(90, homer.transform.eulerAngles.y, 1);
        player.transform.position = new Vector3(0, 0, 10);
        Engine.Run(1);
        float yaw = homer.transform.eulerAngles.y;
        // With the player moved to z 10, the homer turns toward 0 but, at rotationSpeed 2, has not
        // reached it after 1 s.
        Assert.InRange(yaw, 1, 80);
        // At moveSpeed 2 the homer covers at most about 2 units in 1 s, part of it toward +z.
        Assert.InRange(homer.transform.position.z, 0.3f, 2);

        Object.Destroy(player);
        Engine.Frame();
        Vector3 stopped = homer.transform.position;
        Engine.Run(0.5f);
        // Once the player is destroyed, the homer must not move at all.
        Near(stopped, homer.transform.position, 0.0001f);
    }

    [Fact]
    public void FollowingFacesTheWorldPointUnderTheMouse()
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 20, 0);
        // Turning 90 about x tips the camera's forward from +Z down to -Y, so it looks straight
        // down from a height of 20.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Input.mousePosition = new Vector3(700, 600, 0);
        var aim = Obj("Aim", 0, 0, 180).AddComponent<Following>();

        Engine.Frame();
        Assert.Equal(45, aim.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void CameraKeepsItsOffsetFromThePlayer()
    {
        var player = Obj("Player", 0, -6);
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 20, 0);
        camera.AddComponent<CameraController>().playa = player;

        // The first frame captures the camera's offset from the player, (0, 20, 0) - (0, 0, -6) =
        // (0, 20, 6).
        Engine.Frame();
        player.transform.position = new Vector3(3, 0, -2);
        Engine.Frame();
        // The player moved to (3, 0, -2), plus the offset (0, 20, 6), gives (3, 20, 4).
        Near(new Vector3(3, 20, 4), camera.transform.position);
    }

    [Fact]
    public void ColorSwitchTintsItsMaterial()
    {
        var tinted = Obj("Tinted");
        tinted.AddComponent<Renderer>();
        tinted.AddComponent<ColorSwitch>().leColor = new Color(1, 0, 1);

        Engine.Frame();
        Assert.Equal(new Color(1, 0, 1), tinted.GetComponent<Renderer>().material.color);
    }

    static GameObject Solid(string name, string tag, float x, float z)
    {
        // Each solid gets its tag and a Collider, so the cleanup components can pick out what
        // touches them.
        var g = Obj(name, x, z);
        g.tag = tag;
        g.AddComponent<Collider>();
        return g;
    }

    [Fact]
    public void CleanUpComponentsDestroyWhatTheyShould()
    {
        Solid("Wall", "Boundary", 5, 0).AddComponent<Bound>();
        Solid("Shot", "Lazer", 5, 0);
        Solid("Rock", "Hazard", 5, 0);
        Solid("Ship", "Player", 5, 0);
        var boundary = Solid("Boundary", "Boundary", -20, 0);
        boundary.transform.localScale = new Vector3(10, 10, 10);
        boundary.AddComponent<Done_DestroyByBoundary>();
        var leaver = Solid("Leaver", "Untagged", -20, 0);
        leaver.AddComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Obj("Spark", 0, -20).AddComponent<Done_DestroyByTime>().lifetime = 0.5f;
        var power = Solid("Power", "Hazard", 0, 20).AddComponent<Power>();
        power.explosion = Engine.Prefab("Boom");
        power.playerExplosion = Engine.Prefab("PlayerBoom");
        Solid("Edge", "Boundary", 0, 20);
        Solid("Victim", "Player", 0, 20);

        Engine.Frame();
        // The Bound wall at x 5 removes the overlapping shot tagged Lazer, but not the rock tagged
        // Hazard or the ship tagged Player.
        Assert.Empty(Named("Shot"));
        Assert.Single(Named("Rock"));
        Assert.Single(Named("Ship"));
        // Power removes itself and the player it overlaps and spawns both explosions, while the
        // boundary-tagged Edge is spared.
        Assert.Empty(Named("Power"));
        Assert.Empty(Named("Victim"));
        Assert.Single(Named("Edge"));
        Assert.Single(Named("Boom(Clone)"));
        Assert.Single(Named("PlayerBoom(Clone)"));
        Engine.Run(0.38f);
        // The leaver moves at 10 per second and the spark has a lifetime of 0.5, so both must
        // still exist about 0.4 s in.
        Assert.Single(Named("Leaver"));
        Assert.Single(Named("Spark"));
        Engine.Run(0.2f);
        Assert.Empty(Named("Leaver"));
        // About 0.6 s in, the leaver has left the scaled boundary box and the spark has timed out.
        Assert.Empty(Named("Spark"));
        // The boundary itself is never destroyed by what leaves it.
        Assert.Single(Named("Boundary"));
    }

    [Fact]
    public void BackgroundScrollsAndWrapsAtTheTileSize()
    {
        var background = Obj("Background");
        background.transform.position = new Vector3(0, -5, 0);
        var scroller = background.AddComponent<Done_BGScroller>();
        scroller.scrollSpeed = 5;
        scroller.tileSizeZ = 4;

        Engine.Run(0.5f);
        // scrollSpeed 5 over 0.5 s moves the background 2.5 along z, still below tileSizeZ 4, and
        // y stays at -5.
        Near(new Vector3(0, -5, 2.5f), background.transform.position);
        Engine.Run(0.5f);
        // After 1 s it has moved 5, and 5 wrapped at 4 leaves 1.
        Near(new Vector3(0, -5, 1), background.transform.position);
    }

    [Fact]
    public void WeaponFiresAfterItsDelayAndEveryFireRateWithSound()
    {
        var ship = Obj("EnemyShip", 0, 5);
        var audio = ship.AddComponent<AudioSource>();
        var weapon = ship.AddComponent<Done_WeaponController>();
        weapon.shot = Engine.Prefab("EnemyBolt");
        weapon.shotSpawn = Child(ship, 0, -1);
        weapon.shotSpawn.rotation = Quaternion.Euler(0, 180, 0);
        weapon.fireRate = 0.5f;
        weapon.delay = 0.3f;

        Engine.Run(0.25f);
        // At 0.25 s the delay of 0.3 has not yet run out, so there is neither a shot nor a sound.
        Assert.Empty(Named("EnemyBolt(Clone)"));
        Assert.False(audio.isPlaying);
        Engine.Run(1);
        // After 1.25 s in total, shots come at 0.3 and 0.8 s; the next one, at 1.3 s, is not yet
        // due.
        Assert.Equal(2, Named("EnemyBolt(Clone)").Count);
        Assert.True(audio.isPlaying);
        // The shot spawn is the child 1 unit behind the ship at z 5, so z 4.
        Near(new Vector3(0, 0, 4), Named("EnemyBolt(Clone)")[0].transform.position);
        Assert.Equal(new float[] { 180, 180 }, Yaws("EnemyBolt(Clone)"));
    }

    [Fact]
    public void DonePlayerMovesStaysInItsBoundaryBanksAndFires()
    {
        var ship = Obj("Player");
        var body = ship.AddComponent<Rigidbody>();
        ship.AddComponent<Collider>();
        var player = ship.AddComponent<Done_PlayerController>();
        player.speed = 10;
        player.tilt = 4;
        player.boundary = new Done_Boundary { xMin = -6, xMax = 6, zMin = -4, zMax = 8 };
        player.shot = Engine.Prefab("Bolt");
        player.shotSpawn = Child(ship, 0, 1.25f);
        player.fireRate = 0.25f;

        Input.SetAxis("Horizontal", 0.5f);
        Input.SetButton("Fire1", true);
        Engine.Run(0.4f);
        // An axis of 0.5 times speed 10 is 5 units per second, so 2 along x after 0.4 s.
        Near(new Vector3(2, 0, 0), ship.transform.position, 0.15f);
        // Banking is the x velocity times -tilt, 5 times -4 = -20, which reads back as 340 about
        // z.
        Assert.Equal(340, ship.transform.eulerAngles.z, 1);
        // Holding Fire1 with fireRate 0.25 over 0.4 s gives bolts at 0 and 0.25 s.
        Assert.Equal(2, Named("Bolt(Clone)").Count);
        Input.SetButton("Fire1", false);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", -1);
        Engine.Run(1);
        // Clamped at each step before the step moves it.
        Assert.InRange(ship.transform.position.z, -4.21f, -4);
        // With the horizontal axis back at 0, no x velocity is left.
        Assert.Equal(0, body.velocity.x);
        // With Fire1 released, no more bolts are added.
        Assert.Equal(2, Named("Bolt(Clone)").Count);
    }
}
