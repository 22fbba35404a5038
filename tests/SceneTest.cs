using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, its own PlayerPrefs file and a seeded Random,
/// and builds its objects as a scene would hold them (Level, the example's scene pieces).</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N") + ".txt");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Engine.Clear();
        File.Delete(PlayerPrefs.FilePath);
    }

    /// <summary>Campaign 1-1 started offline with a new profile's saved values: the player is
    /// spawned and every script has started.</summary>
    protected static GameObject StartCampaign()
    {
        PlayerPrefs.SetInt("PlayerHP", 100);
        PlayerPrefs.SetInt("PlayerSP", 0);
        GameObject scripts = Level.Campaign("offline");
        Engine.Run(2);
        return scripts;
    }
}
