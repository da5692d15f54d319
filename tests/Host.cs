// What the tests share: a fresh persistentDataPath for the run, a small HTTP server on 127.0.0.1,
// and the bundle zips and PNG headers it serves. The engine stand-in is one shared state, so tests
// run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	[ModuleInitializer]
	internal static void UseFreshDataFolder()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "scripts-tests-" + Guid.NewGuid());
	}

	/// <summary>The start of a PNG: signature and IHDR with width and height, all a sprite reads.</summary>
	public static byte[] Png(int width, int height)
	{
		var png = new byte[24];
		new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
		return png;
	}

	public static byte[] Zip(Dictionary<string, byte[]> entries)
	{
		var data = new MemoryStream();
		using (var archive = new ZipArchive(data, ZipArchiveMode.Create))
		{
			foreach (KeyValuePair<string, byte[]> entry in entries)
			{
				using Stream stream = archive.CreateEntry(entry.Key).Open();
				stream.Write(entry.Value);
			}
		}
		return data.ToArray();
	}
}

/// <summary>
/// Serves Files by path to GET, echoes the body of a POST, and answers 404 to anything else.
/// </summary>
sealed class TestServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
	public readonly List<string> Requests = new List<string>();
	public readonly string Url;

	public TestServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		_listener.Prefixes.Add(Url);
		_listener.Start();
		Task.Run(Serve);
	}

	public void Add(string path, string text) => Files[path] = Encoding.UTF8.GetBytes(text);

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			lock (Requests)
				Requests.Add(context.Request.Url.AbsolutePath);
			byte[] body = null;
			if (context.Request.HttpMethod == "POST")
			{
				var posted = new MemoryStream();
				context.Request.InputStream.CopyTo(posted);
				body = posted.ToArray();
			}
			else
			{
				Files.TryGetValue(context.Request.Url.AbsolutePath, out body);
			}
			if (body == null)
				context.Response.StatusCode = 404;
			else
				context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	public void Dispose() => _listener.Close();
}
