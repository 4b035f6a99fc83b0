// Stand-in for Unity's AssetBundle: a bundle is a JSON file {"assets": {"Name": data, ...}}. Data assets
// (ScriptableObject) are built from their JSON; art (sprites, textures, audio, prefabs) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, JsonElement> assets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);

		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			Converters = { new ArtConverterFactory() },
		};

		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path), Path.GetFileName(path)) : null;
		}
		static AssetBundle LoadFromMemory(byte[] binary, string name)
		{
			var bundle = new AssetBundle { name = name };
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(binary))
					foreach (JsonProperty p in doc.RootElement.GetProperty("assets").EnumerateObject())
						bundle.assets[p.Name] = p.Value.Clone();
			}
			catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
			{
				Debug.LogError("AssetBundle " + name + " is not a bundle: " + e.Message);
				return null;
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		/// <summary>Null when the bundle has no such asset or its data doesn't fit the type.</summary>
		public Object LoadAsset(string name, Type type)
		{
			JsonElement data;
			if (!assets.TryGetValue(name, out data)) return null;
			try { return Build(name, data, type); }
			catch (JsonException e)
			{
				Debug.LogError("AssetBundle " + this.name + ": " + name + " doesn't fit " + type.Name + ": " + e.Message);
				return null;
			}
		}
		public T[] LoadAllAssets<T>() where T : Object
		{
			var list = new List<T>();
			// Builds every asset in the bundle as T, whatever its data; Unity returns only the
			// assets that are of type T.
			foreach (var kv in assets) list.Add((T)Build(kv.Key, kv.Value, typeof(T)));
			return list.ToArray();
		}
		/// <summary>
		/// Only marks the bundle destroyed and ignores the argument; in Unity, true also destroys
		/// the objects already loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }

		static Object Build(string name, JsonElement data, Type type)
		{
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
				o = (Object)JsonSerializer.Deserialize(data.GetRawText(), type, Options);
			else
				o = Asset.Blank(type == typeof(Object) ? typeof(GameObject) : type, name);
			o.name = name;
			return o;
		}

		/// <summary>Art named in a data asset ("sprites": ["icon1", ...]) becomes a blank placeholder of that name.</summary>
		sealed class ArtConverterFactory : JsonConverterFactory
		{
			public override bool CanConvert(Type t)
			{
				return t == typeof(Sprite) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material) || t == typeof(AudioClip) || t == typeof(GameObject);
			}
			public override JsonConverter CreateConverter(Type t, JsonSerializerOptions options)
			{
				return (JsonConverter)Activator.CreateInstance(typeof(ArtConverter<>).MakeGenericType(t));
			}
		}
		sealed class ArtConverter<T> : JsonConverter<T> where T : Object
		{
			public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions options)
			{
				return reader.TokenType == JsonTokenType.Null ? null : (T)Asset.Blank(t, reader.GetString());
			}
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) { writer.WriteStringValue(value.name); }
		}
	}
}
