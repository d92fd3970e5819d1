using System;
using System.Globalization;
using System.IO;
using System.Net;
using DigIt;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh data folder, the ad SDK stand-in reset, the output caught, the server stand-in running
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();

	static GameTest()
	{
		// The port may already be held by a server started earlier; that one is then used.
		try
		{
			GameServer.Start("http://localhost:8377/");
		}
		catch (HttpListenerException)
		{
			// already running
		}
		Scenes.Register();
	}

	protected GameTest()
	{
		// Every test gets its own data folder, so saved progress and settings do not carry over
		// between tests.
		Environment.SetEnvironmentVariable("DIGIT_DATA", Directory.CreateTempSubdirectory().FullName);
		// Invariant culture keeps number and colour text in the assertions the same on every
		// machine; tests that need a region set it themselves.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		VoodooSauce.cohort = null;
		VoodooSauce.rewardedVideoAvailable = true;
		VoodooSauce.events.Clear();
		Console.SetOut(output);
	}

	protected static void Load(string scene = "Main")
	{
		Host.Load(scene);
		Host.Run(1);
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Do(line);
		}
	}

	protected static GameManager Game => GameManager.instance;
	protected static LocalDB DB => GameManager.instance.localDB;
}
