/*
 * Runs the program's scenes through the engine frame by frame and checks what they show, spawn and
 * score, from the menu and intro through waves, the boss, damage, game over, the player's controls
 * and pickups, to the second game's controller. Every text the engine shows is appended to a list,
 * so tests can assert exact sequences of values. Watch gathers objects over a span of engine time,
 * and Effect sums up the player's firing and movement as one string compared against expected
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The example's scenes, run as the program runs them.
public class SceneTests : EngineTest
{
    /// <summary>
    /// Entries read "name: value" in show order; the base constructor has already cleared the
    /// engine when the hook is set.
    /// </summary>
    readonly List<string> shown = new List<string>();

    public SceneTests()
    {
        Engine.TextShown = (text, value) => shown.Add(text.name + ": " + value);
    }

    static void Load(string scene, int wavestart = 1)
    {
        // The tests pass 10 for the boss wave and 11 for later unlocks; the wave is given to
        // Scenes before the level loads.
        Scenes.Add(wavestart);
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    static T Find<T>(string name) where T : Component
    {
        // Takes the first active object of that name; an empty match throws rather than returning
        // null.
        return Named(name)[0].GetComponent<T>();
    }

    static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        // Copies get "(Clone)" added to their names, which the name checks match on; the frame
        // lets the copy's contacts take effect, so a laser spawned on a target has already hit it
        // when Spawn returns.
        GameObject copy = Object.Instantiate(prefab, position, Quaternion.identity);
        Engine.Frame();
        return copy;
    }

    // Neon with its waves stopped, so that nothing comes near the Player, and the mouse at the top.
    static Player PlayerScene()
    {
        Load("Neon");
        Engine.Frame();
        // Named only finds active objects, so the controller is fetched before it is switched off.
        GameObject controller = Named("GameController")[0];
        controller.SetActive(false);
        controller.SetActive(true);
        Input.mousePosition = new Vector3(400, 600, 0);
        return Find<Player>("Player");
    }

    static GameObject Prefab(Player player, string name)
    {
        // Reads every public field of GameController off the player's controller; fields holding
        // no GameObject become null through as and are skipped, and First throws when no prefab
        // has the name.
        return typeof(GameController).GetFields().Select(f => f.GetValue(player.GameController) as GameObject)
            .First(g => g != null && g.name == name);
    }

    // Every object named name that shows up while the engine runs for the given seconds.
    static HashSet<GameObject> Watch(string name, float seconds)
    {
        var seen = new HashSet<GameObject>();
        float end = Time.time + seconds;
        // The 1e-4 margin keeps float drift in summed frame times from adding a frame past the
        // end; the set counts each object once however many frames it lives, and an empty prefix
        // matches every object.
        while (Time.time < end - 1e-4f)
        {
            Engine.Frame();
            seen.UnionWith(Engine.Objects().Where(g => g.name.StartsWith(name)));
        }
        return seen;
    }

    [Fact]
    public void MenuPlayButtonLoadsNeon()
    {
        Load("Menu");
        Assert.Contains("NewsFlash: NEON", shown);
        Find<PlayGame>("PlayButton").Play();
        Engine.Frame();
        // Level 1 is Neon, and the menu's button is gone once it loads.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Empty(Named("PlayButton"));
        Assert.Single(Named("Player"));
    }

    [Fact]
    public void IntroShowsTheAlertTextThenTypesGetReadyThenClears()
    {
        Load("Neon");
        Engine.Run(0.5f);
        Assert.Equal(new[] { "Alert: NEON" }, shown.Where(s => s.StartsWith("Alert")));
        Engine.Run(0.9f);
        // Substring(7) strips "Alert: "; one entry per shown value means the text is typed a
        // letter at a time, and "GET " never appears as an entry of its own.
        Assert.Equal(new[] { "NEON", "G", "GE", "GET", "GET R", "GET RE", "GET REA", "GET READ", "GET READY", "GET READY!" },
            shown.Where(s => s.StartsWith("Alert")).Select(s => s.Substring(7)));
        // At 3.0 s the typed text is still up; by 3.2 s it has been cleared.
        Engine.Run(1.6f);
        Assert.Equal("GET READY!", Find<Text>("Alert").text);
        Engine.Run(0.2f);
        Assert.Equal("", Find<Text>("Alert").text);
    }

    static string[] Edges = { "Lhazard", "Rhazard", "Uhazard", "Dhazard" };

    [Fact]
    public void WavesGrowByOneAndUnlockHexCubesAndPickupsByWave()
    {
        Load("Neon");
        Named("Player")[0].SetActive(false);
        // About seven seconds cover the first wave and the next five the second; Except drops
        // objects already seen, so the counts of five and six are per wave.
        var first = Watch("", 7.3f);
        var second = Watch("", 5).Except(first).ToList();
        Assert.Equal(5, first.Count(g => Edges.Any(e => g.name == e + "(Clone)")));
        Assert.Equal(6, second.Count(g => Edges.Any(e => g.name == e + "(Clone)")));
        Assert.All(Edges, e => Assert.Contains(first.Concat(second), g => g.name == e + "(Clone)"));
        Assert.DoesNotContain(first.Concat(second), g => g.name.Contains("HEX") || g.tag == "Pickup"
            || g.name.StartsWith("REDp") || g.name.StartsWith("BLUE"));

        // Reset as the base constructor does, then start at wave 11 to see what later waves
        // unlock.
        Engine.Clear();
        Random.InitState(1);
        Load("Neon", 11);
        Named("Player")[0].SetActive(false);
        var late = Watch("", 25);
        Assert.Contains(late, g => g.name.Contains("HEX"));
        Assert.Contains(late, g => g.name.StartsWith("REDp"));
        Assert.Contains(late, g => g.name.StartsWith("Tetrahedron"));
        Assert.Contains(late, g => g.name.StartsWith("Icosahedron"));
        Assert.DoesNotContain(late, g => g.name.StartsWith("BLUE") || g.name.StartsWith("Octagon"));
    }

    [Fact]
    public void BossWaveHoldsBossBattleUntilTheOctagonDiesThenGivesTheWhitePickup()
    {
        Load("Neon", 10);
        Player player = Find<Player>("Player");
        player.gameObject.SetActive(false);
        GameController controller = Find<GameController>("GameController");
        Engine.Run(3.2f);
        GameObject octagon = Assert.Single(Named("Octagon(Clone)"));
        // The boss enters at (0, 0, 7) and starts the boss battle; here it has 130 lives, against
        // 40 when the same prefab is spawned in the wave-1 test below.
        Near(new Vector3(0, 0, 7), octagon.transform.position);
        Assert.True(controller.bossBattle);
        Assert.Equal(130, octagon.GetComponent<DestroyByContact>().lives);
        var during = Watch("", 10);
        // Edge hazards and Midgets keep coming during the fight, but the white pickup waits for
        // the boss.
        Assert.Contains(during, g => Edges.Any(e => g.name == e + "(Clone)"));
        Assert.Contains(during, g => g.name == "Midget(Clone)");
        Assert.Empty(Named("Tetrahedron WHITE(Clone)"));

        // With one life left a single laser finishes it: the battle ends, the kill scores 500, and
        // the white pickup appears near the boss's spot within about two seconds.
        octagon.GetComponent<DestroyByContact>().lives = 1;
        Spawn(player.lazer, octagon.transform.position);
        Assert.Empty(Named("Octagon(Clone)"));
        Assert.False(controller.bossBattle);
        Assert.Equal("500", Find<Text>("Score").text);
        Engine.Run(2.1f);
        Near(new Vector3(0, 0, 7), Assert.Single(Named("Tetrahedron WHITE(Clone)")).transform.position, 0.5f);
    }

    [Fact]
    public void TargetsLoseLivesByLaserDieAtOrBelowItsHitScoreAndDieOnTheirTypesTag()
    {
        Load("Neon");
        Player player = Find<Player>("Player");
        GameController controller = Find<GameController>("GameController");

        GameObject cube = Spawn(controller.REDshazard, new Vector3(-4, 0, 3));
        int explosions = Named("Explosion(Clone)").Count;
        GameObject laser = Spawn(player.lazer, cube.transform.position);
        // Assert.False on a UnityEngine.Object passes once it is destroyed, so the laser is used
        // up while the cube lives on with 1 life and no score.
        Assert.Equal(1, cube.GetComponent<DestroyByContact>().lives);
        Assert.False(laser);
        Assert.True(cube);
        Assert.Equal("0", Find<Text>("Score").text);
        Spawn(player.lazer, cube.transform.position);
        Assert.False(cube);
        // The two hits add two explosions and the kill scores 20.
        Assert.Equal(explosions + 2, Named("Explosion(Clone)").Count);
        Assert.Equal("20", Find<Text>("Score").text);

        GameObject rock = Spawn(controller.Lhazard, new Vector3(4, 0, 0));
        // A bare collider tagged Bomb destroys the hazard with one explosion but adds nothing to
        // the score.
        new GameObject("Blast") { tag = "Bomb" }.AddComponent<Collider>().transform.position = rock.transform.position;
        Engine.Frame();
        Assert.False(rock);
        Assert.Equal(explosions + 3, Named("Explosion(Clone)").Count);
        Assert.Equal("20", Find<Text>("Score").text);

        GameObject octagon = Spawn(controller.Octagon, new Vector3(0, 0, 3));
        Assert.Equal(40, octagon.GetComponent<DestroyByContact>().lives);
        Assert.True(controller.bossBattle);
        // Touching the Octagon takes every life at once, from 3 to 0, and switches the Player off.
        octagon.transform.position = player.transform.position;
        Engine.Frame();
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal("0", Find<Text>("Lives").text);
        Object.Destroy(octagon);
    }

    [Fact]
    public void GameOverShowsGreyAlertAndLoadsTheMenuThreeSecondsLater()
    {
        Load("Neon");
        Engine.Run(3.2f);
        // Holding Horizontal at 1 for 1.2 s after the 3.2 s intro ends with no Player and no
        // lives; the grey alert stays and the menu loads between 2.8 and 3.1 s later.
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1.2f);
        Assert.False(Named("Player").Any());
        Assert.Equal("0", Find<Text>("Lives").text);
        Assert.Equal("GAME OVER!", Find<Text>("Alert").text);
        Assert.Equal(Color.grey, Find<Text>("Alert").color);
        Engine.Run(2.8f);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Run(0.3f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Single(Named("PlayButton"));
    }

    // The shot fired, volleys in half a second, speed, scale and time scale.
    static string Effect(Player player)
    {
        var before = new HashSet<GameObject>(Engine.Objects());
        // Only new Lazer-tagged objects count, and a non-plain shot name wins over the plain one
        // when both appear.
        Input.SetButton("Fire1", true);
        Engine.Run(0.5f);
        Input.SetButton("Fire1", false);
        var shots = Engine.Objects().Where(g => !before.Contains(g) && g.tag == "Lazer").Select(g => g.name).ToList();
        string shot = shots.FirstOrDefault(n => n != "Lazer(Clone)") ?? "Lazer(Clone)";
        // The axis is released before velocity is read, so the speed is what the one frame with
        // input 1 left.
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        Input.SetAxis("Horizontal", 0);
        float speed = player.GetComponent<Rigidbody>().velocity.x;
        Engine.Frame();
        // Volleys of four are counted with integer division, so twelve plain shots give x3 and
        // thirteen would too.
        return $"{shot.Replace("(Clone)", "")} x{shots.Count(n => n == shot) / 4} speed {speed} scale {player.transform.localScale.x} time {Time.timeScale}";
    }

    /// <summary>
    /// The baseline with no pickup: three volleys in half a second, speed 8, normal scale and time.
    /// </summary>
    const string Plain = "Lazer x3 speed 8 scale 1 time 1";

    [Fact]
    public void PlayerMovesAtSpeedAndFiresFourShotsEveryBlazeRateWithSound()
    {
        Player player = PlayerScene();
        Input.SetAxis("Vertical", 0.5f);
        Engine.Run(0.5f);
        // Half the Vertical axis for half a second must bring the ship to z = -4.
        Near(new Vector3(0, 0, -4), player.transform.position, 0.1f);
        Input.SetAxis("Vertical", 0);
        Assert.Equal(Plain, Effect(player));
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        // The four shots of a volley sit at four distinct x positions.
        Assert.Equal(4, Named("Lazer(Clone)").Select(g => System.Math.Round(g.transform.position.x, 1)).Distinct().Count());
    }

    [Fact]
    public void PlayerBombsOnFire2WithCooldownAndNoneAtZero()
    {
        Player player = PlayerScene();
        Input.SetButton("Fire2", true);
        // Three seconds of Fire2 give two bombs while the shown count goes from 2 to 0, so the
        // cooldown spaces them and none comes at zero.
        Assert.Equal(2, Watch("Bomb(Clone)", 3).Count);
        Assert.Equal(new[] { "Bombs: 2", "Bombs: 1", "Bombs: 0" }, shown.Where(s => s.StartsWith("Bombs")));
    }

    static void Hit(Player player)
    {
        // An Lhazard copy placed on the ship counts as a hit.
        Spawn(Prefab(player, "Lhazard"), player.transform.position);
    }

    [Fact]
    public void HazardCostsALifeOncePerHitRateFlashesTheShipAndTheLastLifeDeactivatesIt()
    {
        Player player = PlayerScene();
        Material material = player.GetComponent<Renderer>().material;
        Assert.True(player.CanBeHit());
        Hit(player);
        Assert.Equal("2", Find<Text>("Lives").text);
        // A hit turns the ship white and opens a window in which CanBeHit is false and further
        // hits cost nothing; it is grey 0.2 s later and can be hit again by 2.2 s.
        Assert.Equal(Color.white, material.color);
        Assert.False(player.CanBeHit());
        Engine.Run(0.2f);
        Assert.Equal(Color.grey, material.color);
        Hit(player);
        Assert.Equal("2", Find<Text>("Lives").text);
        Engine.Run(2);
        Assert.True(player.CanBeHit());
        Hit(player);
        Assert.Equal("1", Find<Text>("Lives").text);
        Assert.True(player.gameObject.activeSelf);
        Engine.Run(2.1f);
        Hit(player);
        Assert.Equal("0", Find<Text>("Lives").text);
        Assert.False(player.gameObject.activeSelf);

        GameObject rock = Spawn(Prefab(player, "Lhazard"), new Vector3(0, 0, 5));
        int explosions = Named("Explosion(Clone)").Count;
        // DeathMode called directly on a hazard adds two explosions.
        rock.GetComponent<DestroyByContact>().DeathMode();
        Assert.Equal(explosions + 2, Named("Explosion(Clone)").Count);
    }

    [Theory]
    [InlineData("Tetrahedron Green", "Green", 5, "Lazer x5 speed 8 scale 1 time 1", "")]
    [InlineData("Tetrahedron Blue", "Blue", 10, "Lazer x3 speed 8 scale 1 time 0.5", "")]
    [InlineData("Tetrahedron Purple", "Purple", 5, "LazerSnipe x2 speed 8 scale 1 time 1", "")]
    [InlineData("Tetrahedron Yellow", "Yellow", 3, "LazerTrap x5 speed 8 scale 1 time 1", "")]
    [InlineData("Tetrahedron Cyan", "Cyan", 10, "Lazer x3 speed 16 scale 0.75 time 1", "")]
    [InlineData("Tetrahedron Red", "Red", 3, Plain, "Turret(Clone)")]
    [InlineData("Icosahedron Red", "Red", 6, Plain, "Turret2(Clone)")]
    [InlineData("Icosahedron Green", "Green", 10, "LazerBomb x3 speed 8 scale 1 time 1", "")]
    [InlineData("Icosahedron Blue", "Blue", 5, "Lazer x3 speed 8 scale 1 time 0.5", "")]
    public void TimedPickupAppliesItsEffectAndColourUntilResetUndoesIt(string pickup, string colour, float seconds, string effect, string placed)
    {
        Player player = PlayerScene();
        Spawn(Prefab(player, pickup), player.transform.position);
        // The pickup is used up on contact, plays the power sound and shows one object named after
        // its colour in place of White.
        Assert.Empty(Named(pickup + "(Clone)"));
        Assert.True(Find<AudioSource>("PowerAudio").isPlaying);
        Assert.Single(Named(colour));
        Assert.Empty(Named("White"));
        Assert.Equal(effect, Effect(player));
        // Effect takes half a second and two frames, so these checks fall about 0.2 s before and
        // after the stated duration.
        Engine.Run(seconds - 0.7f);
        Assert.Single(Named(colour));
        Engine.Run(0.4f);
        Assert.Single(Named("White"));
        Assert.Empty(Named(colour));
        // Turrets placed by Red pickups remain after the effect ends and are removed before the
        // baseline check.
        if (placed != "")
        {
            Object.Destroy(Assert.Single(Named(placed)));
            Engine.Frame();
        }
        Assert.Equal(Plain, Effect(player));
    }

    [Fact]
    public void WhitePickupAddsBombsAndLivesAndHulkGivesALifeBackAfterTheFlashing()
    {
        Player player = PlayerScene();
        Spawn(Prefab(player, "Icosahedron Blue"), player.transform.position);
        Spawn(Prefab(player, "Tetrahedron WHITE"), player.transform.position);
        // From 3 lives and 2 bombs the white pickup adds three of each.
        Assert.Equal("6", Find<Text>("Lives").text);
        Assert.Equal("5", Find<Text>("Bombs").text);
        Assert.Single(Named("Blue"));
        Hit(player);
        Assert.Equal("5", Find<Text>("Lives").text);
        // With the Blue effect still on, the lost life comes back between 1.9 and 2.1 s after the
        // hit.
        Engine.Run(1.9f);
        Assert.Equal("5", Find<Text>("Lives").text);
        Engine.Run(0.2f);
        Assert.Equal("6", Find<Text>("Lives").text);
    }

    [Fact]
    public void DoneGameSpawnsWavesKeepsScoreShowsGameOverAndRestartsOnR()
    {
        Load("Done_Main");
        Done_GameController controller = Find<Done_GameController>("GameController");
        // Two hazards show up in the first two seconds.
        Assert.Equal(2, Watch("", 2).Count(g => g.tag == "Hazard"));
        Assert.Equal("Score: 0", Find<GUIText>("ScoreText").text);
        controller.AddScore(10);
        Assert.Equal("Score: 10", Find<GUIText>("ScoreText").text);
        controller.GameOver();
        Assert.Equal("Game Over!", Find<GUIText>("GameOverText").text);
        // R does nothing before the restart prompt, which appears between 10.2 and 10.8 s after
        // game over; R then loads level 2 within 0.04 s with score and game-over text reset.
        Input.PressKey(KeyCode.R);
        Engine.Run(10.2f);
        Assert.Equal("", Find<GUIText>("RestartText").text);
        Assert.Equal("Game Over!", Find<GUIText>("GameOverText").text);
        Engine.Run(0.6f);
        Assert.Equal("Press 'R' for Restart", Find<GUIText>("RestartText").text);
        Input.PressKey(KeyCode.R);
        Engine.Run(0.04f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Score: 0", Find<GUIText>("ScoreText").text);
        Assert.Equal("", Find<GUIText>("GameOverText").text);
    }
}
