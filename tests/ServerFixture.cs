/*
 * Runs the scenario server as a separate dotnet process on a free loopback port, serving a
 * temporary copy of the repository's stub scenarios plus a deliberately truncated JSON file. The
 * constructor blocks until the server reports it is listening, then keeps draining its output. Get
 * fetches a path from the server synchronously, and Dispose ends the process and deletes the
 * copied folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.Http;

/// <summary>The server stand-in on a free loopback port, serving a copy of its sample scenarios.</summary>
public sealed class ServerFixture : IDisposable
{
	public readonly string Url;
	public readonly string Folder;
	readonly Process process;

	public ServerFixture()
	{
		Folder = Path.Combine(Path.GetTempPath(), "program-tests", "scenarios-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		foreach (string file in Directory.GetFiles(Path.Combine(Game.Repository, "stubs", "Server", "scenarios")))
		{
			File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
		}
		// The truncated JSON makes a scenario that the server lists but that cannot be parsed.
		File.WriteAllText(Path.Combine(Folder, "broken.json"), "{\"possibleRAO\": [-30, 0,");

		// Port 0 lets the operating system choose a free port; the probe is stopped so the server
		// process can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";

		process = Process.Start(new ProcessStartInfo("dotnet")
		{
			ArgumentList = { Path.Combine(AppContext.BaseDirectory, "Server.dll"), port.ToString(), Folder },
			RedirectStandardOutput = true,
			UseShellExecute = false
		});
		string line;
		// Requests sent before the server prints its ready line could fail, so this waits for it;
		// if the output ends first, the loop also stops.
		while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Listening on"))
		{
		}
		// Reading the rest of the output in the background keeps the redirected pipe from filling
		// up and stalling the server.
		System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadToEnd());
	}

	public string Get(string name)
	{
		using (HttpClient client = new HttpClient())
		{
			return client.GetStringAsync(Url + name).Result;
		}
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
		Directory.Delete(Folder, true);
	}
}
