// Stand-in for Unity's EventSystem: pointer data and a raycast over the UI's rectangles.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

		/// <summary>The UI graphics that take raycasts and whose rectangle holds the position, front first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			// Unity clears the list first and sorts hits by raycaster depth and order; this stub
			// appends, treating later graphics from FindObjectsOfType as frontmost.
			var all = FindObjectsOfType<UI.Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				UI.Graphic g = all[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
				Vector3 local = g.transform.InverseTransformPoint(eventData.position);
				if (g.rectTransform.rect.Contains(local)) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
			}
		}
	}
}
