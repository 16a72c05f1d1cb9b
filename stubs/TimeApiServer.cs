// Stand-in for the online clock that Rewards asks (www.timeapi.org/utc/now), which can't be had
// here: a tiny loopback HTTP server, reached through http_proxy, that answers the current UTC time
// to any request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeApiServer
{
	public static TcpListener Start(int port)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				using (client)
				{
					var stream = client.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					string body = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
					byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
					stream.Write(reply, 0, reply.Length);
				}
			}
		}) { IsBackground = true }.Start();
		return listener;
	}
}
