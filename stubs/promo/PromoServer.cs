// Stand-in for the cross-promotion service, not the service itself: a small HTTP server on
// 127.0.0.1 that answers each request with the record in its record file
// (show,storelink,imagelink,mintime,minstartups) and the record's image link with a blank
// placeholder image. An image link that starts with "/" is served here.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class PromoServer
{
    public readonly string url;
    public string recordFile;
    readonly string imageFile;
    readonly HttpListener listener = new HttpListener();

    public PromoServer(string recordFile, string imageFile)
    {
        this.recordFile = recordFile;
        this.imageFile = imageFile;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string[] fields = File.ReadAllText(recordFile).Trim().Split(',');
            byte[] body;
            if (fields.Length > 2 && context.Request.Url.AbsolutePath == fields[2])
            {
                body = File.ReadAllBytes(imageFile);
            }
            else
            {
                if (fields.Length > 2 && fields[2].StartsWith("/")) fields[2] = url.TrimEnd('/') + fields[2];
                body = Encoding.UTF8.GetBytes(string.Join(",", fields));
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
