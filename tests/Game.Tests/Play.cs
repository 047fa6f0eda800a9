using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A game started at a scene as the player starts it: fresh data folder, fresh static state,
	/// the stand-in server, the saved profile. Do runs player commands and returns what they printed.</summary>
	public class Play
	{
		readonly Player.Host host = new Player.Host();
		readonly StringBuilder output = new StringBuilder();
		public string Output { get { lock (output) return output.ToString(); } }

		/// <summary>DATADIR: a data folder an earlier Play left (a restart), or none for a fresh one.</summary>
		public Play(string scene, string dataDir = null)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
			Environment.SetEnvironmentVariable("GAME_SEED", "1");
			TNManager.Disconnect();
			TNServerInstance.Stop();
			ResetStatics(typeof(GlobalData).Assembly, typeof(GameObject).Assembly);
			StandIn.Reset();
			StandIn.Sink = line => { lock (output) output.AppendLine(line); };
			host.Start(scene);
		}

		public string Do(params string[] commands)
		{
			int start = Output.Length;
			foreach (var c in commands) host.Run(c);
			return Output.Substring(start);
		}

		// Static fields go back to zero, then every type initializer runs again (twice, so that one reading
		// another's fresh values sees them). The engine (namespace UnityEngine) has StandIn.Reset instead.
		static void ResetStatics(params Assembly[] assemblies)
		{
			var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters && t.Namespace != "UnityEngine").ToList();
			foreach (var t in types)
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// Reflection runs a type initializer once only; a call in generated code runs it again.
			var inits = types.Where(t => t.TypeInitializer != null).Select(t =>
			{
				var m = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
				var il = m.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				return (Action)m.CreateDelegate(typeof(Action));
			}).ToList();
			for (int pass = 0; pass < 2; pass++) inits.ForEach(init => init());
		}
	}
}
