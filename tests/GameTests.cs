/*
 * Runs the whole game on the engine's frame loop and checks what the players would see: label
 * texts, scene names, mage positions and teams, chicken counts and bonus flags. Launch is the
 * shared start: it boots the scenes, seeds Random, sets the input mode on the PlayerManager,
 * launches a round and runs the frame that builds the game scene. The other helpers find managers
 * through the object tagged GameManager and read labels by object name, so the assertions depend
 * on those names and tags. Engine time moves only through Frame and Run, so the order of presses,
 * axis values and these calls decides each outcome.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Each test starts the game as example/ does, on the engine stand-in's frame loop, and reads what
// the players would see. The engine is static, so the tests of this one class run one at a time.
public class GameTests
{
    /// <summary>
    /// Seeding comes after the boot frame and before LaunchGame, so the random draws made in the
    /// game scene follow seed, which the golden-chicken cases rely on.
    /// </summary>
    static void Launch(bool firstPlayerKeyboard = false, int seed = 1)
    {
        GameScenes.Start();
        // This frame carries out the pending switch to the main menu, as the boot test shows.
        Engine.Frame();
        Random.InitState(seed);
        // The keyboard choice is set before LaunchGame, and the launch tests show the mages' input
        // slots then follow it.
        Manager<PlayerManager>().SetIsFirstPLayerKeyboard(firstPlayerKeyboard);
        Manager<GameManager>().LaunchGame();
        // The frame in which the game scene replaces the menu and its objects wake.
        Engine.Frame();
    }

    /// <summary>
    /// Every manager type is read from the one object tagged GameManager, which the boot test shows
    /// surviving the switch to the menu.
    /// </summary>
    static T Manager<T>() => GameObject.FindGameObjectWithTag("GameManager").GetComponent<T>();
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;
    static CharacterMovement[] Mages => Object.FindObjectsOfType<CharacterMovement>();
    static ChickenTeam[] Chickens => Object.FindObjectsOfType<ChickenTeam>();

    // A press of the fire button, then the second in which the sneeze lands.
    static void Sneeze(int player)
    {
        // The sneeze lands about half a second after the press and its hitbox stays on for half a
        // second, so one second covers the whole sneeze.
        Input.Press("Fire_GamePad_p" + player);
        Engine.Run(1);
    }

    static string Printed(Action act)
    {
        // Sound events show up as printed text, so the console is swapped to catch them; finally
        // puts it back even when act throws.
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { act(); } finally { Console.SetOut(console); }
        return printed.ToString();
    }

    [Fact]
    public void Boot_GoesToTheMainMenuAndKeepsTheGameManager()
    {
        GameScenes.Start();
        // The manager is found before the first frame, so Assert.Same shows the same object
        // survives the scene load.
        GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
        Engine.Frame();
        Assert.Equal("MainMenu", Scene);
        Assert.True(manager);
        Assert.Same(manager, GameObject.FindGameObjectWithTag("GameManager"));
    }

    [Fact]
    public void Launch_ShowsZeroScoresAndPutsBothMagesOnTheirSpawnsAndTeams()
    {
        Launch();
        Assert.Equal("Score red : 0", Shown("TextScoreRed"));
        Assert.Equal("Score blue : 0", Shown("TextScoreBlue"));
        CharacterMovement one = Mages[0], two = Mages[1];
        Assert.Equal(new Vector3(-10, 0, 0), one.transform.position);
        Assert.Equal(new Vector3(10, 0, 0), two.transform.position);
        // The first mage is red and draws to the left half of the screen, the second is blue and
        // draws from x 0.5; the second camera's mask clears only bit 12.
        Assert.Equal((ColorTeam.RED, ColorTeam.BLUE), (one.GetComponent<TeamPlayer>().colorTeam, two.GetComponent<TeamPlayer>().colorTeam));
        Assert.Equal(Color.blue, two.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].color);
        Assert.Equal((0f, 0.5f), (one.GetComponentInChildren<Camera>().rect.x, two.GetComponentInChildren<Camera>().rect.x));
        Assert.Equal(~(1 << 12), two.GetComponentInChildren<Camera>().cullingMask);
        Assert.Equal((1, 2), (one.numPlayerInput, two.numPlayerInput));
    }

    [Fact]
    public void Launch_WithPlayerOneOnTheKeyboard_BothUseSlotOne_AndASecondRoundStartsFromZero()
    {
        Launch(firstPlayerKeyboard: true);
        // With player 1 on the keyboard, both mages read slot 1, since the keyboard and gamepad
        // axes have different names.
        Assert.Equal((1, 1), (Mages[0].numPlayerInput, Mages[1].numPlayerInput));
        Manager<GameManager>().AddScore(ColorTeam.RED);
        // FinishGame and its frame load the end screen; the second LaunchGame then brings back two
        // mages and a score of zero, not the earlier red point.
        Manager<GameManager>().FinishGame();
        Engine.Frame();
        Manager<GameManager>().LaunchGame();
        Engine.Frame();
        Assert.Equal("Score red : 0", Shown("TextScoreRed"));
        Assert.Equal(2, Mages.Length);
    }

    [Fact]
    public void Timer_CountsDownFrom120InMinutesAndSeconds_ThenLoadsTheEndScreen()
    {
        Launch();
        // One frame after launch the display already reads 01:59; after 60 s more it reads 00:59,
        // and another 60 s makes 120 s, which ends the game.
        Engine.Frame();
        Assert.Equal("01:59", Shown("Minutes") + ":" + Shown("Seconds"));
        Engine.Run(60);
        Assert.Equal("00:59", Shown("Minutes") + ":" + Shown("Seconds"));
        Engine.Run(60);
        Assert.Equal("EndGameMenu", Scene);
    }

    [Theory]
    [InlineData(2, 1, "Red team won \n2 to 1", ColorTeam.RED, 1f, 0f)]
    [InlineData(1, 2, "Blue team won \n2 to 1", ColorTeam.BLUE, 0f, 1f)]
    [InlineData(1, 1, "Egality ! \n1 to 1", ColorTeam.RED, 1f, 1f)]
    public void EndScreen_ShowsTheResultHatColourAndWinner(int red, int blue, string result, ColorTeam winner, float hatRed, float hatBlue)
    {
        Launch();
        // Each call adds one point, so red 2 and blue 1 shows the red result; a tie shows both
        // counts and a hat with r and b at 1, and the winner field is then RED.
        for (int i = 0; i < red; i++) Manager<GameManager>().AddScore(ColorTeam.RED);
        for (int i = 0; i < blue; i++) Manager<GameManager>().AddScore(ColorTeam.BLUE);
        Manager<GameManager>().FinishGame();
        Engine.Frame();
        Assert.Equal(result, GameObject.FindGameObjectWithTag("TextScoreEndGame").GetComponent<Text>().text);
        Color hat = GameObject.FindGameObjectWithTag("EndGameHat").GetComponent<SkinnedMeshRenderer>().materials[1].color;
        Assert.Equal((hatRed, hatBlue), (hat.r, hat.b));
        Assert.Equal(winner, GameObject.Find("Chicken_dance_movedance").GetComponent<BonusShoutEndGame>().colorWin);
    }

    [Fact]
    public void Moving_KeyboardAndGamepadMoveTheMageWhereItFaces_AndTheCameraTiltStopsAt50()
    {
        Launch(firstPlayerKeyboard: true);
        Transform one = Mages[0].transform, two = Mages[1].transform;
        Input.SetAxis("Vertical_Keyboard_p1", 1);
        Engine.Run(1);
        Input.SetAxis("Vertical_Keyboard_p1", 0);
        // One second of full forward input moves the keyboard mage from z 0 to z 5, so the speed
        // is 5 units a second.
        Assert.Equal(5, one.position.z, 2);

        // Player 2 takes gamepad slot 1: a quarter turn, after which forward is +x.
        Input.SetAxis("MouseX_GamePad_p1", 1);
        // A full turn axis for 0.3 s makes the quarter turn; one second forward then takes the
        // mage from x 10 to x 15.
        Engine.Run(0.3f);
        Input.SetAxis("MouseX_GamePad_p1", 0);
        Input.SetAxis("Vertical_GamePad_p1", 1);
        Engine.Run(1);
        Assert.Equal((15, 0), (Math.Round(two.position.x, 2), Math.Round(two.position.z, 2)));

        Input.SetAxis("MouseY_Keyboard_p1", 1);
        Engine.Run(1);
        // Full upward input tilts the camera only as far as -50 degrees; full downward input stops
        // it at 50.
        Assert.Equal(-50, one.Find("Cam").localEulerAngles.x);
        Input.SetAxis("MouseY_Keyboard_p1", -1);
        Engine.Run(1);
        Assert.Equal(50, one.Find("Cam").localEulerAngles.x);
    }

    [Fact]
    public void Sneezing_SoundsAtOnce_ParticlesTissueAndHitboxHalfASecondLaterForHalfASecond_NoSecondSneezeInCooldown()
    {
        Launch();
        Character one = Mages[0].GetComponent<Character>();
        one.transform.localEulerAngles = new Vector3(0, 90, 0);
        // Child 1 of the mage holds the sneeze hitbox.
        CapsuleCollider hitbox = one.transform.GetChild(1).GetComponent<CapsuleCollider>();
        Assert.Contains("event:/SFX/MageRShot", Printed(() => { Input.Press("Fire_GamePad_p1"); Engine.Frame(); }));
        // At 0.48 s after the press neither the hitbox nor the sneeze particles are on; the next
        // frame turns both on.
        Engine.Run(0.48f);
        Assert.False(hitbox.enabled || one.atchoum.isPlaying);
        Engine.Frame();
        Assert.True(hitbox.enabled && one.atchoum.isPlaying);
        // A new tissue, pushed up and the way the turned mage faces (+x).
        Vector3 push = Assert.Single(Object.FindObjectsOfType<Rigidbody>()).velocity;
        Assert.Equal((1, 1, 0), (Math.Round(push.x, 2), Math.Round(push.y, 2), Math.Round(push.z, 2)));
        // A second press within the cooldown plays no sound, and the hitbox goes off once its
        // half-second is over.
        Assert.DoesNotContain("MageRShot", Printed(() => { Input.Press("Fire_GamePad_p1"); Engine.Run(0.5f); }));
        Assert.False(hitbox.enabled);
    }

    [Fact]
    public void Converting_ANeutralChickenBecomesTheShootersTeamAndScoresOne()
    {
        Launch();
        // After 4.5 s a neutral chicken is within reach of player 1's sneeze, as the single red
        // chicken then shows.
        Engine.Run(4.5f);
        Sneeze(1);
        Assert.Equal("Score red : 1", Shown("TextScoreRed"));
        ChickenTeam red = Assert.Single(Chickens, c => c.ColorTeam == ColorTeam.RED);
        Assert.Equal("RedTeam", red.transform.Find("Geometry_chicken/Head").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal("redChick", red.transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture.name);
    }

    [Fact]
    public void Stealing_MovesExactlyOnePoint_AndOwnTeamsChickenChangesNothing()
    {
        Launch();
        // Player 2 walks over beside player 1 while the first chicken spawns in front of them.
        Input.SetAxis("Horizontal_GamePad_p2", -1);
        Engine.Run(4);
        Input.SetAxis("Horizontal_GamePad_p2", 0);
        Engine.Run(0.5f);
        Sneeze(1);
        // The second sneeze of player 1 hits a chicken red already owns, so the red score stays at
        // 1.
        Engine.Run(1);
        Sneeze(1);
        Assert.Equal(("Score red : 1", "Score blue : 0"), (Shown("TextScoreRed"), Shown("TextScoreBlue")));
        // Player 2's sneeze moves one point: red goes from 1 to 0 and blue from 0 to 1.
        Sneeze(2);
        Assert.Equal(("Score red : 0", "Score blue : 1"), (Shown("TextScoreRed"), Shown("TextScoreBlue")));
        ChickenTeam stolen = Assert.Single(Chickens, c => c.ColorTeam != ColorTeam.NONE);
        Assert.Equal(ColorTeam.BLUE, stolen.ColorTeam);
        Assert.Equal("BlueTeam", stolen.transform.Find("Geometry_chicken/Head").GetComponent<SkinnedMeshRenderer>().material.name);
    }

    [Fact]
    public void Spawning_BringsChickensUntilMaxBotsThenStops()
    {
        Launch();
        Engine.Run(5);
        // After 5 s one or two chickens exist; by 50 s there are 10, and ten more seconds add
        // none.
        Assert.InRange(Chickens.Length, 1, 2);
        Engine.Run(45);
        Assert.Equal(10, Chickens.Length);
        Engine.Run(10);
        Assert.Equal(10, Chickens.Length);
    }

    // Seeds under which the first golden chicken lands right in front of the given player.
    [Theory]
    [InlineData(3, 2, "10 True False False False False")]
    [InlineData(18, 1, "5 False True False True False")]
    [InlineData(1, 1, "5 False False True False True")]
    public void GoldenChicken_GivesItsBonusToTheShooterUntilItsTimeRunsOut_AndGoes(int seed, int player, string withBonus)
    {
        Launch(seed: seed);
        // By 5.1 s the first golden chicken has spawned two units in front of the shooter along z.
        Engine.Run(5.1f);
        GolDRogerChicken golden = Assert.Single(Object.FindObjectsOfType<GolDRogerChicken>());
        Character shooter = Mages[player - 1].GetComponent<Character>();
        Assert.Equal(shooter.transform.position + new Vector3(0, 0, 2), golden.transform.position);
        // Speed and the three bonus flags, then whether the NegativePlane and Smoke children are
        // active; each seed gives one bonus: double speed, negative with its plane, or smoke with
        // its object.
        string Bonus() => $"{shooter.speed} {shooter.bonusSpeedActivated} {shooter.bonusNegativectivated} {shooter.bonusSmokeActivated}" +
            $" {shooter.transform.Find("NegativePlane").gameObject.activeSelf} {shooter.transform.Find("Smoke").gameObject.activeSelf}";
        Sneeze(player);
        // A destroyed object compares false, so this checks the chicken is gone after the hit.
        Assert.False(golden);
        Assert.Equal(withBonus, Bonus());
        // Five seconds later every bonus has run out, speed is back to 5, and another golden
        // chicken has spawned.
        Engine.Run(5);
        Assert.Equal("5 False False False False False", Bonus());
        Assert.Single(Object.FindObjectsOfType<GolDRogerChicken>());
    }

    [Fact]
    public void RandomDestinations_SpreadWithin90_AndGoToRandomDestinationMovesOneAndReturnsIt()
    {
        Launch();
        Engine.Frame();
        RandDestination destinations = Object.FindObjectsOfType<RandDestination>().Single();
        Transform[] points = Enumerable.Range(0, destinations.transform.childCount).Select(destinations.transform.GetChild).ToArray();
        Assert.Equal(5, points.Length);
        // The five points lie within 90 units of the parent on x and z, and no two share a
        // position.
        Assert.All(points, p => Assert.True(Math.Abs(p.localPosition.x) <= 90 && Math.Abs(p.localPosition.z) <= 90));
        Assert.Equal(5, points.Select(p => p.position).Distinct().Count());
        Vector3[] before = points.Select(p => p.position).ToArray();
        Transform moved = destinations.GoToRandomDestination();
        // GoToRandomDestination moves exactly one point and returns that point.
        Assert.Equal(new[] { moved }, points.Where((p, i) => !p.position.Equals(before[i])));
    }

    [Fact]
    public void Menu_GoesBackToTheMainMenu_ResetsThePlayers_AndQuits()
    {
        Launch(firstPlayerKeyboard: true);
        Manager<PlayerManager>().SetIsSecondPLayerKeyboard(true);
        Manager<GameManager>().GoToMainMenu();
        Engine.Frame();
        Assert.Equal("MainMenu", Scene);
        // ResetGame clears character1 and both keyboard flags, even with both players set to the
        // keyboard before.
        Manager<PlayerManager>().ResetGame();
        Assert.Null(Manager<PlayerManager>().character1);
        Assert.False(Manager<PlayerManager>().isFirstPlayerKeyboard || Manager<PlayerManager>().isSecondPlayerKeyboard);
        Manager<GameManager>().QuitApplication();
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void NoTeamAndNoBonus_ChangeNothing()
    {
        Launch();
        Character one = Mages[0].GetComponent<Character>();
        Material robe = one.GetComponentInChildren<SkinnedMeshRenderer>().materials[1];
        // The team NONE leaves the robe red, removing a NONE point leaves the red score at 0, and
        // the bonus NONE leaves speed 5 and every flag off.
        Manager<ChangeColorTeam>().SetColorTeam(robe, ColorTeam.NONE);
        Manager<GameManager>().RemoveScore(ColorTeam.NONE);
        GameObject.FindGameObjectWithTag("ManageBots").GetComponent<BotManager>().CallbackAskToBonus(BonusChicken.NONE, one);
        Assert.Equal(Color.red, robe.color);
        Assert.Equal("Score red : 0", Shown("TextScoreRed"));
        Assert.Equal((5f, false, false, false), (one.speed, one.bonusSpeedActivated, one.bonusNegativectivated, one.bonusSmokeActivated));
    }
}
