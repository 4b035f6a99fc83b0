// Stand-in for iTween (the tweening plug-in): each tween is an iTween component on the tweened object that runs
// over its time in Update (Time.time, 1/60 s a frame) and then removes itself. Linear, no easing.
// ValueTo sends the value by name (onupdate) each frame, and the end value last; then oncomplete.
// MoveTo moves the transform to a world position; PunchScale/PunchPosition/ShakePosition wobble the local
// scale or position around where it was and put it back at the end or on Stop.
// A tween without a loop keeps a coroutine waiting on time until it ends, so the host's frames wait for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Loop { None, Loop, PingPong }

	static int seed;

	/// <summary>"value", "move", "punch" or "shake".</summary>
	public string type { get; private set; }
	/// <summary>What it changes: "" for a value, "position" or "scale".</summary>
	public string method { get; private set; }

	bool configured, begun, stopped;
	float beginTime, duration;
	Loop loop;
	GameObject updateTarget, completeTarget;
	string onUpdate, onComplete;
	object from, to;
	Vector3 amount, moveStart, moveEnd, applied;
	bool[] moveAxes;
	System.Random random;

	#region the scripts' calls

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments; the last is left out");
		}
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>From "from" to "to" (float, int, Vector2, Vector3 or Color), sent to onupdate each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", ""); }
	/// <summary>To the world "position", or to the given "x", "y", "z".</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "position"); }
	/// <summary>Local scale pushed by "x", "y", "z" and swinging back.</summary>
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
	/// <summary>Local position pushed by "x", "y", "z" and swinging back.</summary>
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }
	/// <summary>Local position shaken by up to "x", "y", "z", less and less.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }

	/// <summary>Ends every tween of the object where it is (punch and shake put the transform back); no oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Stop();
		}
	}

	/// <summary>Ends the object's tweens of a type: "value", "move", "punch", "shake", or with the method ("punchscale").</summary>
	public static void Stop(GameObject target, string type)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (string.Equals(type, tween.type, StringComparison.OrdinalIgnoreCase) || string.Equals(type, tween.type + tween.method, StringComparison.OrdinalIgnoreCase))
			{
				tween.Stop();
			}
		}
	}

	#endregion

	#region setting up

	static void Launch(GameObject target, Hashtable table, string type, string method)
	{
		if (target == null)
		{
			throw new NullReferenceException("iTween: the target GameObject is null");
		}
		var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (table != null)
		{
			foreach (DictionaryEntry e in table)
			{
				if (e.Key is string)
				{
					args[(string)e.Key] = e.Value;
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Configure(args, type, method);
	}

	void Configure(Dictionary<string, object> args, string type, string method)
	{
		this.type = type;
		this.method = method;
		duration = Mathf.Max(0f, Number(args, "time", 1f));
		beginTime = Time.time + Mathf.Max(0f, Number(args, "delay", 0f));
		loop = LoopOf(args);
		onUpdate = Text(args, "onupdate");
		onComplete = Text(args, "oncomplete");
		updateTarget = TargetOf(args, "onupdatetarget");
		completeTarget = TargetOf(args, "oncompletetarget");
		amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
		random = new System.Random(++seed);
		if (type == "value")
		{
			object v;
			from = args.TryGetValue("from", out v) ? v : null;
			to = args.TryGetValue("to", out v) ? v : null;
			if (from == null || to == null)
			{
				Debug.LogError("iTween.ValueTo: needs both \"from\" and \"to\"");
				from = to = from ?? to ?? 0f;
			}
		}
		else if (type == "move")
		{
			object v;
			moveAxes = new[] { args.ContainsKey("x"), args.ContainsKey("y"), args.ContainsKey("z") };
			if (args.TryGetValue("position", out v))
			{
				moveEnd = v is Transform ? ((Transform)v).position : (Vector3)v;
				moveAxes = new[] { true, true, true };
			}
			else
			{
				moveEnd = amount;
			}
		}
		configured = true;
		Hold();
	}

	void OnEnable()
	{
		Hold();
	}

	/// <summary>A tween that ends keeps a coroutine waiting on time until then, which the host counts as waiting.</summary>
	void Hold()
	{
		if (configured && !stopped && loop == Loop.None && isActiveAndEnabled)
		{
			StartCoroutine(HoldUntilEnd());
		}
	}

	IEnumerator HoldUntilEnd()
	{
		while (!stopped)
		{
			yield return new WaitForSeconds(Mathf.Max(beginTime + duration - Time.time, Engine.FrameTime * 0.5f));
		}
	}

	#endregion

	#region running

	void Update()
	{
		if (!configured || stopped || Time.time < beginTime)
		{
			return;
		}
		if (!begun)
		{
			begun = true;
			moveStart = transform.position;
		}
		float elapsed = Time.time - beginTime;
		if (loop == Loop.None)
		{
			if (elapsed >= duration)
			{
				Finish();
			}
			else
			{
				Apply(elapsed / duration);
			}
			return;
		}
		float cycles = elapsed / Mathf.Max(duration, Engine.FrameTime);
		int n = (int)Math.Floor(cycles);
		float t = cycles - n;
		if (loop == Loop.PingPong && n % 2 == 1)
		{
			t = 1f - t;
		}
		Apply(t);
	}

	void Apply(float t)
	{
		switch (type)
		{
			case "value":
				Send(updateTarget, onUpdate, Between(t));
				break;
			case "move":
				transform.position = MovedTo(Vector3.Lerp(moveStart, moveEnd, t));
				break;
			case "punch":
				Offset(amount * (float)((1.0 - t) * Math.Sin(3.0 * Math.PI * t)));
				break;
			case "shake":
				float left = 1f - t;
				Offset(new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z)) * left);
				break;
		}
	}

	/// <summary>The end: the end value or place, then oncomplete, and the component goes.</summary>
	void Finish()
	{
		stopped = true;
		switch (type)
		{
			case "value":
				Send(updateTarget, onUpdate, Between(1f));
				break;
			case "move":
				transform.position = MovedTo(moveEnd);
				break;
			default:
				Offset(Vector3.zero);
				break;
		}
		Send(completeTarget, onComplete, null);
		End();
	}

	void Stop()
	{
		if (stopped)
		{
			return;
		}
		stopped = true;
		if (type == "punch" || type == "shake")
		{
			Offset(Vector3.zero);
		}
		End();
	}

	void End()
	{
		StopAllCoroutines();
		Destroy(this);
	}

	/// <summary>Moves by the change of the offset, so other movement of the object (physics, other tweens) adds up.</summary>
	void Offset(Vector3 offset)
	{
		Vector3 change = offset - applied;
		applied = offset;
		if (method == "scale")
		{
			transform.localScale += change;
		}
		else
		{
			transform.localPosition += change;
		}
	}

	float Jitter(float max)
	{
		return max == 0f ? 0f : (float)(random.NextDouble() * 2.0 - 1.0) * max;
	}

	Vector3 MovedTo(Vector3 p)
	{
		Vector3 now = transform.position;
		return new Vector3(moveAxes[0] ? p.x : now.x, moveAxes[1] ? p.y : now.y, moveAxes[2] ? p.z : now.z);
	}

	/// <summary>The value a fraction of the way, of the type of "from" (whole numbers rounded); "to" itself at the end.</summary>
	object Between(float t)
	{
		if (t >= 1f)
		{
			return to;
		}
		if (from is Vector3 && to is Vector3)
		{
			return Vector3.Lerp((Vector3)from, (Vector3)to, t);
		}
		if (from is Vector2 && to is Vector2)
		{
			return Vector2.Lerp((Vector2)from, (Vector2)to, t);
		}
		if (from is Color && to is Color)
		{
			return Color.Lerp((Color)from, (Color)to, t);
		}
		if (IsNumber(from) && IsNumber(to))
		{
			double a = Convert.ToDouble(from, CultureInfo.InvariantCulture), b = Convert.ToDouble(to, CultureInfo.InvariantCulture);
			double v = a + (b - a) * t;
			return IsWhole(from) ? Convert.ChangeType(Math.Floor(v + 0.5), from.GetType(), CultureInfo.InvariantCulture) : Convert.ChangeType(v, from.GetType(), CultureInfo.InvariantCulture);
		}
		return t < 0.5f ? from : to;
	}

	#endregion

	#region callbacks

	/// <summary>SendMessage to the target, with the value made to fit the receiving method's parameter (int, float, Vector2/3…).</summary>
	static void Send(GameObject target, string message, object value)
	{
		if (string.IsNullOrEmpty(message) || target == null)
		{
			return;
		}
		if (value != null)
		{
			Type parameter = ParameterOf(target, message);
			if (parameter != null)
			{
				object fitted;
				if (!Fit(value, parameter, out fitted))
				{
					Debug.LogError("iTween: " + message + " takes " + parameter.Name + ", not " + value.GetType().Name);
					return;
				}
				value = fitted;
			}
		}
		target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The parameter type of the first receiver of the message that takes one (found as SendMessage finds methods).</summary>
	static Type ParameterOf(GameObject target, string message)
	{
		foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo found = null;
			for (Type t = m.GetType(); t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == message && mi.GetParameters().Length <= 1)
					{
						found = mi;
						if (mi.GetParameters().Length == 0)
						{
							break;
						}
					}
				}
			}
			if (found != null && found.GetParameters().Length == 1)
			{
				return found.GetParameters()[0].ParameterType;
			}
		}
		return null;
	}

	static bool Fit(object value, Type type, out object fitted)
	{
		fitted = value;
		if (type.IsInstanceOfType(value))
		{
			return true;
		}
		if (value is Vector3 && type == typeof(Vector2))
		{
			fitted = (Vector2)(Vector3)value;
			return true;
		}
		if (value is Vector2 && type == typeof(Vector3))
		{
			fitted = (Vector3)(Vector2)value;
			return true;
		}
		if (IsNumber(value) && IsNumberType(type))
		{
			double v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			fitted = Convert.ChangeType(IsWholeType(type) ? Math.Floor(v + 0.5) : v, type, CultureInfo.InvariantCulture);
			return true;
		}
		return false;
	}

	#endregion

	#region reading the arguments

	static bool IsNumber(object v) { return v != null && IsNumberType(v.GetType()); }
	static bool IsWhole(object v) { return v != null && IsWholeType(v.GetType()); }
	static bool IsNumberType(Type t) { return IsWholeType(t) || t == typeof(float) || t == typeof(double) || t == typeof(decimal); }
	static bool IsWholeType(Type t)
	{
		return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) || t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte);
	}

	static float Number(Dictionary<string, object> args, string key, float fallback)
	{
		object v;
		if (!args.TryGetValue(key, out v) || v == null)
		{
			return fallback;
		}
		try
		{
			return Convert.ToSingle(v, CultureInfo.InvariantCulture);
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException)
		{
			Debug.LogError("iTween: \"" + key + "\" is not a number: " + v);
			return fallback;
		}
	}

	static string Text(Dictionary<string, object> args, string key)
	{
		object v;
		return args.TryGetValue(key, out v) && v != null ? v.ToString() : null;
	}

	GameObject TargetOf(Dictionary<string, object> args, string key)
	{
		object v;
		if (!args.TryGetValue(key, out v) || v == null)
		{
			return gameObject;
		}
		if (v is Component)
		{
			return ((Component)v).gameObject;
		}
		return v as GameObject ?? gameObject;
	}

	static Loop LoopOf(Dictionary<string, object> args)
	{
		string v = Text(args, "looptype");
		if (string.Equals(v, "loop", StringComparison.OrdinalIgnoreCase))
		{
			return Loop.Loop;
		}
		if (string.Equals(v, "pingpong", StringComparison.OrdinalIgnoreCase))
		{
			return Loop.PingPong;
		}
		return Loop.None;
	}

	#endregion
}
