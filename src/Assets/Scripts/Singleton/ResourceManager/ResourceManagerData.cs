/*
 * Result objects yielded last by the loader coroutines; on failure LoadCompleted is false and the
 * fallback asset is carried.
 */
using UnityEngine;

public class ResourceLoadResponse
{
	public bool		LoadCompleted;
	public Sprite	LoadImage;
}

public class ResourceLoadMaterial
{
	public bool		LoadCompleted;
	public Material	LoadMaterial;
}

public class ResourceLoadTexture
{
	public bool		LoadCompleted;
	public Texture	LoadTexture;
}

public class ResourceLoadParticle
{
	public bool		LoadCompleted;
	public GameObject	LoadParticle;
}
