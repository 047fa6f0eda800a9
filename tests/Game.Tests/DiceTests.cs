/*
 * Throws the die in the ThrowDice scene and checks that after 2.1 seconds a "Die landed on" log
 * shows a face from 1 to 6, and that 4 seconds later the die is back at spawnpoint0's position.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DiceTests
	{
		[Fact]
		public void ThrownDieLandsOnAFaceThenGoesBack()
		{
			var g = new Play("ThrowDice");
			var said = g.Do("key [0]", "wait 2.1");
			Assert.Matches(new Regex("log: Die landed on [1-6]"), said);
			g.Do("wait 4");
			Assert.Equal(GameObject.Find("spawnpoint0").transform.position, GameObject.Find("Die").transform.position);
		}
	}
}
