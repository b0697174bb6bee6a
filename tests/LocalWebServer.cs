/*
 * A background thread accepts one connection at a time, reads the request line and headers, looks
 * the path up in Pages under a lock, and writes one answer before closing the connection. Dispose
 * stops the listener, which ends that thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// A small HTTP server on loopback for the tests: answers GET of each path it was given with its body, anything
// else with 404. It runs until disposed.
public sealed class LocalWebServer : IDisposable
{
	private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	/// <summary>
	/// Keyed by the path exactly as it stands in the request line, query included.
	/// </summary>
	public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();

	public LocalWebServer()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url(string path)
	{
		return "http://" + listener.LocalEndpoint + path;
	}

	private void Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
			{
				return;
			}
			try
			{
				using NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine()))
				{
				}
				string body = null;
				bool found;
				lock (Pages)
				{
					found = request.Length > 1 && Pages.TryGetValue(request[1], out body);
				}
				byte[] content = Encoding.UTF8.GetBytes(found ? body : "not found");
				// Content-Length counts UTF-8 bytes, not characters, and Connection: close tells
				// the client not to reuse the socket.
				byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
			catch (IOException)
			{
			}
			finally
			{
				// Each connection is closed after one answer, also when the client hung up and the
				// IOException was dropped, so the loop goes on to the next client.
				client.Dispose();
			}
		}
	}

	public void Dispose()
	{
		listener.Stop();
	}
}
