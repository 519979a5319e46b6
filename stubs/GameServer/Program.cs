// Stand-in for the game's real server, which cannot be had here: a plain console program on
// 127.0.0.1 that keeps everything in memory. Usage: GameServer [PORT] [--jinshou]
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class Program
{
    public static void Main(string[] args)
    {
        int port = 9300;
        bool jinShow = false;
        foreach (string arg in args)
        {
            if (arg == "--jinshou")
            {
                jinShow = true;
            }
            else
            {
                port = int.Parse(arg);
            }
        }
        Server server = new Server(jinShow);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            Session session = new Session(listener.AcceptTcpClient());
            Thread thread = new Thread(() => session.Run(server));
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
