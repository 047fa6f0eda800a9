/*
 * Starts the host on the scene named in the arguments, then hands it each line of a script file or
 * the console until input ends or a command returns false.
 */
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>dotnet run --project player -- [Scene] [--script FILE]: one command a line (see README.md).</summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string scene = "Intro", script = null;
			// Any argument other than --script and its file names the scene; when there are
			// several, the last one wins.
			for (int i = 0; i < args.Length; i++)
				if (args[i] == "--script") script = args[++i]; else scene = args[i];
			var host = new Host();
			host.Start(scene);
			var input = script == null ? Console.In : new StreamReader(script);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				// Only script lines are echoed, so the output shows which command each result
				// follows.
				if (script != null) StandIn.Print("> " + line);
				if (!host.Run(line)) break;
			}
			Environment.Exit(0);
		}
	}
}
