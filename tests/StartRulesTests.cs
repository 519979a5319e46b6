/*
 * Exercises the shared ResManager against placeholder bundle files in the temp folder, advancing
 * the engine by fixed frames so that asynchronous loads can complete. Each test deletes the file
 * after the first load to show that later loads come from the bundle already open. It then
 * releases every reference to show that the bundle, and what it loaded, goes only with the last
 * reference across assets, instances and pending loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the start rests on: ResManager's loads and releases.
/// </summary>
[Collection("Game")]
public class StartRulesTests
{
    private static ResManager Res
    {
        get { return Singleton<ResManager>.Instance; }
    }

    public StartRulesTests(GameFixture game)
    {
    }

    // A placeholder bundle: one asset a line.
    private static string Bundle(params string[] assets)
    {
        string path = Path.Combine(Path.GetTempPath(), "gomoku-ab-" + Guid.NewGuid().ToString("N"));
        File.WriteAllLines(path, assets);
        return path;
    }

    /// <summary>
    /// Each frame advances the engine by 0.02 seconds; the tests run two frames for an asynchronous
    /// load to call back.
    /// </summary>
    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Frame(0.02f);
    }

    [Fact]
    public void LoadSharesTheOpenBundleAndTheLastReleaseUnloadsIt()
    {
        string path = Bundle("a", "b");
        // A name the bundle lacks leaves the file free for the next load.
        Assert.Null(Res.ResLoadTforAsset<GameObject>("c", path, false));
        GameObject a = Res.ResLoadTforAsset<GameObject>("a", path, false);
        // Deleting the file proves that the next load is served from the bundle already open.
        File.Delete(path);
        GameObject b = Res.ResLoadTforAsset<GameObject>("b", path, false);
        Assert.Equal("a", a.name);
        Assert.Equal("b", b.name);
        Assert.Null(Res.ResLoadTforAsset<GameObject>("c", path, false));
        Assert.Null(Res.ResLoadTforAsset<GameObject>("a", path + "-none", false));

        Assert.True(Res.ReleaseUnInsAsset(path, a));
        // The first release dropped the one reference that a held, so a second release is refused.
        Assert.False(Res.ReleaseUnInsAsset(path, a));
        Assert.True(b != null);
        Assert.True(Res.ReleaseUnInsAsset(path, b));
        // Releasing the last asset unloads the bundle, which destroys b, and with the file gone
        // the next load finds nothing.
        Assert.True(b == null);
        Assert.Null(Res.ResLoadTforAsset<GameObject>("a", path, false));
    }

    [Fact]
    public void AsyncLoadsCallBackAFrameLaterAndCountTheirReferences()
    {
        string path = Bundle("a", "b");
        var assets = new List<UnityEngine.Object>();
        OnLoadFinishforUnInsAssetCallback onAsset = (o, p1, p2, p3) => assets.Add(o);
        Res.AsyncResLoadUnInsAsset("c", path, false, onAsset);
        Run(2);
        Res.AsyncResLoadUnInsAsset("a", path, false, onAsset);
        Assert.Empty(assets);
        Run(2);
        File.Delete(path);
        Res.AsyncResLoadUnInsAsset("b", path, false, onAsset);
        Res.AsyncResLoadUnInsAsset("c", path, false, onAsset);
        Res.AsyncResLoadUnInsAsset("a", path + "-none", false, onAsset);
        Run(2);
        // Of the five requests only a and b call back; the missing name and the missing path give
        // no callback.
        Assert.Equal(new[] { "a", "b" }, assets.ConvertAll(o => o.name));
        Assert.True(Res.ReleaseUnInsAsset(path, assets[0]));
        Assert.True(assets[1] != null);
        Assert.True(Res.ReleaseUnInsAsset(path, assets[1]));
        Assert.True(assets[1] == null);

        string insPath = Bundle("p");
        Transform parent = new GameObject("parent").transform;
        var made = new List<GameObject>();
        OnLoadFinishforInsGameObjAssetCallBack onMade = (o, p1, p2, p3) => made.Add(o);
        Res.AsyncResLoadInstanceGameObjct("q", insPath, false, parent, onMade);
        Run(2);
        Res.AsyncResLoadInstanceGameObjct("p", insPath, false, parent, onMade);
        Assert.Empty(made);
        Run(2);
        File.Delete(insPath);
        // After the delete, this load of p can come only from the bundle kept open by the first
        // instance.
        Res.AsyncResLoadInstanceGameObjct("p", insPath, false, parent, onMade);
        Res.AsyncResLoadInstanceGameObjct("q", insPath, false, parent, onMade);
        Res.AsyncResLoadInstanceGameObjct("p", insPath + "-none", false, parent, onMade);
        Run(2);
        Assert.Equal(2, made.Count);
        Assert.NotSame(made[0], made[1]);
        Assert.All(made, o => Assert.Same(parent, o.transform.parent));
        Assert.True(Res.ReleaseInsGameObject(insPath, made[0]));
        Assert.True(Res.ReleaseInsGameObject(insPath, made[1]));
        Res.AsyncResLoadInstanceGameObjct("p", insPath, false, parent, onMade);
        Run(2);
        // With both instances released the bundle is gone, so this load never calls back, and the
        // released instances no longer sit under parent.
        Assert.Equal(2, made.Count);
        Assert.Equal(0, parent.childCount);
        UnityEngine.Object.Destroy(parent.gameObject);
        // Destroy takes effect at the end of a frame, so one more frame runs before the next test.
        Run(1);
    }

    [Fact]
    public void BothCachesAndPendingLoadsShareOneOpenBundle()
    {
        string path = Bundle("a");
        Assert.Null(Res.ResLoadInstanceGameObjct("b", path, false, null));
        var assets = new List<UnityEngine.Object>();
        var made = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            Res.AsyncResLoadUnInsAsset("a", path, false, (o, p1, p2, p3) => assets.Add(o));
            // Two asset loads and two instance loads are queued before any of them completes.
            Res.AsyncResLoadInstanceGameObjct("a", path, false, null, (o, p1, p2, p3) => made.Add(o));
        }
        GameObject a = Res.ResLoadTforAsset<GameObject>("a", path, false);
        GameObject only = Res.ResLoadInstanceGameObjct("a", path, false, null);
        // The last instance goes while loads are pending: the bundle stays for them.
        Assert.True(Res.ReleaseInsGameObject(path, only));
        Run(2);
        Assert.Equal(2, assets.Count);
        Assert.Equal(2, made.Count);
        assets.Add(a);
        foreach (UnityEngine.Object asset in assets)
            Assert.True(Res.ReleaseUnInsAsset(path, asset));
        // After all three asset references are released, a survives because the two instances
        // still hold the bundle.
        Assert.True(a != null);
        foreach (GameObject obj in made)
            Assert.True(Res.ReleaseInsGameObject(path, obj));
        // The last instance release unloads the bundle and takes a with it.
        Assert.True(a == null);
        Run(1);
    }

    [Fact]
    public void SceneReleaseDropsTheSceneReferenceAndKeepsTheGlobalOne()
    {
        // A fresh manager keeps this test's references apart from the shared one.
        var res = new ResManager();
        string path = Bundle("a");
        GameObject global = res.ResLoadTforAsset<GameObject>("a", path, false);
        // Passing true marks this second reference as one that a scene change may drop.
        res.ResLoadTforAsset<GameObject>("a", path, true);
        res.ReleaseAllLoadNewSceneCanDestroyAsset();
        // A second scene release must not take the global reference as well.
        res.ReleaseAllLoadNewSceneCanDestroyAsset();
        Assert.True(global != null);
        Assert.True(res.ReleaseUnInsAsset(path, global));
        Assert.True(global == null);
    }
}
