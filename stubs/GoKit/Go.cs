// Stand-in for GoKit tweens: a tween ends in its final state at once (a shake ends where it began).
using UnityEngine;

public enum GoShakeType { Position }

public class GoTweenConfig
{
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
	{
		return this;
	}
}

public class Go : MonoBehaviour
{
	// The only configs the game builds are shakes, which leave the target as it was.
	public static void to(object target, float duration, GoTweenConfig config)
	{
	}
}

public static class GoKitTweenExtensions
{
	public static void positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		self.position = isRelative ? self.position + endValue : endValue;
	}
}
