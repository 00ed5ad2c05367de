// The start: plays Unity's part. Boots the game into Title, runs frames in real time, and turns
// typed commands into a player's input (see README).
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
	public static void Main()
	{
		GameHost.Boot();
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (true) {
			if (lines.TryTake(out var line, 33)) {
				if (!GameHost.Execute(line)) return;
			} else if (lines.IsCompleted) {
				GameHost.Execute("quit");
				return;
			}
			GameHost.Frame();
		}
	}
}
