// Stand-in for the Unity engine: assets. Art (sprites, textures, materials, audio) is a blank placeholder
// that keeps only its name; data assets (ScriptableObject) carry their data.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object { }
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}
	public class Texture2D : Texture { }
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; } = new Texture2D();
		public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
	}
	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
		public void SetFloat(string property, float v) { }
		public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex"; }
	}
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	public static class Asset
	{
		/// <summary>A blank placeholder for art, named after what it stands for.</summary>
		public static Object Blank(Type t, string name)
		{
			Object o = t == typeof(GameObject) ? Engine.MakeAsset(new GameObject(name)) : (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
	}
}
