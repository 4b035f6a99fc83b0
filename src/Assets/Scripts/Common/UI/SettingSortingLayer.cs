/*
 * Works like the particle version, but only for Renderer components on this game object, with no
 * children searched and Default as the starting layer. Awake and OnValidate push the serialized
 * values through the property setters.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SettingSortingLayer : MonoBehaviour {

	[SerializeField]
	[SettingSortingLayer]
	private string layerName = "Default";

	[SerializeField]
	private int orderInLayer;

	private Renderer _renderer;

	void Awake()
	{
		this.LayerName = layerName;
		this.OrderInLayer = orderInLayer;
	}

	void OnValidate()
	{
		this.LayerName = layerName;
		this.OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		get
		{
			return layerName;
		}
		set
		{
			layerName = value;
			foreach(var renderer in this.GetComponents<Renderer>())
			{
				renderer.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer
	{
		get
		{
			return orderInLayer;
		}
		set
		{
			orderInLayer = value;
			foreach(var renderer in this.GetComponents<Renderer>())
			{
				renderer.sortingOrder = orderInLayer;
			}
		}
	}
}
