// Stand-in for SQL Server (the project's database server, which can't be had here): a small TDS 7.4 server on
// 127.0.0.1 that hands every call on to PostgreSQL through Npgsql, one PostgreSQL session per TDS connection.
// Usage: dotnet SqlServerStandIn.dll --port 14330 --pg "Host=127.0.0.1;Port=54330;Database=elralin;Username=postgres"
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 14330;
        string pg = "Host=127.0.0.1;Port=54330;Database=elralin;Username=postgres";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--pg") pg = args[i + 1];
        }
        pg += ";Timezone=UTC;Pooling=false;Include Error Detail=true";
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() => new TdsSession(client, pg).Run()) { IsBackground = true }.Start();
        }
    }
}
