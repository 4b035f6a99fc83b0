// Stand-in for Unity's rendering: cameras, renderers, lights and particles keep their state; nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// With no camera tagged MainCamera this falls back to any camera found, where Unity's
		/// Camera.main gives null.
		/// </summary>
		public static Camera main { get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c; return FindObjectOfType<Camera>(); } }
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>A plain projection: the world's x and z on the screen, centred, one unit to a pixel scaled by 50.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			return new Vector3(Screen.width / 2f + local.x * 50f, Screen.height / 2f + local.y * 50f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / 50f, (p.y - Screen.height / 2f) / 50f, p.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>
		/// The getter gives a one-element array holding material, and a set keeps only the first
		/// entry, whereas a Unity renderer keeps every material it is given.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;
			public float duration { get { return system.duration; } set { system.duration = value; } }
			public bool loop { get { return system.loop; } set { system.loop = value; } }
			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
			}
		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color c) { color = c; }
			public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
		}
		public float duration = 1;
		public bool loop;
		public MinMaxGradient startColor = Color.white;
		public float startRotation;
		float startedAt = -1;
		public MainModule main { get { return new MainModule { system = this }; } }
		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < duration); } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { startedAt = Time.time; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.startedAt = Time.time; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { startedAt = -1; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.startedAt = -1; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
	public class Projector : Behaviour
	{
		public Material material;
	}
}
