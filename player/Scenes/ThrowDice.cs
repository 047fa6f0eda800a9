using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The dice test: a die with ThrowDice over spawnpoint0 (key [0] throws it, it prints the face it
		/// lands on and goes back) and one with ThrowDice1 thrown from spawnpoint1 (again while [0] is held).</summary>
		[Scene("ThrowDice")]
		public static void Dice()
		{
			new GameObject("spawnpoint0").transform.position = new Vector3(0, 4, -2);
			new GameObject("spawnpoint1").transform.position = new Vector3(3, 4, -2);
			var die = new GameObject("Die");
			die.AddComponent<Rigidbody>();
			die.AddComponent<ThrowDice>();
			var die1 = new GameObject("Die1");
			die1.AddComponent<Rigidbody>();
			die1.AddComponent<ThrowDice1>();
		}
	}
}
