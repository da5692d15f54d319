/*
 * Serves sprites by name from Resources/Sprites. GetImage forwards to GetBanerSprite and returns
 * null when no sprite is found.
 */
using UnityEngine;

public class ResourcesSpriteProvider : ISpritesProvider
{
	public Sprite GetBanerSprite(string name)
	{
		return Resources.Load("Sprites/" + name, typeof(Sprite)) as Sprite;
	}
	
	public Sprite GetImage(string name)
	{
		return GetBanerSprite(name);
	}
}
