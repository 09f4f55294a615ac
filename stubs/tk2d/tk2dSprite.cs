// Stand-in for 2D Toolkit (tk2d) sprites: tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dSpriteDefinition.
// Not the real library: the components hold the sprite, colour, flip and size and draw nothing. Sprite
// names get ids from one shared list that grows as names are used, so a name always has the same id.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	static readonly List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();
	int _spriteId = -1;

	public Color color = Color.white;
	public bool FlipX;

	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	/// <summary>The name of the sprite shown (what a prefab sets).</summary>
	public string spriteName { get { return CurrentSprite.name; } set { _spriteId = GetSpriteIdByName(value); } }
	public tk2dSpriteDefinition CurrentSprite
	{
		get { return _spriteId >= 0 && _spriteId < definitions.Count ? definitions[_spriteId] : new tk2dSpriteDefinition { name = "" }; }
	}
	public int GetSpriteIdByName(string name)
	{
		int i = definitions.FindIndex(d => d.name == name);
		if (i >= 0) return i;
		definitions.Add(new tk2dSpriteDefinition { name = name });
		return definitions.Count - 1;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50f, 50f);
}
