using UnityEngine;

/// <summary>
/// One recorded pose of a rewinding object.
/// </summary>
public class PointInTime
{
    public Vector3 position;
    public Quaternion rotation;

    public PointInTime(Vector3 _position, Quaternion _rotation)
    {
        position = _position;
        rotation = _rotation;
    }
}
