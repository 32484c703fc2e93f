using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in the example host with its own save folder, and clears the engine after.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameStatusTracker Status { get { return GameManager.Instance.GameStatus; } }

	/// <summary>The store connection is static, as in a real process; each test starts as a fresh process would.</summary>
	protected GameTest()
	{
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Starts the game and waits until the map screen takes clicks.</summary>
	protected void StartGame()
	{
		Host.Start(dataPath);
		Host.Wait(3);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
