// Test helpers: each test gets a fresh data folder and the engine reset; the game's API server
// stand-in runs in-process, one for the whole run, on a port the game reaches through GAME_API_URL.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class GameTest : IDisposable
{
	static ApiServer server;
	static int port;
	protected static ApiServer Server {
		get {
			if (server == null) port = (server = new ApiServer(port)).Port;
			return server;
		}
	}
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_API_URL", Server.BaseUrl);
		Forget();
		GameHost.Setup();
	}

	// the game's static state, as a new start of the app finds it
	protected static void Forget()
	{
		Static(typeof(PersonalData), "m_PlayData", null);
		Static(typeof(ClearData), "uniqueInstance", null);
		Static(typeof(RequestController), "aliveApiRequest", false);
	}

	protected static void Static(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	// stops the server for a test of the failure path; the next test starts it again on the same port
	protected static void StopServer()
	{
		Server.Dispose();
		server = null;
	}

	protected static bool RunUntil(Func<bool> condition, float seconds = 15)
	{
		return Engine.RunUntil(condition, seconds);
	}

	// a start to stage select, the day's login bonus already taken
	protected static void BootToStageSelect()
	{
		PersonalData.playData.SetLastLoginBonusUpdate(DateTime.Now);
		GameHost.Boot();
		Assert.True(RunUntil(() => GameHost.Find("ZucksAdBanner") != null));
	}

	protected static T Find<T>(string name) where T : Component
	{
		var go = GameHost.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
