/*
 * Build and startup tests. A patterned file goes to LZ4 and back byte for byte. A scene change
 * sent as a notification removes the roots not kept by DontDestroyOnLoad but keeps a kept root's
 * child. A second facade Startup leaves the first GameProxy registered rather than making another.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void CompressUtility_TurnsAFileIntoLz4AndBackToTheSameBytes()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // i % 7 * 31 repeats every seven bytes with values from 0 to 186, so the data compresses
        // and each value fits in a byte.
        byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)(i % 7 * 31)).ToArray();
        File.WriteAllBytes(Path.Combine(dir, "a.bytes"), data);

        CompressUtility.CompressFile(Path.Combine(dir, "a.bytes"), Path.Combine(dir, "a.lz4"));
        CompressUtility.DecompressFile(Path.Combine(dir, "a.lz4"), Path.Combine(dir, "b.bytes"));

        Assert.True(new FileInfo(Path.Combine(dir, "a.lz4")).Length < data.Length);
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "b.bytes")));
    }

    [Fact]
    public void ChangeScene_KeepsOnlyObjectsMarkedDontDestroyOnLoad()
    {
        using (new TestGame(start: false))
        {
            var kept = new GameObject("Kept");
            Object.DontDestroyOnLoad(kept);
            var keptChild = new GameObject("KeptChild");
            keptChild.transform.SetParent(kept.transform);
            var dropped = new GameObject("Dropped");
            ApplicationFacade.GetInstance().Startup();

            // An empty scene name unloads nothing; only the named change, once Step ends the
            // frame, destroys Dropped.
            GlobalFunction.SendNotification(ApplicationFacade.CHANGE_SCENE, "");
            EngineLoop.Step();
            Assert.False(dropped == null);

            GlobalFunction.SendNotification(ApplicationFacade.CHANGE_SCENE, "Game");
            EngineLoop.Step();
            Assert.True(dropped == null);
            Assert.False(kept == null);
            Assert.False(keptChild == null);
        }
    }

    [Fact]
    public void Startup_RunsTheStartupCommandOnlyOnce()
    {
        using (new TestGame(start: false))
        {
            var facade = ApplicationFacade.GetInstance();
            facade.Startup();
            var first = TestGame.Proxy<GameProxy>(GameProxy.PROXY_NAME);
            Assert.NotNull(first);

            facade.Startup();
            // Assert.Same needs the identical instance, so a proxy registered again by a second
            // startup would fail here.
            Assert.Same(first, TestGame.Proxy<GameProxy>(GameProxy.PROXY_NAME));
        }
    }
}
