// Replacement of the promo server that PromoManagerScript asks (http://promo.example), which cannot be
// reached here. On 127.0.0.1 it serves "/" from list.txt ("imageURL,storeURL") and any other path from
// the file of that name beside it (promo.png, a blank placeholder). The game reaches it through the
// http_proxy setting, so a proxy's request line, with the whole address, is what it reads.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PromoServer
{
    public const int DefaultPort = 8765;

    public static void Main(string[] args)
    {
        var listener = Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort, AppContext.BaseDirectory);
        Console.WriteLine("Promo server on http://" + listener.LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
    }

    public static TcpListener Start(int port, string folder)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client, folder));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client, string folder)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            var path = new Uri(new Uri("http://promo.example"), target).AbsolutePath;
            Console.WriteLine("Promo server serves " + path);
            var file = Path.Combine(folder, path == "/" ? "list.txt" : Path.GetFileName(path));
            var body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            var status = File.Exists(file) ? "200 OK" : "404 Not Found";
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }
}
