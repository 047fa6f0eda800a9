// Stand-in for 2D Toolkit (tk2d) sprites, sprite collections and the sprite animator:
// components that hold what the game sets on them.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;
	List<string> spriteNames;

	// Art is absent, so a sprite's ids are given out in the order its names are first asked for.
	public int GetSpriteIdByName(string name)
	{
		if (spriteNames == null) spriteNames = new List<string>();
		int id = spriteNames.IndexOf(name);
		if (id >= 0) return id;
		spriteNames.Add(name);
		return spriteNames.Count - 1;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		spriteId = GetSpriteIdByName(spriteName);
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string CurrentClip;

	public void Play(string name)
	{
		CurrentClip = name;
	}
}
