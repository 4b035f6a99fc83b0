// Stand-in for the Unity engine: scene loading. The host registers how each scene is built (its table);
// loading a scene destroys the objects of the scene before, but those kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active;

		/// <summary>The host's table for a scene: builds its root objects (between Engine.BeginBuild and EndBuild).</summary>
		public static void Register(string name, Action build) { builders[name] = build; }

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode)
		{
			Action build;
			if (!builders.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not in the build.");
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in new List<GameObject>(Engine.RootObjects))
					if (!go.dontDestroy) Object.DestroyImmediate(go);
				active = new Scene { name = name };
			}
			var before = new HashSet<GameObject>(Engine.RootObjects);
			Engine.BeginBuild();
			try { build(); }
			finally { Engine.EndBuild(new List<GameObject>(Engine.RootObjects).FindAll(g => !before.Contains(g)).ToArray()); }
		}

		public static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new SceneLoad { scene = name, mode = LoadSceneMode.Single };
			op.progressValue = 0.9f;
			op.doneWhen = () => op.Finish();
			Engine.Track(op);
			return op;
		}

		sealed class SceneLoad : AsyncOperation
		{
			internal string scene;
			internal LoadSceneMode mode;
			bool loaded;
			internal bool Finish()
			{
				if (!loaded && allowSceneActivation) { loaded = true; LoadScene(scene, mode); }
				return loaded;
			}
		}
	}
}
