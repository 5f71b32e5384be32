/*
 * The three scenes in build order, built in code from blank placeholder objects with the components
 * and values that the scenes hold: Menu, Neon and Done_Main.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder runs only when the engine loads that scene, so values that a builder needs
/// must be held in static fields until then.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Add and read only when Neon is built, where it becomes the GameController's
    /// wavestart.
    /// </summary>
    static int wavestart;

    // loaded is told each scene's name as it loads.
    public static void Add(int neonWavestart, Action<string> loaded = null)
    {
        wavestart = neonWavestart;
        // The order of these calls gives the build indices that LoadLevel(int) and
        // Application.loadedLevel use: Menu 0, Neon 1, Done_Main 2.
        Engine.AddScene("Menu", () => { loaded?.Invoke("Menu"); Menu(); });
        Engine.AddScene("Neon", () => { loaded?.Invoke("Neon"); Neon(); });
        Engine.AddScene("Done_Main", () => { loaded?.Invoke("Done_Main"); DoneMain(); });
    }

    /// <summary>
    /// Makes an object placed directly in the loaded scene, as opposed to the templates from Prefab
    /// below.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Makes a template that is kept out of the scene, for Instantiate. The scale given here also
    /// sets the collider's box size, because each Collider is a box of its transform's scale; for
    /// example, Bomb's 8 x 1 x 8 covers a wide patch.
    /// </summary>
    static GameObject Prefab(string name, string tag, float sx = 1, float sy = 1, float sz = 1)
    {
        GameObject g = Engine.Prefab(name);
        g.tag = tag;
        g.transform.localScale = new Vector3(sx, sy, sz);
        g.AddComponent<Collider>();
        return g;
    }

    /// <summary>
    /// Every child sits at height 0; the x and z given here set where spawn points and gun muzzles
    /// lie relative to the ship or boss they belong to.
    /// </summary>
    static Transform Child(GameObject parent, string name, float x, float z)
    {
        var child = new GameObject(name);
        child.transform.position = new Vector3(x, 0, z);
        child.transform.parent = parent.transform;
        return child.transform;
    }

    /// <summary>
    /// The camera is turned 90 degrees about x so that it looks straight down on the x-z plane from
    /// height y. The scrolling background is placed 5 units below the play plane.
    /// </summary>
    static GameObject View(float y, float z)
    {
        GameObject camera = Obj("Main Camera", "MainCamera", 0, y, z);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        Done_BGScroller background = Obj("Background", "Untagged", 0, -5).AddComponent<Done_BGScroller>();
        background.scrollSpeed = -0.25f;
        background.tileSizeZ = 30;
        return camera;
    }

    static void Menu()
    {
        // The camera here is placed at the origin and keeps its default rotation, unlike the one
        // that View makes.
        Obj("Main Camera", "MainCamera").AddComponent<Camera>();
        Obj("PlayButton").AddComponent<PlayGame>();
        GameObject news = Obj("NewsFlash");
        news.AddComponent<NewsFlash>();
        // NewsFlash and the Text share one object, so that behaviour can reach this text through
        // its own GameObject.
        news.AddComponent<Text>().text = "NEON";
    }

    static void Neon()
    {
        // A single explosion template serves as every explosion field in this scene; each copy is
        // removed after 1 second.
        GameObject explosion = Engine.Prefab("Explosion");
        explosion.AddComponent<Done_DestroyByTime>().lifetime = 1;

        // The player's basic shot; the other Lazer-tagged weapons below differ in scale, movement
        // and lifetime.
        GameObject lazer = Prefab("Lazer", "Lazer", 0.2f, 1, 0.6f);
        lazer.AddComponent<Bolt>().speed = 15;
        lazer.AddComponent<Rigidbody>();
        GameObject lazerSnipe = Prefab("LazerSnipe", "Lazer", 0.2f, 3, 0.6f);
        lazerSnipe.AddComponent<Following>();
        lazerSnipe.AddComponent<MoveForward>().movementSpeed = 20;
        GameObject lazerTrap = Prefab("LazerTrap", "Lazer", 0.6f, 1, 0.6f);
        Spinner trap = lazerTrap.AddComponent<Spinner>();
        trap.spinspeed = 180;
        trap.risespeed = 1;
        lazerTrap.AddComponent<Done_DestroyByTime>().lifetime = 4;
        GameObject lazerBomb = Prefab("LazerBomb", "Lazer");
        lazerBomb.AddComponent<MoveForward>().movementSpeed = 8;
        // The bomb template's ring fires the basic lazer with these span and rate settings, and
        // each bomb is removed after 2 seconds.
        Ring(lazerBomb, lazer, 45, 0.5f, false);
        lazerBomb.AddComponent<Done_DestroyByTime>().lifetime = 2;
        GameObject bomb = Prefab("Bomb", "Bomb", 8, 1, 8);
        // The large Bomb also rings out lazers but lives only 0.3 seconds, and its truer flag is
        // set, unlike the lazer bomb's.
        Ring(bomb, lazer, 30, 5, true);
        bomb.AddComponent<Done_DestroyByTime>().lifetime = 0.3f;
        // Both turrets are friendly guns that fire the player's lazer and last 6 seconds. Turret2
        // fires faster (0.15 against 0.4) and is set to mini with a tilt of 360.
        GameObject turret = Gun(Engine.Prefab("Turret"), lazer, 0.4f, true);
        turret.AddComponent<Done_DestroyByTime>().lifetime = 6;
        GameObject turret2 = Gun(Engine.Prefab("Turret2"), lazer, 0.15f, true);
        turret2.GetComponent<Ufo>().tilt = 360;
        turret2.GetComponent<Ufo>().mini = true;
        turret2.AddComponent<Done_DestroyByTime>().lifetime = 6;

        // The plain enemy bullet that most hazards fire, whether directly or through FocusShot and
        // TriShot below.
        GameObject enemyShot = Prefab("EnemyShot", "Hazard", 0.3f, 0.3f, 0.3f);
        enemyShot.AddComponent<Done_Mover>().speed = 6;
        enemyShot.AddComponent<Rigidbody>();
        GameObject focusShot = Engine.Prefab("FocusShot");
        // FocusShot and TriShot both spread enemyShot, by 15 and 20 degrees; focus is set only on
        // FocusShot.
        TriShot focus = focusShot.AddComponent<TriShot>();
        focus.shot = enemyShot;
        focus.angle = 15;
        focus.focus = true;
        GameObject triShot = Engine.Prefab("TriShot");
        triShot.AddComponent<TriShot>().shot = enemyShot;
        triShot.GetComponent<TriShot>().angle = 20;
        GameObject boomShot = Prefab("BoomShot", "Hazard");
        Power power = boomShot.AddComponent<Power>();
        power.explosion = explosion;
        power.playerExplosion = explosion;
        boomShot.AddComponent<MoveForward>().movementSpeed = 4;

        // Builds a hazard template tagged Hazard by default, with its lives, kill points and type.
        // The shared explosion goes into all three of DestroyByContact's explosion fields.
        GameObject Hazard(string name, float lives, int points, string type = "Bomb", string tag = "Hazard")
        {
            GameObject g = Prefab(name, tag);
            DestroyByContact contact = g.AddComponent<DestroyByContact>();
            contact.lives = lives;
            contact.points = points;
            contact.type = type;
            contact.explosion = contact.killexplosion = contact.deathmode = explosion;
            return g;
        }

        // Builds one of the eight edge hazards. run and rise are signs that are scaled to speeds:
        // Lhazard (-1, 0) gets runspeed -3, while LHEXhazard gets -2. A hex version is slower but
        // takes 4 lives for 40 points instead of 1 for 10, and it also fires enemyShot from its
        // own centre.
        GameObject Edge(string name, float run, float rise, bool hex)
        {
            GameObject g = Hazard(name, hex ? 4 : 1, hex ? 40 : 10);
            g.AddComponent<Renderer>();
            g.AddComponent<ColorSwitch>().leColor = new Color(1, 0, 1);
            Spinner spinner = g.AddComponent<Spinner>();
            spinner.spinspeed = 90;
            spinner.runspeed = run * (hex ? 2 : 3);
            spinner.risespeed = rise * (hex ? 2 : 3);
            if (hex)
            {
                Spear spear = g.AddComponent<Spear>();
                spear.shot = enemyShot;
                spear.startWait = 1;
                spear.fireRate = 1.5f;
                spear.angle = 30;
                spear.shotSpawn = g.transform;
            }
            return g;
        }

        // The first of the colour hazards: a tumbling hazard that fires the FocusShot spread,
        // starting after 2 seconds.
        GameObject redS = Hazard("REDshazard", 2, 20);
        Tumble(redS);
        Spear aimed = redS.AddComponent<Spear>();
        aimed.shot = focusShot;
        aimed.startWait = 2;
        aimed.shoots = true;
        // Rings of enemyShot, removed after 7 seconds.
        GameObject redT = Hazard("REDthazard", 3, 30);
        Ring(redT, enemyShot, 60, 2, false);
        redT.AddComponent<Done_DestroyByTime>().lifetime = 7;
        // Turns toward and follows the player, and is removed after 10 seconds.
        GameObject redP = Hazard("REDphazard", 3, 30);
        FollowPlayer follow = redP.AddComponent<FollowPlayer>();
        follow.moveSpeed = 2;
        follow.rotationSpeed = 2;
        redP.AddComponent<Done_DestroyByTime>().lifetime = 10;
        // A hostile gun firing enemyShot every 0.8 seconds; with 5 lives it is the toughest of
        // these hazards.
        GameObject blueH = Gun(Hazard("BLUEhhazard", 5, 50), enemyShot, 0.8f, false);
        blueH.AddComponent<Done_DestroyByTime>().lifetime = 8;

        // Small, fast, one-life hazard; its only source is the boss's Masterrock, which spawns it.
        GameObject midget = Hazard("Midget", 1, 5);
        midget.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        midget.AddComponent<MoveForward>().movementSpeed = 4;
        // The boss template uses the type and tag "Boss", and 30 lives for 500 points. Its 3 x 1 x
        // 3 scale widens its collider box.
        GameObject octagon = Hazard("Octagon", 30, 500, "Boss", "Boss");
        octagon.transform.localScale = new Vector3(3, 1, 3);
        octagon.AddComponent<AudioSource>();
        Masterrock master = octagon.AddComponent<Masterrock>();
        master.startUp = 8;
        master.midgetRate = 1.5f;
        master.hazard = midget;
        master.angle = 20;
        // Four muzzles sit on the diagonals at plus or minus 2.5 on x and z, one per corner of the
        // boss.
        master.gun = Child(octagon, "gun", 2.5f, 2.5f);
        master.gun1 = Child(octagon, "gun1", -2.5f, 2.5f);
        master.gun2 = Child(octagon, "gun2", 2.5f, -2.5f);
        master.gun3 = Child(octagon, "gun3", -2.5f, -2.5f);
        // A second behaviour on the same boss fires the three special shots in bursts of 3. Its
        // muzzle is a separate child, also named "gun", placed below the centre at z -2.5.
        ServantRock servant = octagon.AddComponent<ServantRock>();
        servant.startUp = 9;
        servant.fireRate = 2;
        servant.spamCount = 3;
        servant.spamRate = 0.3f;
        servant.focushazard = focusShot;
        servant.trihazard = triShot;
        servant.boomhazard = boomShot;
        servant.gun = Child(octagon, "gun", 0, -2.5f);
        servant.angle = 25;

        // Every pickup tumbles and sinks at risespeed -1; the ten below differ only by name.
        GameObject Pickup(string name)
        {
            GameObject g = Prefab(name, "Pickup");
            g.AddComponent<Powerup>();
            Tumble(g);
            g.AddComponent<Spinner>().risespeed = -1;
            return g;
        }

        // Neon's camera sits at height 20 above the origin.
        GameObject camera = View(20, 0);
        // The destroy-by-boundary box is 32 x 36, centred on the origin.
        Boundary(0, 32, 36);
        // Four walls frame the play area: the side walls at x = 9.5 are 1 wide and 23 long, and
        // the ends at z = 11.5 are 20 wide, which leaves the inside from -9 to 9 on x and from -11
        // to 11 on z.
        foreach (var (x, z, sx, sz) in new[] { (9.5f, 0f, 1f, 23f), (-9.5f, 0f, 1f, 23f), (0f, 11.5f, 20f, 1f), (0f, -11.5f, 20f, 1f) })
        {
            GameObject wall = Obj("Wall", "Boundary", x, 0, z);
            wall.transform.localScale = new Vector3(sx, 1, sz);
            wall.AddComponent<Collider>();
            wall.AddComponent<Bound>();
        }
        // These Text objects start empty and are handed to the controller and the player, which
        // write the score, alerts, lives and bombs into them.
        Text score = Obj("Score").AddComponent<Text>();
        Text alert = Obj("Alert").AddComponent<Text>();
        Text lives = Obj("Lives").AddComponent<Text>();
        Text bombs = Obj("Bombs").AddComponent<Text>();
        AudioSource powerAudio = Obj("PowerAudio").AddComponent<AudioSource>();

        // The controller object also carries the AudioSource that is given to it as TypeAudio.
        GameObject controllerObject = Obj("GameController", "GameController", 0, 0, 7);
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.TypeAudio = controllerObject.AddComponent<AudioSource>();
        controller.hazardCount = 4;
        controller.spawnWait = 0.5f;
        controller.startWait = 1;
        controller.waveWait = 2;
        controller.wavestart = wavestart;
        controller.REDschance = 0.3f;
        controller.BLUEhchance = 0.1f;
        controller.REDpchance = 0.3f;
        controller.REDtchance = 0.6f;
        controller.powerChance = 0.15f;
        controller.power2Chance = 0.1f;
        controller.HEXChance = 0.04f;
        // The edge and HEX hazards share one spawn vector, and the RED hazards and pickups share a
        // smaller one.
        controller.spawnhazards = controller.spawnHEXhazards = new Vector3(12, 0, 14);
        controller.spawnREDhazards = controller.spawnPower = new Vector3(7, 0, 9);
        controller.alertText = "NEON";
        controller.count = score;
        controller.alertScreen = alert;
        // One edge hazard for each direction, in plain and hex forms, each with its run and rise
        // sign.
        controller.Lhazard = Edge("Lhazard", -1, 0, false);
        controller.Rhazard = Edge("Rhazard", 1, 0, false);
        controller.Uhazard = Edge("Uhazard", 0, 1, false);
        controller.Dhazard = Edge("Dhazard", 0, -1, false);
        controller.LHEXhazard = Edge("LHEXhazard", -1, 0, true);
        controller.RHEXhazard = Edge("RHEXhazard", 1, 0, true);
        controller.UHEXhazard = Edge("UHEXhazard", 0, 1, true);
        controller.DHEXhazard = Edge("DHEXhazard", 0, -1, true);
        controller.REDshazard = redS;
        controller.REDthazard = redT;
        controller.REDphazard = redP;
        controller.BLUEhhazard = blueH;
        controller.Octagon = octagon;
        controller.powerGreen = Pickup("Tetrahedron Green");
        controller.powerBlue = Pickup("Tetrahedron Blue");
        controller.powerPurple = Pickup("Tetrahedron Purple");
        controller.powerYellow = Pickup("Tetrahedron Yellow");
        controller.powerCyan = Pickup("Tetrahedron Cyan");
        controller.powerRed = Pickup("Tetrahedron Red");
        controller.powerWHITE = Pickup("Tetrahedron WHITE");
        controller.powerRed2 = Pickup("Icosahedron Red");
        controller.powerGreen2 = Pickup("Icosahedron Green");
        controller.powerBlue2 = Pickup("Icosahedron Blue");

        // The ship starts at z -6, the opposite end of the walled area from the GameController at
        // z 7.
        GameObject ship = Obj("Player", "Player", 0, 0, -6);
        Player player = ship.AddComponent<Player>();
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<Collider>();
        ship.AddComponent<Renderer>();
        ship.AddComponent<AudioSource>();
        player.lives = 3;
        player.playerbombs = 2;
        player.speed = 8;
        player.fireRate = 0.2f;
        player.bombRate = 1;
        player.hphitRate = 2;
        player.GameController = controller;
        player.PowerAudio = powerAudio;
        player.counter = lives;
        player.bombcounter = bombs;
        // Four muzzles are spread symmetrically across the ship's nose, the outer two set further
        // back.
        player.shotSpawn = Child(ship, "shotSpawn", -0.6f, 0.4f);
        player.shotSpawn1 = Child(ship, "shotSpawn1", -0.2f, 0.7f);
        player.shotSpawn2 = Child(ship, "shotSpawn2", 0.2f, 0.7f);
        player.shotSpawn3 = Child(ship, "shotSpawn3", 0.6f, 0.4f);
        // The seven colour children all sit at the ship's centre; the player script reaches them
        // through these fields.
        player.White = Child(ship, "White", 0, 0).gameObject;
        player.Red = Child(ship, "Red", 0, 0).gameObject;
        player.Cyan = Child(ship, "Cyan", 0, 0).gameObject;
        player.Yellow = Child(ship, "Yellow", 0, 0).gameObject;
        player.Green = Child(ship, "Green", 0, 0).gameObject;
        player.Blue = Child(ship, "Blue", 0, 0).gameObject;
        player.Purple = Child(ship, "Purple", 0, 0).gameObject;
        player.bomb = bomb;
        player.playerExplosion = explosion;
        player.lazer = lazer;
        player.lazerSnipe = lazerSnipe;
        player.lazerTrap = lazerTrap;
        player.lazerBomb = lazerBomb;
        player.turret = turret;
        player.turret2 = turret2;
        // The camera is given the ship as its target, so that it can follow it.
        camera.AddComponent<CameraController>().playa = ship;
    }

    /// <summary>
    /// Boundary boxes are 10 high, which keeps objects at any height used here inside them.
    /// </summary>
    static void Boundary(float z, float sx, float sz)
    {
        GameObject boundary = Obj("Boundary", "Boundary", 0, 0, z);
        boundary.transform.localScale = new Vector3(sx, 10, sz);
        boundary.AddComponent<Collider>();
        boundary.AddComponent<Done_DestroyByBoundary>();
    }

    /// <summary>
    /// Done_Main uses a lower camera, at 10, pushed forward to z 5, with a 15 x 20 boundary around
    /// the same z.
    /// </summary>
    static void DoneMain()
    {
        View(10, 5);
        Boundary(5, 15, 20);
        // The bolts stay Untagged while the asteroid and the enemy ship are Hazard; the spawn
        // speeds are 20 for the bolts and -5 for the hazards.
        GameObject bolt = Mover(Prefab("Bolt", "Untagged"), 20);
        GameObject enemyBolt = Mover(Prefab("EnemyBolt", "Untagged"), 20);
        GameObject asteroid = Mover(Prefab("Asteroid", "Hazard"), -5);
        asteroid.AddComponent<Done_RandomRotator>().tumble = 5;
        GameObject enemyShip = Mover(Prefab("EnemyShip", "Hazard"), -5);
        Done_WeaponController weapon = enemyShip.AddComponent<Done_WeaponController>();
        weapon.shot = enemyBolt;
        // The enemy's muzzle sits 1 unit behind it on z and is turned 180 degrees about y, so its
        // shots point the other way from the player's.
        weapon.shotSpawn = Child(enemyShip, "shotSpawn", 0, -1);
        weapon.shotSpawn.rotation = Quaternion.Euler(0, 180, 0);
        weapon.fireRate = 1.5f;
        weapon.delay = 0.5f;
        enemyShip.AddComponent<AudioSource>();

        Done_GameController controller = Obj("GameController", "GameController").AddComponent<Done_GameController>();
        controller.hazards = new[] { asteroid, enemyShip };
        controller.spawnValues = new Vector3(6, 0, 14);
        controller.hazardCount = 10;
        controller.spawnWait = 0.75f;
        controller.startWait = 1;
        controller.waveWait = 4;
        // The three GUITexts start empty and report each change through the engine's text
        // callback.
        controller.scoreText = Obj("ScoreText").AddComponent<GUIText>();
        controller.restartText = Obj("RestartText").AddComponent<GUIText>();
        controller.gameOverText = Obj("GameOverText").AddComponent<GUIText>();

        GameObject ship = Obj("Player", "Player");
        Done_PlayerController player = ship.AddComponent<Done_PlayerController>();
        player.speed = 10;
        player.tilt = 4;
        // The limits within which the player is kept, from -6 to 6 on x and from -4 to 8 on z.
        player.boundary = new Done_Boundary { xMin = -6, xMax = 6, zMin = -4, zMax = 8 };
        player.shot = bolt;
        player.shotSpawn = Child(ship, "shotSpawn", 0, 1.25f);
        player.fireRate = 0.25f;
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<Collider>();
    }

    /// <summary>
    /// Gives a template a constant-speed mover and the Rigidbody that the engine needs to move it.
    /// </summary>
    static GameObject Mover(GameObject g, float speed)
    {
        g.AddComponent<Done_Mover>().speed = speed;
        g.AddComponent<Rigidbody>();
        return g;
    }

    /// <summary>
    /// Attaches a SpecialBomb that fires shot with the given span, rate and truer flag; the lazer
    /// bomb, the Bomb and REDthazard use it.
    /// </summary>
    static void Ring(GameObject g, GameObject shot, int span, float rate, bool truer)
    {
        SpecialBomb ring = g.AddComponent<SpecialBomb>();
        ring.shot = shot;
        ring.span = span;
        ring.rate = rate;
        ring.truer = truer;
    }

    /// <summary>
    /// Turns an object into a Ufo gun; friendly marks the player's turrets apart from the hostile
    /// BLUEhhazard. Each gun also gets its own AudioSource.
    /// </summary>
    static GameObject Gun(GameObject g, GameObject shot, float fireRate, bool friendly)
    {
        Ufo ufo = g.AddComponent<Ufo>();
        ufo.shot = shot;
        ufo.fireRate = fireRate;
        ufo.friendly = friendly;
        g.AddComponent<AudioSource>();
        return g;
    }

    /// <summary>
    /// Tumbling speed is drawn between 30 and 90; both the aiming red hazard and the pickups use
    /// it.
    /// </summary>
    static void Tumble(GameObject g)
    {
        RandomRotator rotator = g.AddComponent<RandomRotator>();
        rotator.tumblemin = 30;
        rotator.tumblemax = 90;
    }
}
