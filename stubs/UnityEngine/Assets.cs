// Stand-in for the Unity engine: assets. Art (sprites, textures, materials, audio) is a blank placeholder
// that keeps only its name; data assets (ScriptableObject, TextAsset) carry their data.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type t) { return (ScriptableObject)Activator.CreateInstance(t, true); }
	}
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; } = new Texture2D();
		public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(texture.width, texture.height, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture != null ? texture.name : "" }; }
	}
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material(Shader shader) { this.shader = shader; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
		public void SetFloat(string property, float v) { }
		public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex"; }
		public void SetTexture(string property, Texture t) { mainTexture = t; }
	}
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; } = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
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
