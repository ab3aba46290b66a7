using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that run the game: the engine's state is static, so every test starts from an
/// empty engine with the host's scenes registered, in the repository's root where the data lies, and
/// drives the game with the host's commands. What the game prints is kept in Output.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable {
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    string copy;

    protected EngineTest() {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) {
            dir = Path.GetDirectoryName(dir);
        }
        Directory.SetCurrentDirectory(dir);
        Engine.Reset();
        Scenes.RegisterAll();
        Console.SetOut(output);
    }

    public void Dispose() {
        Engine.Reset();
        Console.SetOut(console);
        if (copy != null) Directory.Delete(copy, true);
    }

    /// <summary>Runs the rest of the test in a copy of Assets/ in a temporary directory, deleted after
    /// the test, so what the game or the test writes there never reaches the repository.</summary>
    protected void UseCopyOfAssets() {
        copy = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles("Assets", "*", SearchOption.AllDirectories)) {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(copy, file)));
            File.Copy(file, Path.Combine(copy, file));
        }
        Directory.SetCurrentDirectory(copy);
    }

    /// <summary>All that the game and the stand-ins printed so far.</summary>
    protected string Output => output.ToString();

    /// <summary>Runs host commands, as `dotnet run --project host` reads them.</summary>
    protected static void Do(params string[] commands) {
        foreach (string command in commands) {
            Assert.True(Program.Command(command), command);
        }
    }

    /// <summary>Starts the game at the splash and waits for the main menu.</summary>
    protected static void Boot() {
        SceneManager.LoadScene("Splash");
        Do("wait 3.2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>The active objects whose names start with prefix.</summary>
    protected static GameObject[] Live(string prefix) => Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).ToArray();

    /// <summary>The first live component of that type in the scene.</summary>
    protected static T Find<T>() where T : Component {
        foreach (GameObject go in Engine.Objects) {
            T c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
