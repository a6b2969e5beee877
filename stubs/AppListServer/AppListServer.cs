// Stand-in for the "more apps" list server that WP7X's Applist downloads from: it answers the
// list page, built from a data file with one app a line (name:productId:imageHost/path:description:flag),
// as "<span>" + record + ";" per app, back to back. It listens on loopback only; the phone reaches it as its
// web proxy (http_proxy=http://127.0.0.1:PORT), since Applist asks a fixed address.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AppListServer
{
    /// <summary>Usage: AppListServer [PORT [DATA-FILE]]; serves until stopped.</summary>
    public static void Main(string[] args)
    {
        var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "apps.txt"));
        Console.WriteLine("App list server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on the port (0: a free one) and answers each request on its own thread,
    /// until the listener is stopped.</summary>
    public static TcpListener Start(int port, string dataFile)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                new Thread(() => Answer(client, dataFile)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(TcpClient client, string dataFile)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = reader.ReadLine()?.Split(' ')[1] ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            var found = new Uri(new Uri("http://localhost"), target).AbsolutePath == "/wp7applist/viewapps.aspx";
            var body = found ? "<html><body>" + string.Concat(File.ReadLines(dataFile).Where(l => l != "").Select(l => "<span>" + l + ";")) + "</body></html>" : "Not found";
            var bytes = Encoding.UTF8.GetBytes(body);
            var head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(bytes);
        }
    }
}
