/*
 * Pushes the serialized sorting layer name and order onto each ParticleSystemRenderer that
 * GetComponentsInChildren finds, on this object and its active children. Awake applies them, in
 * the editor as well, and OnValidate reapplies them after inspector edits. Each setter stores the
 * value first.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class SettingParticleSortingLayer : MonoBehaviour {

	[SerializeField]
	[SettingSortingLayer]
	private string layerName = "Particle";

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
			foreach(var renderer in this.GetComponentsInChildren<ParticleSystemRenderer>())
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
			foreach(var renderer in this.GetComponentsInChildren<ParticleSystemRenderer>())
			{
				renderer.sortingOrder = orderInLayer;
			}
		}
	}
}
