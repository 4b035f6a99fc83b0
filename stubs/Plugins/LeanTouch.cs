// Stand-in for Lean Touch (the touch input plug-in): the static finger events that the scripts hook into,
// and a LeanFinger with what they read. No touch screen here: the host raises taps, presses and swipes
// at a screen position through LeanTouch.SimulateTap / SimulateSwipe.
using System;
using UnityEngine;

namespace Lean
{
	public static class LeanTouch
	{
		/// <summary>A finger touched the screen.</summary>
		public static event Action<LeanFinger> OnFingerDown;
		/// <summary>A finger touched the screen and left it again without moving far.</summary>
		public static event Action<LeanFinger> OnFingerTap;
		/// <summary>A finger moved quickly across the screen and left it.</summary>
		public static event Action<LeanFinger> OnFingerSwipe;

		/// <summary>A tap at the position: OnFingerDown, then OnFingerTap, with the same finger.</summary>
		public static LeanFinger SimulateTap(Vector2 position, bool overGui = false)
		{
			var finger = new LeanFinger(position, position, overGui);
			Raise(OnFingerDown, finger);
			Raise(OnFingerTap, finger);
			return finger;
		}

		/// <summary>How far (pixels) a finger must move for a swipe.</summary>
		public const float SwipeThreshold = 50f;

		/// <summary>A swipe from one position to another: OnFingerDown at the start, then OnFingerSwipe at the end,
		/// if the finger moved at least SwipeThreshold.</summary>
		public static LeanFinger SimulateSwipe(Vector2 from, Vector2 to, bool overGui = false)
		{
			var finger = new LeanFinger(from, from, overGui);
			Raise(OnFingerDown, finger);
			finger.ScreenPosition = to;
			if (Vector2.Distance(from, to) >= SwipeThreshold)
			{
				Raise(OnFingerSwipe, finger);
			}
			return finger;
		}

		/// <summary>Each handler on its own, so one that throws (reported as Unity logs it) does not keep the others from the finger.</summary>
		static void Raise(Action<LeanFinger> handlers, LeanFinger finger)
		{
			if (handlers == null)
			{
				return;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try
				{
					((Action<LeanFinger>)d)(finger);
				}
				catch (Exception e)
				{
					Engine.Report(e);
				}
			}
		}
	}

	public class LeanFinger
	{
		internal LeanFinger(Vector2 start, Vector2 current, bool overGui)
		{
			StartScreenPosition = start;
			ScreenPosition = current;
			IsOverGui = overGui;
		}

		/// <summary>Did the finger start over a UI element? The host says so when it raises the finger.</summary>
		public bool IsOverGui { get; private set; }
		/// <summary>Where the finger touched the screen first, in pixels.</summary>
		public Vector2 StartScreenPosition { get; private set; }
		/// <summary>Where the finger is now (where a swipe ended), in pixels.</summary>
		public Vector2 ScreenPosition { get; internal set; }

		/// <summary>The world point under the finger at the distance from the main camera; zero without a camera.</summary>
		public Vector3 GetWorldPosition(float distance)
		{
			Camera camera = Camera.main;
			if (camera == null)
			{
				Debug.LogWarning("LeanFinger.GetWorldPosition: no main camera");
				return Vector3.zero;
			}
			return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
		}
	}
}
