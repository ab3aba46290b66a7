using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that run the game: the engine's state is static, so every test starts from an
/// empty engine with the host's scenes registered, in the repository's root where the data lies.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable {
    protected EngineTest() {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) {
            dir = Path.GetDirectoryName(dir);
        }
        Directory.SetCurrentDirectory(dir);
        Engine.Reset();
        Scenes.RegisterAll();
    }

    public void Dispose() {
        Engine.Reset();
    }
}
