using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DiceTests
	{
		[Theory]
		[InlineData(1)]
		[InlineData(2)]
		public void ThrownDieLandsOnAFaceThenGoesBack(int seed)
		{
			var g = new Play("ThrowDice", null, seed);
			var said = g.Do("key [0]", "wait 2.1");
			Assert.Matches(new Regex("log: Die landed on [1-6]"), said);
			g.Do("wait 4");
			Assert.Equal(GameObject.Find("spawnpoint0").transform.position, GameObject.Find("Die").transform.position);
		}
	}
}
