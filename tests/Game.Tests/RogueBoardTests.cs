using System;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RogueBoardTests
	{
		// A new run as the Intro's StartRogueLike leaves it (a fresh profile), start panels closed.
		static Play Run()
		{
			var g = new Play("DungeonBoardROGUE");
			g.Do("send OffInfo");
			return g;
		}

		// A click on the board cell (x,y) where the camera shows it (its centre on screen).
		static string At(int x, int y) => string.Format(CultureInfo.InvariantCulture, "click {0} {1}",
			x - GlobalData.BasePosX / 64f - 0.5f, y - GlobalData.BasePosY / 64f - 0.5f);

		[Fact]
		public void Scratch()
		{
			var g = Run();
			foreach (var c in new[]{(2,1),(3,1),(4,1),(4,2),(4,3),(5,3),(5,3),(5,3),(5,3),(5,3)}) g.Do(At(c.Item1,c.Item2)); g.Do("show"); g.Do("send ToNextLevel", "show", "send ToMainMenu", "load DungeonBoardROGUE", "show");
			Console.WriteLine(g.Output);
		}
	}
}
