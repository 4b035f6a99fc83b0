using UnityEngine;

/// <summary>
/// Line script.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LineScript : MonoBehaviour {
    private LineRenderer m_LineRenderer;

    private LineRenderer _LineRenderer
    {
        get { 
            // Cached on first use, so callers need no setup order; RequireComponent ensures
            // GetComponent finds one.
            if (m_LineRenderer == null) {
                m_LineRenderer = GetComponent<LineRenderer>();
            }
            return m_LineRenderer;
        }
    }

    /// <summary>
    /// Sets the line.
    /// </summary>
    /// <param name="pos1">Position1.</param>
    /// <param name="pos2">Position2.</param>
    public void SetLine(Vector3 pos1, Vector3 pos2, string layerName)
    {
        // Exactly two vertices make one straight segment from pos1 to pos2, replacing any earlier
        // points.
        _LineRenderer.SetVertexCount(2);
        _LineRenderer.SetPosition(0, pos1);
        _LineRenderer.SetPosition(1, pos2);
        _LineRenderer.sortingLayerName = layerName;
    }

    /// <summary>
    /// Sets the name of the layer.
    /// </summary>
    /// <param name="layerName">Layer name.</param>
    public void SetLayerName(string layerName)
    {
        _LineRenderer.sortingLayerName = layerName;
    }
}
