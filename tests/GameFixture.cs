using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The game inside the test process: data paths, ResManager, AudioManager, and NetMsgCenter
/// connected to a local listener that plays the server. The game's statics are shared, so every
/// class using it belongs to the "Game" collection.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public readonly string DataDir;
    private readonly TcpListener listener;
    private readonly TcpClient server;
    public readonly NetworkStream Server;

    public GameFixture()
    {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        DataDir = GameProcess.NewDataDir(((IPEndPoint)listener.LocalEndpoint).Port);
        // Before any game type: some read the paths when they are made.
        Application.streamingAssetsPath = Path.Combine(GameProcess.Root, "StreamingAssets");
        Application.persistentDataPath = DataDir;
        MonoSingleton<AudioManager>.Instance.Init();
        Singleton<ResManager>.Instance.Init(MonoSingleton<AudioManager>.Instance);
        // The game's connect waits 1 s on the thread pool, which the parallel tests keep busy.
        System.Threading.ThreadPool.SetMinThreads(32, 32);
        MonoSingleton<NetMsgCenter>.Instance.Init();
        server = listener.AcceptTcpClient();
        Server = server.GetStream();
        Server.ReadTimeout = 10000;
    }

    /// <summary>What the game sent since the last call; a marker message ends the batch.</summary>
    public List<NetMessage> Sent()
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(-1, -1, null);
        List<NetMessage> list = new List<NetMessage>();
        for (NetMessage msg = MessageCodec.Read(Server); msg.opCode != -1; msg = MessageCodec.Read(Server))
            list.Add(msg);
        return list;
    }

    public void Dispose()
    {
        MonoSingleton<NetMsgCenter>.Instance.Dispose();
        server.Close();
        listener.Stop();
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
