/*
 * These tests drive the game through the SceneTest helpers and check its rules: the speed steps
 * and their bounds, when the game-over offer appears, the pause buttons, ending UI animations, and
 * coin purchases. Each test starts from a fresh launch on empty saved data. Only the speed test
 * calls the game directly, recording four values after each step. The others act through Host
 * commands, so the order of the presses, taps and waits sets the outcome.
 */
using System.Collections.Generic;
using Games.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void IncreasSpeed_RaisesRateAndSpeedUpTo5AndCutsIntervalAndGlitchWaitWithinTheirBounds()
    {
        BackgroundController background = BackgroundController.Instance;
        ObstracleController obstracles = ObstracleController.Instance;
        VisualEffects effects = VisualEffects.Instance;
        // Each entry holds the values after one call, so steps[0] is the state after the first
        // raise.
        var steps = new List<(float rate, float speed, float interval, float wait)>();
        // 45 calls go well past the points where each value stops changing, so the later entries
        // check the bounds.
        for (int i = 0; i < 45; i++)
        {
            Game.IncreasSpeed();
            steps.Add((background.AnimationRate, obstracles.obs_MoveSpeed, obstracles.obs_genrateTime, effects.screenWaitTime));
        }
        Assert.Equal(1.1f, steps[0].rate, 3);
        Assert.Equal(5.83f, steps[0].speed, 3);
        Assert.Equal(7.7f, steps[0].interval, 3);
        Assert.Equal(7.5f, steps[0].wait);
        Assert.Equal(4.4f, steps[11].interval, 2);
        // The wait is equal at steps 10 and 44, so it has reached its bound by step 10.
        Assert.Equal(steps[10].wait, steps[44].wait);
        Assert.Equal(3.5f, steps[8].wait, 2);
        Assert.Equal(1.6f, steps[21].interval, 1);
        Assert.InRange(steps[44].interval, 1f, 1.2f);
        Assert.Equal(steps[30].interval, steps[44].interval);
        Assert.InRange(steps[44].rate, 5f, 5.1f);
        Assert.Equal(steps[41].rate, steps[44].rate);
        Assert.Equal(steps[44].rate * 5.3f, steps[44].speed, 3);
    }

    [Fact]
    public void GameOverCount_KeptAtTwoWhenNoVideoIsReadySoTheOfferComesBackAndNoEndsTheGame()
    {
        // Three runs end by touching Finish, and then the offer's yes button puts play back to
        // inPlay.
        for (int run = 0; run < 3; run++)
        {
            StartRun();
            Do("touch Finish", "wait 2");
        }
        Do("press ScreenGameplay.OnViewAddYesClicked", "wait 2.1");
        Assert.Equal(GameState.inPlay, Game.gameState);
        // The next three endings go straight to gameOver without the popup, and the fourth one
        // shows it again.
        for (int run = 0; run < 3; run++)
        {
            Do("touch Finish", "wait 2");
            Assert.Equal(GameState.gameOver, Game.gameState);
            Assert.False(Shown("GameOverPopup"));
            StartRun();
        }
        Do("touch Finish", "wait 2");
        Assert.True(Shown("GameOverPopup"));
        // Answering no passes through inGameOverHold for a short time before gameOver.
        Do("press ScreenGameplay.OnViewAddNoClicked", "wait 1.4");
        Assert.Equal(GameState.inGameOverHold, Game.gameState);
        Do("wait 0.2");
        Assert.Equal(GameState.gameOver, Game.gameState);
        Assert.False(Shown("GameOverPopup"));
        Assert.True(Shown("GameOver"));
    }

    [Fact]
    public void PauseButtons_ActOnlyInTheirStatesAndRestartOrHomeLeaveOnePlayerAndACleanPool()
    {
        Do("press ScreenMainMenu.OnGameplay", "wait 1", "press ScreenGameplay.OnPauseClicked");
        Assert.Equal(GameState.taptoPlay, Game.gameState);
        // After the tap starts play, the resume, restart and home presses change nothing because
        // no pause came first.
        Do("tap", "press ScreenGameplay.OnResumeClicked", "press ScreenGameplay.OnRestartClicked", "press ScreenGameplay.OnHomeClicked", "wait 1");
        Assert.Equal(GameState.inPlay, Game.gameState);
        Assert.False(Shown("PausePopup"));
        Assert.Equal(16, Pool.Count);

        Do("press ScreenGameplay.OnPauseClicked", "press ScreenGameplay.OnRestartClicked", "wait 1");
        Assert.Equal(GameState.taptoPlay, Game.gameState);
        Assert.False(Shown("PausePopup"));
        Assert.Equal(1, LivePlayers());
        // Restart from pause leaves exactly one active player and an empty pool until the next
        // tap.
        Assert.Empty(Pool);

        Do("tap", "press ScreenGameplay.OnPauseClicked", "press ScreenGameplay.OnHomeClicked", "wait 1");
        Assert.Equal(GameState.inMenu, Game.gameState);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Gameplay"));
        Assert.Equal(0, LivePlayers());
        StartRun();
        Assert.Equal(1, LivePlayers());
        Assert.Equal(16, Pool.Count);
    }

    [Fact]
    public void EndAnimation_IgnoresTheSameRunningAnimationAndEndsAnother()
    {
        PopupPrompt prompt = Find<PopupPrompt>();
        UIAnimationController controller = prompt.animationController;
        // Before Show, ending the current show animation returns false.
        Assert.False(controller.EndAnimation(controller.currentUIShowAnimation));
        prompt.Show();
        // Passing the running show animation returns true and leaves it running.
        Assert.True(controller.EndAnimation(controller.currentUIShowAnimation));
        Assert.True(controller.currentUIShowAnimation.isAnimationRunning);
        // Passing the hide animation returns false, yet it stops the running show.
        Assert.False(controller.EndAnimation(controller.currentUIHideAnimation));
        Assert.False(controller.currentUIShowAnimation.isAnimationRunning);
        Assert.False(controller.EndAnimation(controller.currentUIShowAnimation));
        Assert.False(controller.EndAnimation(controller.currentUIHideAnimation));
    }

    [Theory]
    [InlineData("coins10000", 10000)]
    [InlineData("coins20000", 20000)]
    [InlineData("coins35000", 35000)]
    [InlineData("coins50000", 50000)]
    [InlineData("coins99", 0)]
    public void PurchaseCoins_WhenPaidAddsTheProductsCoinsAndSavesThem(string product, int coins)
    {
        // The flag is static, so the finally block resets it even if the press throws.
        UM_InAppPurchaseManager.Client.answerPaid = true;
        try
        {
            Do("press InAppPurchasedManager.PurchaseCoins " + product);
        }
        finally
        {
            UM_InAppPurchaseManager.Client.answerPaid = false;
        }
        // Console output is captured by SceneTest's StringWriter.
        Assert.Contains("purchase success: " + product, output.ToString());
        Assert.Equal(coins.ToString(), Find<Text>("ShopCoinText").text);
        // Launch reloads from the saved file, so the menu count shows the coins were saved.
        Launch();
        Assert.Equal(coins.ToString(), Find<Text>("MenuCoinText").text);
    }
}
