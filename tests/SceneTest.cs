using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the scene, static events and saved data: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on empty saved data: the scene that host/'s SceneBuilder
/// builds, played through Host.Do as a player would (frames, taps, buttons, contacts).
/// </summary>
public abstract class SceneTest
{
    protected StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(output);
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "scene-test-playerprefs.txt");
        File.Delete(PlayerPrefs.FilePath);
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.scores.Clear();
        Launch();
    }

    /// <summary>Starts the program again on what was saved, and lets it run 1 s.</summary>
    protected void Launch()
    {
        Engine.Clear();
        // Setting the file again drops what PlayerPrefs held in memory: only what was saved stays.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        SceneBuilder.Build();
        Do("wait 1");
    }

    protected static string Do(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
        {
            status = Host.Do(command);
        }
        return status;
    }

    protected static T Find<T>(string name = null) where T : Component
    {
        return Engine.Components.OfType<T>().First(c => name == null || c.name == name);
    }

    protected static bool Shown(string ui)
    {
        return Find<Canvas>(ui).enabled;
    }

    protected static GameManager Game => GameManager.Instance;
    protected static PlayerController Player => PlayerController.Instance;
    protected static RuntimeData Data => ScoreManager.Instance.runtimeData;
    protected static List<GameObject> Pool => ObstracleController.Instance.obstraclesList;

    protected static int LivePlayers()
    {
        return Engine.Components.OfType<PlayerController>().Count(p => p.gameObject.activeInHierarchy);
    }

    /// <summary>Play (from the menu, or Restart from the game-over screen), then the first tap.</summary>
    protected static void StartRun()
    {
        Do(Game.gameState == GameState.gameOver ? "press ScreenGameOver.OnRestartClicked" : "press ScreenMainMenu.OnGameplay", "wait 1", "tap");
    }

    /// <summary>Sends in a copy from the pools, found by its name or its tag.</summary>
    protected static GameObject SendIn(string nameOrTag)
    {
        GameObject sent = Engine.Components.OfType<ObstracleMove>().Select(m => m.gameObject)
            .First(o => (o.name == nameOrTag || o.CompareTag(nameOrTag)) && o.transform.parent == Game.runtimeEnvironment.transform);
        sent.SetActive(true);
        return sent;
    }
}
