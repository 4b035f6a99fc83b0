/*
 * Extension methods that set one component of a Transform's local or world position, or its whole
 * local scale, in a single call.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalScale(this Transform transform, float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        // Vector3 is a struct, so the position is copied, changed and assigned back; assigning to
        // localPosition.y directly would not compile.
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
    }
}
