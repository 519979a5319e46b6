/*
 * The client, the stream and the lost flag are shared between the main thread and the reader
 * thread, and they are touched only under lockObj; the queue needs no lock. Init replaces any
 * current link and starts one reader thread per connection. That thread ends when its stream
 * closes or fails, and it marks the link lost. The main thread reports the loss on its next
 * OnFixedUpdate, after the queued messages, so OnFixedUpdate must be called regularly or messages
 * pile up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Protocol;
using UnityEngine;

/// <summary>
/// The TCP link to the game server. A reader thread queues what arrives; OnFixedUpdate hands each
/// message to the handler of its op code on the main thread.
/// </summary>
public class NetMsgCenter : MonoSingleton<NetMsgCenter>
{
    private readonly object lockObj = new object();
    private TcpClient client;
    private NetworkStream stream;
    //断线标记，由读线程设置，在主线程读取
    private bool isLost = false;

    private ConcurrentQueue<NetMessage> msgQueue = new ConcurrentQueue<NetMessage>();

    private Dictionary<int, BaseHandler> handlerDic = new Dictionary<int, BaseHandler>
    {
        { MainPack.Login, new AccountHandler() },
        { MainPack.Match, new MatchHandler() },
        { MainPack.GameHall, new GameHallHandler() },
        { MainPack.Fight, new FightHandler() },
        { MainPack.Chat, new ChatHandler() },
        { MainPack.Rank, new RankHandler() },
    };

    /// <summary>
    /// (Re)connects to ServerIP:ServerPort of AllMsgData. A failure is logged, not thrown.
    /// </summary>
    public void Init()
    {
        // Closing the old client makes its reader thread fail. That thread's SetLost call is then
        // ignored, because client no longer matches it.
        Dispose();
        AllMsgData data = AllGameMsgManager.Instance.Read();
        if (data == null)
        {
            Debug.LogError("读取服务器地址失败");
            return;
        }
        string address = data.ServerIP + ":" + data.ServerPort;
        TcpClient newClient = new TcpClient();
        try
        {
            // This waits at most 1000 ms. A refused or unreachable host throws an
            // AggregateException from Wait, and GetBaseException below unwraps it to the socket
            // error.
            if (!newClient.ConnectAsync(data.ServerIP, data.ServerPort).Wait(1000))
            {
                throw new TimeoutException("连接超时");
            }
        }
        catch (Exception e)
        {
            newClient.Close();
            Debug.LogError("连接服务器失败 " + address + " " + e.GetBaseException().Message);
            return;
        }
        lock (lockObj)
        {
            // The client is published only after the connect has succeeded, so SendMsg never sees
            // an unconnected client.
            client = newClient;
            stream = newClient.GetStream();
        }
        Thread thread = new Thread(ReadLoop);
        thread.IsBackground = true;
        // Each thread gets its own client, so after a reconnect an old thread still reports on the
        // client it read from.
        thread.Start(newClient);
        Debug.Log("连接服务器成功 " + address);
    }

    /// <summary>
    /// Sends a message; dropped with a log line when not connected.
    /// </summary>
    public void SendMsg(int opCode, int subCode, object value)
    {
        TcpClient nowClient;
        NetworkStream nowStream;
        lock (lockObj)
        {
            nowClient = client;
            nowStream = stream;
        }
        // The client and stream are copied under the lock and used outside it. If a concurrent
        // Dispose closes the stream during Write, the exception lands in the catch below.
        if (nowClient == null)
        {
            Debug.Log("未连接服务器,消息未发送:" + opCode + "," + subCode);
            return;
        }
        byte[] bytes = MessageCodec.Encode(opCode, subCode, value);
        try
        {
            nowStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception e)
        {
            Debug.LogError("消息发送失败:" + opCode + "," + subCode + " " + e.Message);
            // A failed write marks this client lost, just as the reader thread would.
            SetLost(nowClient);
        }
    }

    private void ReadLoop(object state)
    {
        TcpClient myClient = (TcpClient)state;
        try
        {
            NetworkStream myStream = myClient.GetStream();
            while (true)
            {
                NetMessage msg = MessageCodec.Read(myStream);
                if (msg == null)
                {
                    break;
                }
                msgQueue.Enqueue(msg);
            }
        }
        catch (Exception)
        {
        }
        // Reached at end of stream, when Read returns null, and after any exception, including the
        // one caused by Dispose or SetLost closing the client.
        SetLost(myClient);
    }

    /// <summary>
    /// Only the current connection can be marked lost; an old one that was replaced or disposed is
    /// ignored.
    /// </summary>
    private void SetLost(TcpClient lostClient)
    {
        lock (lockObj)
        {
            if (client != lostClient)
            {
                return;
            }
            client = null;
            stream = null;
            isLost = true;
        }
        // The client is closed outside the lock. Closing also ends a Read that the reader thread
        // has blocked on.
        lostClient.Close();
    }

    public void OnFixedUpdate()
    {
        NetMessage msg;
        while (msgQueue.TryDequeue(out msg))
        {
            BaseHandler handler;
            // Messages whose op code has no handler are dropped without a log line.
            if (handlerDic.TryGetValue(msg.opCode, out handler))
            {
                handler.OnReceive(msg.subCode, msg.value);
            }
        }
        bool lost;
        lock (lockObj)
        {
            lost = isLost;
            // The flag is cleared together with the read, so each loss is reported once.
            isLost = false;
        }
        if (lost)
        {
            Debug.LogError("与服务器的连接已断开");
            HeartBeatManager.Instance.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public void Dispose()
    {
        TcpClient oldClient;
        lock (lockObj)
        {
            oldClient = client;
            client = null;
            stream = null;
        }
        if (oldClient != null)
        {
            oldClient.Close();
        }
    }
}
