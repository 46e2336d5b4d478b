/*
 * Drives the game scene through the SceneTest helpers, with one xUnit test for each behaviour of
 * the game. Each test sends text commands through Do, such as "wait" seconds, "tap", "touch" a tag
 * or "press" a handler. It then checks the game state, the screens shown, saved values and the
 * text written to output, where played sounds appear as "sound: " lines. Tests that need a run in
 * progress call StartRun first, and some seed PlayerPrefs before Launch. MultiKeyDictionaryTests
 * checks the two-key dictionary on its own, outside the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Games.UI;
using Kino;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, from the start.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// The expected glitch timeline is off at 3 s, on again at 4 s and off by 8 s, when the logo
    /// shake has also stopped.
    /// </summary>
    [Fact]
    public void Launch_FadesTheMenuInWithSavedScoresGlitchShakeAndButtons()
    {
        PlayerPrefs.SetInt("BestScore", 7);
        PlayerPrefs.SetInt("Coin", 3);
        // The saved values have to be in place before Launch, since the menu is expected to show 7
        // and 3 straight after it.
        PlayerPrefs.Save();
        Launch();
        ScreenMainMenu menu = Find<ScreenMainMenu>();
        Assert.Equal(GameState.inMenu, Game.gameState);
        Assert.True(Shown("MainMenu"));
        Assert.Equal(1f, menu.content.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("7", menu.currentHightScore.text);
        Assert.Equal("3", Find<Text>("MenuCoinText").text);
        Assert.True(Find<Shake>("Logo").enabled);
        Assert.True(Find<Animator>("MenuButtons").enabled);
        AnalogGlitch glitch = Find<AnalogGlitch>();
        Do("wait 3");
        Assert.False(glitch.enabled);
        Do("wait 1");
        Assert.True(glitch.enabled);
        Do("wait 4");
        Assert.False(glitch.enabled);
        Assert.False(Find<Shake>("Logo").enabled);
    }

    /// <summary>
    /// Before the first tap the character waits at y 0 with pause disabled. The tap starts play,
    /// turns pause on and sets gravity scale 1.5.
    /// </summary>
    [Fact]
    public void Play_ShowsTapToStartWithAFreshCharacterAndTheFirstTapStartsTheRun()
    {
        Do("press ScreenMainMenu.OnGameplay", "wait 1");
        Assert.Equal(GameState.taptoPlay, Game.gameState);
        Assert.True(Shown("Gameplay"));
        Assert.False(Shown("MainMenu"));
        Assert.True(Game.TapToStartImg.activeSelf);
        Assert.Equal(1, LivePlayers());
        Assert.Equal(0f, Player.transform.position.y);
        Assert.False(Find<Button>("PauseButton").enabled);
        Do("tap");
        Assert.Equal(GameState.inPlay, Game.gameState);
        Assert.False(Game.TapToStartImg.activeSelf);
        Assert.Equal(1.5f, Player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(Find<Button>("PauseButton").enabled);
        // Sixteen pooled objects exist once the run starts, and exactly one is active 4.1 s later,
        // so the first spawn must come within that time.
        Assert.Equal(16, Pool.Count);
        Do("wait 4.1");
        Assert.Single(Pool, o => o.activeSelf);
    }

    /// <summary>
    /// The hop is 5.6 both from rest and after a 1.5 s fall faster than -10. This shows the tap
    /// sets the vertical speed rather than adding to it, since adding would leave it below -4.4.
    /// </summary>
    [Fact]
    public void Jump_GivesTheSameHopWhateverTheFallSpeed()
    {
        StartRun();
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        Do("tap");
        Assert.Equal(5.6f, body.velocity.y, 3);
        Do("wait 1.5");
        Assert.True(body.velocity.y < -10);
        Do("tap");
        Assert.Equal(5.6f, body.velocity.y, 3);
        Assert.Contains("sound: jump", output.ToString());
    }

    /// <summary>
    /// The score is 0 at 4.9 s and 1 at 5.1 s. Each of the four coin shapes adds one coin and hides
    /// the touched coin.
    /// </summary>
    [Fact]
    public void ScoreAndCoins_APointEvery5SecondsAndACoinForEachShape()
    {
        StartRun();
        Do("wait 4.9");
        Assert.Equal(0, Data.currentScore);
        Do("wait 0.2");
        Assert.Equal(1, Data.currentScore);
        Assert.Equal("1", Find<Text>("ScoreText").text);
        foreach (string tag in new[] { "Circule_Coin", "Hexagone_Coin", "Rectangle_Coin", "Triangle_Coin" })
        {
            GameObject coin = SendIn(tag);
            Do("touch " + tag);
            Assert.False(coin.activeSelf);
        }
        Assert.Equal(4, Data.currentCoin);
        Assert.Equal("4", Find<Text>("CoinText").text);
        // Counts transforms whose names end in "CoinEffect(Clone)", one effect for each coin
        // touched.
        Assert.Equal(4, Engine.Components.OfType<Transform>().Count(t => t.name.EndsWith("CoinEffect(Clone)")));
    }

    [Fact]
    public void Obstacles_ComeInAtTheirHeightsMoveLeaveAndAlternateAndTheSpeedRises()
    {
        // Allowed spawn heights for each obstacle name, inclusive at both ends. PillarUp has one
        // fixed height.
        var heights = new Dictionary<string, (float, float)>
        {
            ["Pillar"] = (-1.73f, -0.44f), ["PillarUp"] = (3.38f, 3.38f), ["Thunder1"] = (0.1f, 1.3f), ["Thunder2"] = (1f, 3.5f),
            ["Box2"] = (-4f, -2.92f), ["Box3"] = (-3.88f, -2.85f), ["Box4"] = (-3.88f, -2.85f), ["Box5"] = (-3.7f, -2.97f),
        };
        StartRun();
        var spawned = new List<GameObject>();
        int coins = 0;
        var active = new HashSet<GameObject>();
        // 3600 frames of 0.0167 s come to about 60.1 s of play, plus one extra second for each
        // obstacle checked inside the loop.
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            Do("wait 0.0167");
            // active.Add is true only the first time an object is seen active, so each activation
            // is checked once.
            foreach (ObstracleMove moving in Engine.Components.OfType<ObstracleMove>().Where(m => m.gameObject.activeInHierarchy && active.Add(m.gameObject)).ToList())
            {
                Vector3 at = moving.transform.position;
                Assert.Equal(15f, at.x);
                if (moving.name.Contains("Coin"))
                {
                    coins++;
                    continue;
                }
                (float low, float high) = heights[moving.name.Replace("(Clone)", "")];
                Assert.InRange(at.y, low, high);
                spawned.Add(moving.gameObject);
                Do("wait 1");
                // After one second the obstacle should sit at 15 minus the speed, to one decimal
                // place. For example, a speed of 5.3 gives 9.7.
                Assert.Equal(15f - ObstracleController.Instance.obs_MoveSpeed, moving.transform.position.x, 1);
            }
            // Objects that have gone inactive are forgotten, so a pooled object that comes back
            // later is checked again.
            active.RemoveWhere(o => !o.activeInHierarchy);
        }
        Assert.True(spawned.Count >= 6);
        // Zip pairs each spawn with the next one, so no two spawns in a row may share a name.
        Assert.All(spawned.Zip(spawned.Skip(1)), pair => Assert.NotEqual(pair.First.name, pair.Second.name));
        Assert.False(spawned[0].activeSelf);
        Assert.InRange(coins, 1, spawned.Count);
        Assert.True(ObstracleController.Instance.obs_MoveSpeed > 5.3f);
        Assert.True(BackgroundController.Instance.AnimationRate > 1);

        // With one kind of obstacle alone, no entry differs from the last one sent: none goes and the run goes on.
        Do("touch Finish", "wait 2");
        // Only the first obstacle entry is kept before the run restarts.
        ObstracleController.Instance.Obstracles = ObstracleController.Instance.Obstracles.Take(1).ToArray();
        StartRun();
        // The wait runs on a task limited to 20 real seconds, so a spawn search that never returns
        // fails this assert instead of hanging the test run.
        Assert.True(Task.Run(() => Do("wait 8")).Wait(TimeSpan.FromSeconds(20)), "the spawn's search never ended");
        Assert.Equal(GameState.inPlay, Game.gameState);
    }

    /// <summary>
    /// Each case is one crash cause with the tag touched and the sound expected. After 5.1 s the
    /// score is 1, which must become the saved and submitted best.
    /// </summary>
    [Theory]
    [InlineData("Finish", "Finish", "gameover")]
    [InlineData("Pillar(Clone)", "Pillar", "pillarlight")]
    [InlineData("Box2(Clone)", "ObstracleBox", "boom")]
    [InlineData("Thunder1(Clone)", "Thunder", "electric")]
    public void Crash_EndsTheRunSavesTheBestScoreAndSubmitsIt(string obstacle, string tag, string sound)
    {
        StartRun();
        Do("wait 5.1");
        // Finish is touched with nothing sent in. Every other case first brings in an obstacle
        // clone to be hit.
        if (obstacle != "Finish")
        {
            SendIn(obstacle);
        }
        Do("touch " + tag);
        Assert.Equal(GameState.inGameOverHold, Game.gameState);
        Assert.Contains("sound: " + sound, output.ToString());
        // The player's collider stays on only for a Finish crash.
        Assert.Equal(tag == "Finish", Player.GetComponent<CircleCollider2D>().enabled);
        // The game over screen must appear between 1.4 and 1.6 s after the hit.
        Do("wait 1.4");
        Assert.False(Shown("GameOver"));
        Do("wait 0.2");
        Assert.Equal(GameState.gameOver, Game.gameState);
        Assert.True(Shown("GameOver"));
        // One point at 5 s means a best score of 1, submitted under "HighScore" and shown by the
        // menu after the next Launch.
        Assert.Equal(1, SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.scores["HighScore"]);
        Launch();
        Assert.Equal("1", Find<ScreenMainMenu>().currentHightScore.text);
    }

    /// <summary>
    /// While paused the body is kinematic. Resume passes through waitForPlay and reaches play
    /// between 1.4 and 1.6 s later.
    /// </summary>
    [Fact]
    public void PausePopup_PausesInPlayAndResumes1point5SecondsAfterResume()
    {
        StartRun();
        Do("press ScreenGameplay.OnPauseClicked", "wait 1");
        Assert.Equal(GameState.inPause, Game.gameState);
        Assert.True(Shown("PausePopup"));
        Assert.True(Player.GetComponent<Rigidbody2D>().isKinematic);
        Do("press ScreenGameplay.OnResumeClicked", "wait 1.4");
        Assert.Equal(GameState.waitForPlay, Game.gameState);
        Assert.False(Shown("PausePopup"));
        Do("wait 0.2");
        Assert.Equal(GameState.inPlay, Game.gameState);
        Assert.False(Player.GetComponent<Rigidbody2D>().isKinematic);
    }

    /// <summary>
    /// Restart leaves one player and an empty pool. Going home and starting again refills the pool
    /// with 16 objects.
    /// </summary>
    [Fact]
    public void GameOverScreen_RestartStartsAFreshRunAndHomeGoesToTheMenuForACleanNextRun()
    {
        StartRun();
        Do("touch Finish", "wait 2", "press ScreenGameOver.OnRestartClicked", "wait 1");
        Assert.Equal(GameState.taptoPlay, Game.gameState);
        Assert.True(Shown("Gameplay"));
        Assert.False(Shown("GameOver"));
        Assert.Equal(1, LivePlayers());
        Assert.Empty(Pool);
        Do("tap", "touch Finish", "wait 2", "press ScreenGameOver.OnHomeClicked", "wait 1");
        Assert.Equal(GameState.inMenu, Game.gameState);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("GameOver"));
        StartRun();
        Assert.Equal(1, LivePlayers());
        Assert.Equal(16, Pool.Count);
        // Assert.True(o) goes through the object's bool conversion, so every pooled entry must
        // still be live after the home round trip.
        Assert.All(Pool, o => Assert.True(o));
        Do("wait 4.1");
        Assert.Single(Pool, o => o.activeSelf);
    }

    /// <summary>
    /// The first two game overs show no popup. The third one shows it and hides the pillar that was
    /// hit.
    /// </summary>
    [Fact]
    public void ContinueAfterVideo_TheThirdGameOverOffersItAndYesContinuesTheRun()
    {
        for (int run = 0; run < 2; run++)
        {
            StartRun();
            Do("touch Finish", "wait 2");
            Assert.Equal(GameState.gameOver, Game.gameState);
            Assert.False(Shown("GameOverPopup"));
        }
        StartRun();
        GameObject pillar = SendIn("Pillar(Clone)");
        Do("touch Pillar", "wait 2");
        Assert.Equal(GameState.inGameOverHold, Game.gameState);
        Assert.True(Shown("GameOverPopup"));
        Assert.False(pillar.activeSelf);
        // Pressing yes plays the video and puts the player back at y 0 with a 4 s freeze on
        // spawning. Play resumes by 2.1 s after the press, with the collider on again.
        Do("press ScreenGameplay.OnViewAddYesClicked", "wait 0.6");
        Assert.Contains("rewarded video shown", output.ToString());
        Assert.Equal(GameState.waitForPlay, Game.gameState);
        Assert.Equal(0f, Player.transform.position.y);
        Assert.Equal(4f, ObstracleController.Instance.waitTimeAfterFreeze);
        Do("wait 1.5");
        Assert.Equal(GameState.inPlay, Game.gameState);
        Assert.True(Player.GetComponent<CircleCollider2D>().enabled);
        // About 9.4 s after the press the freeze is spent and nothing is active. The next spawn
        // shows up within 0.8 s after that.
        Do("wait 7.3");
        Assert.Equal(0f, ObstracleController.Instance.waitTimeAfterFreeze);
        Assert.DoesNotContain(Pool, o => o.activeSelf);
        Do("wait 0.8");
        Assert.Single(Pool, o => o.activeSelf);
    }

    /// <summary>
    /// Opening the shop puts the three list viewports at x 752, 905 and 2800, whatever their
    /// earlier positions.
    /// </summary>
    [Fact]
    public void Shop_ResetsItsListsShowsCoinsAndPowerFailsAnUnpaidPurchaseAndClosingRestartsTheGlitch()
    {
        ScreenMainMenu menu = Find<ScreenMainMenu>();
        PlayerPrefs.SetInt("Power", 2);
        menu.ShopCoinViewPort.localPosition = new Vector3(1, 1, 0);
        Do("press ScreenMainMenu.OnShowShopPopup", "wait 1");
        Assert.True(Shown("ShopPopup"));
        Assert.Equal(752f, menu.ShopCoinViewPort.localPosition.x);
        Assert.Equal(905f, menu.ShopPowerViewPort.localPosition.x);
        Assert.Equal(2800f, menu.ShopCharacterViewPort.localPosition.x);
        Assert.Equal("0", Find<Text>("ShopCoinText").text);
        // A purchase with nothing paid logs a failure and leaves the coins at 0.
        Do("press InAppPurchasedManager.PurchaseCoins coins10000");
        Assert.Contains("PURCHASE FAILED!", output.ToString());
        Assert.Equal(0, Data.currentCoin);
        // After the shop closes, the glitch is expected off at 3.9 s and on again by 4.1 s.
        Do("press ShopPopup.OnCancelCliked", "wait 3.9");
        Assert.False(Shown("ShopPopup"));
        Assert.False(Find<AnalogGlitch>().enabled);
        Do("wait 0.2");
        Assert.True(Find<AnalogGlitch>().enabled);
    }

    /// <summary>
    /// 10.1 s of play earns points at 5 and 10 s, so 2 is submitted and later shown by the
    /// leaderboard.
    /// </summary>
    [Fact]
    public void Leaderboard_ShowsTheBestScoreSubmittedAtTheLastGameOver()
    {
        StartRun();
        Do("wait 10.1", "touch Finish", "wait 2", "press ScreenGameOver.OnHomeClicked", "wait 1");
        Do("press ScreenMainMenu.OnShowLeaderBordPopup");
        Assert.Contains("leaderboard HighScore: 2", output.ToString());
    }

    /// <summary>
    /// The help hand and its animation stay on only until the first tap.
    /// </summary>
    [Fact]
    public void Help_ShowsTheMovingHandUntilTheFirstTap()
    {
        ScreenMainMenu menu = Find<ScreenMainMenu>();
        Do("press ScreenMainMenu.OnShowHelpPopup", "wait 1");
        Assert.True(Shown("HelpPopup"));
        Assert.True(menu.handImg.activeSelf);
        Assert.True(menu.helpHandAnim.enabled);
        Do("tap");
        Assert.False(menu.handImg.activeSelf);
        Assert.False(menu.helpHandAnim.enabled);
    }

    [Fact]
    public void PromptPopup_ShowsTitleAndDescriptionAndOkCloses()
    {
        // The words after the handler name are passed as the title and the description.
        Do("press PopupPrompt.Show Title Description", "wait 1");
        PopupPrompt prompt = Find<PopupPrompt>();
        Assert.True(Shown("PromptPopup"));
        Assert.Equal("Title", prompt.title.text);
        Assert.Equal("Description", prompt.description.text);
        Do("press PopupPrompt.OnOkay", "wait 1");
        Assert.False(Shown("PromptPopup"));
    }

    /// <summary>
    /// Sound is read from the "Sound" key at launch, on pause and on going home. Each step changes
    /// the key first to show that it is read again.
    /// </summary>
    [Fact]
    public void SoundSetting_AppliedOnLaunchHomeAndPause()
    {
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.Save();
        Launch();
        Assert.True(Find<AudioSource>().mute);
        Assert.Equal("SoundOff", Find<Image>("SoundButton").sprite.name);
        StartRun();
        // With sound off, no "sound: " line is written during the run.
        Assert.DoesNotContain("sound: ", output.ToString());
        PlayerPrefs.SetInt("Sound", 1);
        Do("press ScreenGameplay.OnPauseClicked");
        Assert.False(Find<AudioSource>().mute);
        Assert.Equal("SoundOn", Find<Image>("SoundButton").sprite.name);
        PlayerPrefs.SetInt("Sound", 0);
        Do("press ScreenGameplay.OnHomeClicked");
        Assert.True(Find<AudioSource>().mute);
    }

    /// <summary>
    /// With power on, a pillar hit leaves the run going and a coin still counts. The shake is on by
    /// 0.8 s, and 2 s later the player rests at y -4.
    /// </summary>
    [Fact]
    public void PowerMode_IgnoresHitsCountsCoinsAndHoldsThePlayerWithinTheEdges()
    {
        StartRun();
        Player.powerOn = true;
        SendIn("Pillar(Clone)");
        Do("touch Pillar");
        SendIn("Triangle_Coin");
        Do("touch Triangle_Coin");
        Assert.Equal(GameState.inPlay, Game.gameState);
        Assert.Equal(1, Data.currentCoin);
        Do("wait 0.8");
        Assert.True(Player.GetComponent<Shake>().enabled);
        Do("wait 2");
        Assert.Equal(-4f, Player.transform.position.y, 1);
    }

    /// <summary>
    /// Half of the 0.25 s checks should find alpha near 0.5, halfway through the fade. A hide that
    /// cuts a show short still fires OnShowEnded once, and the hide reaches alpha 0 by 0.55 s.
    /// </summary>
    [Fact]
    public void UIAnimations_FadeWithPercAndAHideCuttingAShowShortStillReportsItsEnd()
    {
        PopupPrompt prompt = Find<PopupPrompt>();
        CanvasGroup group = prompt.content.GetComponent<CanvasGroup>();
        int showsEnded = 0;
        prompt.OnShowEnded.AddListener(() => showsEnded++);
        prompt.Show();
        Do("wait 0.25");
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        prompt.Hide();
        Assert.Equal(1, showsEnded);
        Do("wait 0.25");
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Do("wait 0.3");
        Assert.Equal(0f, group.alpha);
        Assert.False(Shown("PromptPopup"));
        UIAnimationController controller = prompt.animationController;
        UIShowAnimation fadeIn = controller.currentUIShowAnimation;
        // An unknown show animation keeps the current one and logs a message.
        controller.ChangeShowAnimation((ShowAnimationName)7);
        Assert.Same(fadeIn, controller.currentUIShowAnimation);
        Assert.Contains("We have not found your choosen animation", output.ToString());
        // With no hide animation set, changing to FadeOut installs a new FadeOut.
        controller.currentUIHideAnimation = null;
        controller.ChangeHideAnimation(HideAnimationName.FadeOut);
        Assert.IsType<FadeOut>(controller.currentUIHideAnimation);
    }

    /// <summary>
    /// The first border must sit at (0, 5) and the second at (0, -5).
    /// </summary>
    [Fact]
    public void ScreenBorders_SitAtTheTopMiddleAndBottomMiddleOfTheView()
    {
        GameObject[] borders = Find<SetScreenColider>().Borders;
        Assert.Equal((0f, 5f), (borders[0].transform.position.x, borders[0].transform.position.y));
        Assert.Equal((0f, -5f), (borders[1].transform.position.x, borders[1].transform.position.y));
    }
}

/// <summary>
/// Reading an unknown first key through the indexer adds an empty inner map. ContainsKey adds
/// nothing, so the dictionary stays empty after it.
/// </summary>
public class MultiKeyDictionaryTests
{
    [Fact]
    public void IndexerAddsAnEmptyMapForANewKeyAndContainsKeyAddsNothing()
    {
        var dictionary = new MultiKeyDictionary<string, int, string>();
        Assert.False(dictionary.ContainsKey("a", 1));
        Assert.Empty(dictionary);
        Assert.Empty(dictionary["a"]);
        dictionary["a"][1] = "x";
        Assert.True(dictionary.ContainsKey("a", 1));
        Assert.False(dictionary.ContainsKey("a", 2));
        Assert.Single(dictionary);
    }
}
