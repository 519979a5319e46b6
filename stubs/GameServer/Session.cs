// Stand-in for the game's real server: one client connection, read on its own thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol;

public class Session
{
    private static int count;
    private readonly TcpClient client;
    private readonly NetworkStream stream;
    private readonly object sendLock = new object();
    public readonly int number;
    /// <summary>
    /// The account bound to this connection (null until a login), and the running game.
    /// </summary>
    public User user;
    public Game game;

    public Session(TcpClient client)
    {
        this.client = client;
        client.NoDelay = true;
        stream = client.GetStream();
        number = Interlocked.Increment(ref count);
    }

    public string LocalAddress
    {
        get { return ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString(); }
    }

    public string Name
    {
        get { return user != null ? user.data.id.ToString() : "#" + number; }
    }

    public void Run(Server server)
    {
        Console.WriteLine("[Server] #" + number + " connected");
        try
        {
            while (true)
            {
                NetMessage msg = MessageCodec.Read(stream);
                if (msg == null)
                {
                    break;
                }
                server.Handle(this, msg);
            }
        }
        catch (IOException)
        {
        }
        server.Closed(this);
        client.Close();
    }

    /// <summary>
    /// Writes one whole frame; a connection that is gone is left to its reader to close.
    /// </summary>
    public void Send(int opCode, int subCode, object value)
    {
        byte[] frame = MessageCodec.Encode(opCode, subCode, value);
        lock (sendLock)
        {
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
