using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class MediaTests
{
    static string DataRoot([CallerFilePath] string file = "") => Path.Combine(Path.GetDirectoryName(file), "Data", "Media");

    [Fact]
    public void AssetsMgrSharesAPendingPrefabLoadAndParticleToolKeepsItsEffectReplaying()
    {
        FrameLoop.Reset();
        Application.dataPath = Path.Combine(DataRoot(), "Assets");
        GameObject first = null, second = null;
        AssetsMgr.LoadAsync<GameObject>("Assets/Effects/Loop.prefab", go => first = go);
        AssetsMgr.LoadAsync<GameObject>("Assets/Effects/Loop.prefab", go => second = go);
        Assert.Null(first);

        Assert.True(FrameLoop.RunUntil(() => first != null && second != null, 1f));
        Assert.Same(first, second);

        // The prefab's system does not loop and lasts 0.5 s; ParticleTool replays it on each stop
        // with a duration of one particle lifetime.
        ParticleSystem effect = Object.Instantiate(first).GetComponent<ParticleSystem>();
        FrameLoop.Run(1.5f);
        Assert.True(effect.isPlaying);
        Assert.Equal(0.25f, effect.main.duration);
    }
}
