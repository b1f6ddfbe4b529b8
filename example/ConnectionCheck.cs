// The host's part: a listener on 127.0.0.1 that answers the game's connection check, so that the
// check never leaves this machine.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class ConnectionCheck
{
	private static string url;

	public static string Url
	{
		get
		{
			if (url == null)
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
				Thread thread = new Thread(() => Answer(listener));
				thread.IsBackground = true;
				thread.Start();
			}
			return url;
		}
	}

	private static void Answer(TcpListener listener)
	{
		byte[] response = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				stream.Read(new byte[8192], 0, 8192);
				stream.Write(response, 0, response.Length);
			}
		}
	}
}
