using UnityEngine;

public class TextureAtlas : MonoBehaviour
{
	public Texture2D[] atlasTextures;

	public Rect[] rects;

	/// <summary>
	/// rects[i] is the normalized 0..1 area in the atlas holding atlasTextures[i], in input order.
	/// </summary>
	void Start()
	{
		//Packed Texture - an 8192x8192 atlas
		Texture2D atlasTexture = new Texture2D(8192, 8192);

		//packs the provided textures with 2 pixels of padding into the atlas
		//Returns the packed rects, which are the areas of the atlas texture that contain the provided textures
		rects = atlasTexture.PackTextures(atlasTextures, 2, 8192);

	}
}
