/*
 * Maps a name to a Sprite; implementers decide what a miss gives.
 */
using UnityEngine;

public interface ISpritesProvider
{
	Sprite GetImage(string name);
}
