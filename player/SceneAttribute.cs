using System;

namespace Player
{
	/// <summary>Marks a static method of the player that builds the scene of that name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class SceneAttribute : Attribute
	{
		public string Name { get; }
		public SceneAttribute(string name) { Name = name; }
	}
}
