using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// The engine's state is static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the host's scenes on a fresh, empty data folder and keeps the log for the tests to read.
public static class TestHost
{
	public static List<string> Log = new List<string>();
	public static string DataDir;

	public static void Setup()
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		// No request leaves this machine: unless a test points them at its server, they go to an unused loopback port.
		if (Environment.GetEnvironmentVariable("WWW_REDIRECT") == null)
			Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://127.0.0.1:" + LevelServer.FreePort());
		HostSession.Setup();
		Log.Clear();
		EngineHost.Log = line => Log.Add(line);
	}

	public static void Start()
	{
		Setup();
		EngineHost.LoadScene(0);
		EngineHost.Step(40);
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) HostSession.Run(command);
	}

	public static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}
}

// A device whose number format writes 1.5 as "1,5" (e.g. "de-DE") for the length of a using block.
public sealed class DeviceCulture : IDisposable
{
	readonly CultureInfo old = CultureInfo.CurrentCulture;
	public DeviceCulture(string name) { CultureInfo.CurrentCulture = new CultureInfo(name); }
	public void Dispose() { CultureInfo.CurrentCulture = old; }
}
