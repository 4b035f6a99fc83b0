// Stand-in for the Unity player (the host): loads the scenes from their tables, runs the player loop between
// commands, and turns the user's commands into what Unity's input would give the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	/// <summary>Frames run at most after a command while something still waits (10 s of game time).</summary>
	public const int MaxFrames = 600;

	/// <summary>A new start of the player: every object gone, PlayerPrefs read again, the Title scene loaded.</summary>
	public static void Start()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		Scenes.Register();
		SceneManager.LoadScene("Title");
		Settle();
	}

	/// <summary>Runs frames until nothing waits on the network, a load or time, or the bound is reached.</summary>
	public static void Settle(int maxFrames = MaxFrames)
	{
		// Frames spent waiting on the network don't count: a request ends on the wall clock (at most 2 minutes).
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < maxFrames && clock.Elapsed.TotalMinutes < 2; )
		{
			Engine.Step();
			if (Engine.PendingRequests > 0) { System.Threading.Thread.Sleep(1); continue; }
			if (++i > 3 && !Engine.Waiting) break;
		}
	}

	/// <summary>Runs a command line; answers what it prints.</summary>
	public static string Run(string line)
	{
		string[] parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string verb = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1] : "";
		switch (verb)
		{
			case "tap":
				LeanTouch.SimulateTap(Position(rest, 0));
				break;
			case "swipe":
				LeanTouch.SimulateSwipe(Position(rest, 0), Position(rest, 2));
				break;
			case "call":
				Call(rest);
				break;
			case "type":
				string[] t = rest.Split(new[] { ' ' }, 2);
				InputField field = Find<InputField>(t[0]);
				if (field == null) return "no input field " + t[0] + "\n";
				field.Type(t.Length > 1 ? t[1] : "");
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true);
				Input.HeldKeys.Add(key);
				Engine.Step();
				Input.HeldKeys.Remove(key);
				break;
			case "wait":
				float until = Time.time + float.Parse(rest, CultureInfo.InvariantCulture);
				while (Time.time < until) Engine.Step();
				break;
			case "show":
				return Screen();
			default:
				return "unknown command: " + verb + "\n";
		}
		Settle();
		return "";
	}

	static Vector2 Position(string args, int index)
	{
		string[] a = args.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < index + 2) return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		return new Vector2(float.Parse(a[index], CultureInfo.InvariantCulture), float.Parse(a[index + 1], CultureInfo.InvariantCulture));
	}

	/// <summary>The newest active component of that type, or on the active object of that name.</summary>
	public static T Find<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(c => c.name == name || c.GetType().Name == name);
	}

	/// <summary>`call Type.Method args`: what a button's onClick does — the public handler a scene can wire, on the newest active one.
	/// The target is a component's type, an object's name or the end of its path ("IconNode0/icon2"). Arguments left out
	/// take their defaults, and pointer event data is the host's. A component that takes presses (a long-press icon) is
	/// pressed first, as the tap that the click ends.</summary>
	static void Call(string rest)
	{
		string[] a = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		int dot = a[0].LastIndexOf('.');
		if (dot <= 0) throw new ArgumentException("call takes Target.Method");
		string target = a[0].Substring(0, dot), method = a[0].Substring(dot + 1);
		MonoBehaviour mb = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().LastOrDefault(c => c.GetType().Name == target || Named(c.transform, target) && HasMethod(c, method));
		if (mb == null) throw new ArgumentException("nothing active called " + target);
		int given = a.Length - 1;
		Func<ParameterInfo, bool> hostGives = p => typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(p.ParameterType);
		MethodInfo m = null;
		for (Type ty = mb.GetType(); ty != null && m == null; ty = ty.BaseType)
			m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method
				&& x.GetParameters().Count(p => !hostGives(p) && !p.IsOptional) <= given && x.GetParameters().Count(p => !hostGives(p)) >= given);
		if (m == null) throw new ArgumentException(target + " has no " + method + " with " + given + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0, j = 1; i < ps.Length; i++)
		{
			Type pt = Nullable.GetUnderlyingType(ps[i].ParameterType) ?? ps[i].ParameterType;
			if (hostGives(ps[i])) args[i] = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			else if (j >= a.Length) args[i] = ps[i].DefaultValue;
			else args[i] = pt.IsEnum ? Enum.Parse(pt, a[j++], true) : Convert.ChangeType(a[j++], pt, CultureInfo.InvariantCulture);
		}
		try
		{
			if (mb is UnityEngine.EventSystems.IPointerDownHandler && !method.StartsWith("OnPointer"))
				((UnityEngine.EventSystems.IPointerDownHandler)mb).OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
			object r = m.Invoke(mb, args);
			if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
		}
		catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
	}

	/// <summary>Is the object called so, or does its path end so?</summary>
	static bool Named(Transform t, string target)
	{
		string[] names = target.Split('/');
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != names[i]) return false;
		return true;
	}

	static bool HasMethod(MonoBehaviour c, string method)
	{
		for (Type t = c.GetType(); t != null; t = t.BaseType)
			if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Any(x => x.Name == method)) return true;
		return false;
	}

	/// <summary>What the player sees: the active objects that show something, in hierarchy order.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		sb.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
		foreach (GameObject root in Engine.RootObjects.ToArray()) Print(root, 0, sb);
		return sb.ToString();
	}

	static void Print(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeSelf) return;
		string shown = Describe(go);
		if (shown != null) sb.Append(' ', depth * 2).AppendLine(shown);
		foreach (Transform child in go.transform) Print(child.gameObject, shown != null ? depth + 1 : depth, sb);
	}

	static string Describe(GameObject go)
	{
		var parts = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Behaviour && !((Behaviour)c).enabled) continue;
			if (c is InputField) parts.Add("[" + ((InputField)c).text + "]");
			else if (c is Text && ((Text)c).text.Length > 0 && go.GetComponentInParent<InputField>() == null) parts.Add("\"" + ((Text)c).text.Replace("\n", "\\n") + "\"");
			else if (c is Image && ((Image)c).sprite != null) parts.Add("<" + ((Image)c).sprite.name + ">");
			else if (c is Toggle) parts.Add(((Toggle)c).isOn ? "[x]" : "[ ]");
			else if (c is Slider) parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.##}/{1:0.##}", ((Slider)c).value, ((Slider)c).maxValue));
			else if (c is Button && !((Button)c).interactable) parts.Add("(disabled)");
			else if (c is WebViewObject && ((WebViewObject)c).IsVisible) parts.Add("web: " + ((WebViewObject)c).Url);
			else if (c is NLModalWindow) parts.Add("dialog:");
			else if (c is SlammerComponent && !((SlammerComponent)c).IsHide) parts.Add(Disc(go.transform.position));
		}
		return parts.Count == 0 ? null : go.name + ": " + string.Join(" ", parts);
	}

	/// <summary>A battle disc in sight: where it is on the screen (where a tap aims at it).</summary>
	static string Disc(Vector3 position)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(position);
		return string.Format(CultureInfo.InvariantCulture, "disc at {0:0},{1:0}", p.x, p.y);
	}
}
