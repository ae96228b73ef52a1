/*
 * Reports play-area edges from three marker transforms' world positions, read fresh on each
 * access.
 */
using UnityEngine;

public class Boundary : MonoBehaviour 
{
    [SerializeField] Transform left, right, top;

    public float boundaryLeft { get { return left.position.x; } }
    public float boundaryRight { get { return right.position.x; } }
    public float boundaryTop { get { return top.position.y; } }
}
