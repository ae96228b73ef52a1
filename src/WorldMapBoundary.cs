/*
 * Holds vertical limits for the map. ClampCameraPosition keeps the camera's visible half-height
 * inside them, e.g. minY 0, maxY 20 and orthoSize 5 clamp y to between 5 and 15.
 */
using UnityEngine;

public class WorldMapBoundary
{
    float minY;
    float maxY;

    public WorldMapBoundary()
    {

    }

    public void Set(float min, float max)
    {
        minY = min;
        maxY = max;
    }

    public float Clamp(float value)
    {
        return Mathf.Clamp(value, minY, maxY);
    }

    public Vector3 ClampCameraPosition(Vector3 position, float orthoSize)
    {
        return new Vector3(position.x, Mathf.Clamp(position.y, minY + orthoSize, maxY - orthoSize), position.z);
    }
}
