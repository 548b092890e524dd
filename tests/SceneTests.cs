/*
 * xUnit tests that drive Scenes.Run with the same lines the console takes, then check Scenes'
 * static fields, Engine.scene and the shared PlayerPrefs, Time and Input state directly.
 * SceneTests gives each test timeScale 1 and no held buttons, and it runs lines in order, keeping
 * only the last answer. GameTests loads the game scene with a chosen stage, and SelectTests sets
 * the slot pref before loading select. Because all of this state is static, the tests run one at a
 * time, and prefs, Time.time and the last built scene carry over from one test into the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start's scenes are static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one. Without it, a test
    /// left paused would hand the next test timeScale 0, and that test's frames would add no time,
    /// since deltaTime is step times timeScale.
    /// </summary>
    protected SceneTests()
    {
        Time.timeScale = 1;
        Input.buttonsHeld.Clear();
    }

    /// <summary>
    /// Returns the answer to the last line only, or null when no lines are given, so an error
    /// answer to an earlier line goes unseen.
    /// </summary>
    protected static string Run(params string[] lines)
    {
        string state = null;
        foreach (string line in lines)
            state = Scenes.Run(line);
        return state;
    }

    /// <summary>
    /// Counts only objects in Engine.scene, so prefabs and objects whose destroy has come due are
    /// left out.
    /// </summary>
    protected static int Count(string tag)
    {
        return Engine.scene.Count(o => o.tag == tag);
    }
}

public class GameTests : SceneTests
{
    // Pixel centres of the start's buttons on its 480 x 800 screen.
    const string Special = "tap 408 80";
    const string PauseButton = "tap 432 760";
    /// <summary>
    /// Worked from the textures on 480 by 800: Resume at (0.5, 0.55) gives (240, 440), BackToMenu
    /// at (0.5, 0.4) gives (240, 320), and BotaoEspecial at (0.85, 0.1) gives (408, 80).
    /// </summary>
    const string ResumeButton = "tap 240 440";
    const string BackButton = "tap 240 320";

    static move fighter { get { return Scenes.fighter; } }

    static void Load(int stage = 8)
    {
        // The stage pref is set before the load, so it is already in PlayerPrefs when the scene's
        // scripts run their first frame.
        Run("pref NumeroDaFase " + stage, "load game");
    }

    [Fact]
    public void TapOnGroundTurnsFighterAndMovesItThereUntilWithin3Units()
    {
        Load();
        // The ray through pixel (240, 600) leans 200 pixels above the centre. From the camera at
        // (0, 40, -40) it meets y = 0 near z = 32.5, beyond the 20 that is checked.
        Run("tap 240 600");
        Vector3 destination = fighter.destinationPosition;
        Assert.Equal(150, fighter.moveSpeed);
        Assert.True(destination.z > 20);
        Assert.Equal(Quaternion.LookRotation(destination), fighter.transform.rotation);
        // One second is 50 frames.
        Run("wait 1");
        Assert.Equal(0, fighter.moveSpeed);
        Assert.InRange(Vector3.Distance(destination, fighter.transform.position), 0, 3);
    }

    [Fact]
    public void TapOnSpecialOrPauseButtonDoesNotMoveFighter()
    {
        Load();
        // A press held on the button is a GUI touch for 3 seconds, each time it is pressed.
        Input.buttonsHeld.Add("Fire3");
        Run(Special, "wait 0.5");
        Assert.Equal(new Vector3(), fighter.destinationPosition);
        Input.buttonsHeld.Clear();
        // Lets more than the 3 seconds pass with the button released before the second press.
        Run("wait 3");
        Input.buttonsHeld.Add("Fire3");
        Run(Special, "wait 0.5");
        Assert.Equal(new Vector3(), fighter.destinationPosition);
        Input.buttonsHeld.Clear();
        // The first pause tap pauses and the second resumes, and the fighter has not left the
        // origin through either.
        Run(PauseButton, "wait 0.5", PauseButton, "wait 0.5");
        Assert.Equal(new Vector3(), fighter.transform.position);
    }

    [Fact]
    public void PunchDestroysEnemyOneSecondLaterAndKnocksBackTheOthers()
    {
        Load();
        // hit leaves an object tagged Enemy in the scene, so the count is 1 until its destroy
        // comes due.
        Run("hit Enemy");
        Assert.Equal("rigAction_006", fighter.animation.playing);
        Assert.Equal(1, fighter.socosound.plays);
        Assert.True(fighter.ATK.active);
        Assert.Equal(1, Count("Enemy"));
        Run("wait 1");
        Assert.Equal(0, Count("Enemy"));
        Assert.False(fighter.ATK.active);

        foreach (string tag in new[] { "Enemy2", "Enemy3" })
        {
            // The hit object stays in the scene after the wait, so Single finds exactly one object
            // with that tag.
            Run("hit " + tag, "wait 1");
            Rigidbody body = Engine.scene.Single(o => o.tag == tag).components.OfType<Rigidbody>().Single();
            Assert.Equal(new Vector3(10, 0, 0), body.velocity);
        }
    }

    [Fact]
    public void CoinsAddOneTwoAndThreeAndAreSavedAtOnce()
    {
        // Set before the load. The three coins add 1, 2 and 3, so 10 becomes 16.
        Run("pref Dinheiro 10");
        Load();
        Run("hit Coinbronze", "hit Coinprata");
        string state = Run("hit Coinouro");
        Assert.Equal(16, PlayerPrefs.GetInt("Dinheiro"));
        Assert.Contains(" coins=16 ", state);
        Assert.Equal(0, Count("Coinouro"));
    }

    [Fact]
    public void BarrierHealsOneLifePerFireRateUpToThree()
    {
        Load();
        // Two hits take vida from 3 to 1. With fireRate 1, staying 0.5 seconds (25 frames) heals
        // once, staying 2 more seconds reaches 3, and two Recupera copies are left in the scene.
        Run("send MenosVida", "send MenosVida");
        fighter.fireRate = 1;
        Run("stay Barreira 0.5");
        Assert.Equal(2, fighter.vida);
        Assert.Equal(2, Scenes.bar.coracao.Count(h => h.active));
        Run("stay Barreira 2");
        Assert.Equal(3, fighter.vida);
        Assert.Equal(3, Scenes.bar.coracao.Count(h => h.active));
        Assert.Equal(2, Count("Recupera"));
        // Staying in a trigger with another tag does not heal, so one more hit takes vida from 3
        // to 2.
        Run("stay Outro 2", "send MenosVida");
        Assert.Equal(2, fighter.vida);
    }

    [Fact]
    public void LastLifeLostDestroysFighterHalfASecondLater()
    {
        Load();
        // The last two hits land in one frame and take life below zero.
        Run("send MenosVida", "send MenosVida");
        fighter.MenosVida();
        Run("send MenosVida", "wait 0.4");
        Assert.Equal(0, Scenes.bar.coracao.Count(h => h.active));
        Assert.Equal(1, Count("Player"));
        Run("wait 0.2");
        Assert.Equal(0, Count("Player"));
        // The pause menu still answers after the Player object is gone.
        Run(PauseButton, "wait 0.1");
        Assert.True(Scenes.menu.Resume.active);
    }

    [Fact]
    public void SpecialStartsMeteorsThenWallAndIgnoresTapsDuringCountdown()
    {
        Load();
        // The walk and the wait come first, so the wall, which is checked against Mira's position,
        // lands away from the origin.
        Run("tap 400 400", "wait 1", Special);
        Assert.True(fighter.meteoro);
        Assert.Equal("5", fighter.timermagia.text);
        Assert.Equal(0.2f, fighter.BotaoEspecial.color.a);
        Run("wait 1");
        Assert.False(fighter.meteoro);
        GameObject wall = Engine.scene.Single(o => o.tag == "Muralha");
        Assert.Equal(fighter.Mira.transform.position, wall.transform.position);
        Assert.NotEqual(new Vector3(), wall.transform.position);

        // A special tapped during the countdown makes no new wall. After another 3.5 seconds the
        // countdown is hidden, and the next special makes a second wall.
        Run(Special, "wait 1");
        Assert.Equal(1, Count("Muralha"));
        Run("wait 3.5");
        Assert.False(fighter.timermagia.active);
        Assert.Equal(0.5f, fighter.BotaoEspecial.color.a);
        Run(Special, "wait 1");
        Assert.Equal(2, Count("Muralha"));
    }

    [Fact]
    public void IceFreezesUntilLiberadoAndLentidaoSlowsTo75ForFiveSeconds()
    {
        Load();
        Run("hit Gelo", "tap 240 600", "wait 0.5");
        Assert.Equal(new Vector3(), fighter.transform.position);
        Run("send Liberado", "tap 240 600", "wait 0.1");
        Assert.True(fighter.transform.position.z > 10);
        // Lentidao halves the speed for the next tap, from 150 to 75.
        Run("send Lentidao", "tap 240 200");
        Assert.Equal(75, fighter.moveSpeed);
        Run("wait 5", "tap 240 600");
        Assert.Equal(150, fighter.moveSpeed);
    }

    [Fact]
    public void PauseStopsTimeAfterATenthAndPauseResumeOrBackToMenuGoOn()
    {
        Run("pref NumeroDoLoad 0");
        Load();
        Assert.True(AdvertisementHandler.shown);
        // The tap runs two frames, 0.04 seconds, which is not yet enough for timeScale to drop;
        // 0.1 seconds more is.
        Run(PauseButton);
        Assert.True(Scenes.menu.paused);
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Scenes.menu.listener.enabled);
        Assert.True(Scenes.menu.Resume.active);

        // Either the pause button or the resume button resumes. The menu is paused again before
        // the next pass and before the back button is tapped.
        foreach (string goOn in new[] { PauseButton, ResumeButton })
        {
            Run(goOn);
            Assert.Equal(1, Time.timeScale);
            Assert.True(Scenes.menu.listener.enabled);
            Assert.False(Scenes.menu.Resume.active);
            Run(PauseButton, "wait 0.1");
        }
        Assert.Equal(0, PlayerPrefs.GetInt("NumeroDoLoad"));
        Run(BackButton);
        Assert.Equal(1, PlayerPrefs.GetInt("NumeroDoLoad"));
        Assert.Equal("NarutoLoading", Application.levelAsked);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Each row gives the stage pref, the seconds waited, the tag of the group that stage is
    /// expected to spawn, and how many such enemies are expected. Stage 8 is expected to spawn none
    /// of any group in 20 seconds.
    /// </summary>
    [Theory]
    [InlineData(1, 20, "Enemy", 3)]
    [InlineData(3, 10, "Enemy2", 3)]
    [InlineData(6, 10, "Enemy3", 3)]
    [InlineData(8, 20, "Enemy", 0)]
    public void StageSetsHowManyEnemiesComeFromWhichGroup(int stage, int seconds, string tag, int expected)
    {
        Load(stage);
        Run("wait " + seconds);
        Assert.Equal(expected, Count(tag));
        Assert.Equal(expected, Count("Enemy") + Count("Enemy2") + Count("Enemy3"));
    }

    [Fact]
    public void HeartButtonsAddOneAndTakeThreeWithinTheBar()
    {
        Load();
        // Taking the tap at y 540 as adding one heart and the tap at y 492 as taking three,
        // Vidacoracao clamps the count to 0 to 3: 3 + 1 stays 3 and 3 − 3 is 0; two adds give 2; 2
        // − 3 clamps to 0 and one add gives 1.
        Run("tap 370 540", "tap 370 492");
        Assert.Equal(0, Scenes.bar.coracao.Count(h => h.active));
        Run("tap 370 540", "tap 370 540");
        Assert.Equal(2, Scenes.bar.coracao.Count(h => h.active));
        Run("tap 370 492", "tap 370 540");
        Assert.Equal(1, Scenes.bar.coracao.Count(h => h.active));
    }
}

public class SelectTests : SceneTests
{
    /// <summary>
    /// These are the centres of BotaoRight at (0.9, 0.2) and BotaoLeft at (0.1, 0.2) on 480 by 800
    /// pixels.
    /// </summary>
    const string Right = "tap 432 160";
    const string Left = "tap 48 160";

    static Scrollview carousel { get { return Scenes.carousel; } }

    static Camera[] CamerasOn()
    {
        return new[] { carousel.cam1, carousel.cam2, carousel.cam3, carousel.cam4 }.Where(c => c.active).ToArray();
    }

    [Fact]
    public void ArrowsStepThroughSlotsTwoToFiveAndWrapAtBothEnds()
    {
        Run("pref NumerodaPosDoSlideDePlayers 5", "load select");
        Assert.Equal(5, carousel.numberslide);
        // From slot 5, Right wraps round to 2, and Left from 2 goes back to 5.
        Run(Right);
        Assert.Equal(2, carousel.numberslide);
        Assert.Equal("400", carousel.MoedasParaAbrirPlayer.text);
        Assert.Equal(new[] { carousel.cam3 }, CamerasOn());
        Assert.Equal(0.5f, carousel.sasuke.color.a);
        Assert.Equal(0.2f, carousel.naruto.color.a);
        Assert.Equal(0.11f, carousel.sasuke.transform.localScale.x);
        Run(Left);
        Assert.Equal(5, carousel.numberslide);
        Assert.Equal("200", carousel.MoedasParaAbrirPlayer.text);
        Assert.Equal(new[] { carousel.cam4 }, CamerasOn());
        Run(Left);
        Assert.Equal("100", carousel.MoedasParaAbrirPlayer.text);
        Assert.Equal(new[] { carousel.cam2 }, CamerasOn());
    }

    [Fact]
    public void PortraitTapJumpsToItsSlot()
    {
        // Pixel (192, 400) is the centre of the portrait at (0.4, 0.5), which takes slot 3; (384,
        // 400) is the one at (0.8, 0.5), which takes slot 5.
        Run("pref NumerodaPosDoSlideDePlayers 2", "load select", "tap 192 400");
        Assert.Equal(3, carousel.numberslide);
        Assert.Equal(" ", carousel.MoedasParaAbrirPlayer.text);
        Assert.Equal(new[] { carousel.cam1 }, CamerasOn());
        Run("tap 384 400");
        Assert.Equal(5, carousel.numberslide);
    }

    [Fact]
    public void CarouselStartsFromTheSlotLeftLastTime()
    {
        // Right moves the slot from 3 to 4, and select starts again at 4 even with a game load in
        // between, because the slot is read back from the pref.
        Run("pref NumerodaPosDoSlideDePlayers 3", "load select", Right, "load game", "load select");
        Assert.Equal(4, carousel.numberslide);
    }
}
