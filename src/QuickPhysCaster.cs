/*
 * Holds one overlap hit: a grid slot id, the distance as a fraction of the physics size, and a
 * position. An id of -1 marks an empty slot.
 */
using UnityEngine;

public struct QuickPhysCaster
{
    
    public int id;
    public float distRatio;
    public Vector3 otherPosition;

    public QuickPhysCaster(int id, float distRatio, Vector3 otherPosition) {
        this.id = id;
        this.distRatio = distRatio;
        this.otherPosition = otherPosition;
    }

    public bool isValid {
        get {
            return (this.id != -1);
        }
    }

    public void EmptyResult() {
        this.id = -1;
        this.distRatio = 0f;
    }
}
