/*
 * Moves a fired bubble each frame along a fixed velocity and mirrors it off the side walls. It
 * tests for nearby grid bubbles through the grid's caster and checks the top boundary. When the
 * shot makes contact, it settles the bubble into a free grid slot and then explodes, sweeps or
 * clears according to the bubble behaviours involved. Near misses push bubbles aside instead.
 * Shoot must be called to enable it; Awake starts it disabled and hidden. Settling deactivates the
 * container again until the next Shoot.
 */
using UnityEngine;
using static Utils;
public class ShootContainer : MonoBehaviour
{  
    private Transform bubble;
    private Vector3 dir;
    [SerializeField]
    private string leftBorderTag;
    [SerializeField]
    private string rightBorderTag;
    [SerializeField]
    private string topTag;
    [SerializeField]
    private string bubbleTag;
    [SerializeField]
    private LayerMask bubbleLayer;
    [SerializeField]
    private LayerMask topLayer;

    private GameObject targetObj;
    public float castRadius;
    private float absXVel;
    /// <summary>
    /// Centre-to-centre distance below which a hit found during a wall bounce counts as contact.
    /// </summary>
    private float magicNumber = 1.15f;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        enabled = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shoot the specified object in the specified direction.
    /// </summary>
    public void Shoot(GameObject obj, Vector3 direction, float speed)
    {
        gameObject.SetActive(true);
        targetObj = obj;
        bubble = obj.transform;
        enabled = true;
        // For example, direction (3,4) at speed 10 gives a velocity of (6,8) and an absXVel of 6.
        this.dir = direction.normalized * speed;
        // The absolute x speed is kept so bounces can set the sign explicitly instead of negating,
        // which could flip the wrong way twice.
        absXVel = this.dir.x > 0 ? this.dir.x : -this.dir.x;
    }

    private void Update()
    {
        // Settling clears targetObj in some branches, and this early return stops further
        // movement.
        if (targetObj == null)
            return;

        BubbleGridMatrix matrix = GameSystem.Gameplay.GridManager.matrix;

        Vector3 newPosition = bubble.position + dir * Time.deltaTime;
        Vector3 oldPosition = Vector3.zero;

        //check whether the bubble will collide with the left right wall
        Boundary wallBoundary = GameSystem.Gameplay.GridManager.WallBoundary;
        float leftX = newPosition.x - matrix.BubbleRadius;
        float rightX = newPosition.x + matrix.BubbleRadius;

        if (leftX < wallBoundary.boundaryLeft)
        {
            // Mirrors the overshoot back inside the wall. For example, with the wall at -3 and
            // radius 0.5, an x of -2.7 gives a left edge of -3.2, and the 0.2 overshoot moves x to
            // -2.3.
            newPosition.x += 2 * (wallBoundary.boundaryLeft - leftX);
            // This is one step behind the current position, computed with the velocity before it
            // is turned. The bounce check uses it to choose a grid slot.
            oldPosition = bubble.position - dir * Time.deltaTime;
            dir.x = absXVel;

            // A false result means the bubble was settled or swept during the bounce, so no
            // further movement happens this frame.
            if (!CheckCollisionWhileBouncing(newPosition, oldPosition))
            {
                return;
            }
        }
        else if (rightX > wallBoundary.boundaryRight)
        {
            newPosition.x += 2 * (wallBoundary.boundaryRight - rightX);
            oldPosition = bubble.position - dir * Time.deltaTime;
            dir.x = -absXVel;

            if (!CheckCollisionWhileBouncing(newPosition, oldPosition))
            {
                return;
            }
        }

        //check whether we collide a ball
        if (CheckCollisionWhileMoving(newPosition) && CheckCollisionWithTop(newPosition))
        { 
            bubble.position = newPosition;
        }
    }

    /// <summary>
    /// Returns true when the bubble may keep moving and false when it has been settled into the
    /// grid or swept this frame.
    /// </summary>
    private bool CheckCollisionWhileMoving(Vector3 newPosition)
    {
        //cast for possible hit objs not in grid
        QuickPhysCaster[] castedObjs = GameSystem.Gameplay.GridManager.caster.OverlapCircleOptimized(newPosition, 1);

        //check the number of actual hits
        int hitCount = 0;
        for (int i = 0; i < castedObjs.Length; i++)
        {
            if (castedObjs[i].isValid)
            {
                hitCount++;
            }
        }

        //if zero bubble are hit, just return
        if (hitCount <= 0)
            return true;

        BubbleGridManager manager = GameSystem.Gameplay.GridManager;
        BubbleGridMatrix matrix = manager.matrix;

        int pushIndex = 0;
        Bubble push = null;
        bool collide = false;
        // With two or more hits, the one with the smallest distance ratio is chosen and contact is
        // assumed without a threshold test.
        if (hitCount >= 2)
        {
            float nearestRatio = float.PositiveInfinity;
            for (int i = 0; i < castedObjs.Length; i++)
            {
                if (castedObjs[i].isValid)
                {
                    if (castedObjs[i].distRatio < nearestRatio)
                    {
                        nearestRatio = castedObjs[i].distRatio;
                        pushIndex = castedObjs[i].id;
                    }
                }
            }

            collide = true;
            push = matrix.GetBubbleAt(pushIndex);
        }
        else
        {
            //collide with a bubble, get the first one
            float returnedDist = 0;

            // With a single valid hit, the loop ends on that hit. Contact then requires its ratio
            // to be below GAME_CHECK_INTERSECTION; otherwise the code falls through to the push at
            // the end.
            for (int i = 0; i < castedObjs.Length; i++)
            {
                if (castedObjs[i].isValid)
                {
                    pushIndex = castedObjs[i].id;
                    returnedDist = castedObjs[i].distRatio;
                }
            }
            push = matrix.GetBubbleAt(pushIndex);
            collide = returnedDist < Constant.GAME_CHECK_INTERSECTION;
        }

        if (collide)
        {
            // A target that can be swiped by collision is removed and swept, and the shot keeps
            // flying.
            if (push.behaviour.CanBeSwipeByCollide())
            {
                manager.RemoveAndSweep(push);
                return true;
            }
            manager = GameSystem.Gameplay.GridManager;

            Bubble myBubble = targetObj.GetComponent<Bubble>();
            int otherGrid;
            // Finds the centre the shot would have when touching the target along its velocity,
            // then takes the nearest free grid slot to that point.
            Vector3 collisionPosition = Utils.Math.GetCentroidPointWhenCircleCollideWithOther(myBubble.transform.position, manager.matrix.BubbleRadius, dir, manager.matrix.GetBubblePosition(push), manager.matrix.BubbleRadius);
            Vector3 newPos = manager.GetNearestAvaiablePosition(collisionPosition, out otherGrid);

            gameObject.SetActive(false);
            enabled = false;
            // Explosion checks come before the sweep and behaviour checks, so an explosive target
            // or shot always explodes. The shot occupies its slot and pushes its neighbours before
            // the explosion runs.
            if (push.behaviour.CanInvokeExplosion())
            {
                manager.Occupy(myBubble, otherGrid);
                PushAllAround(myBubble);
                manager.Explosion(push);
            }
            else if (myBubble.behaviour.CanInvokeExplosion())
            {
                manager.Occupy(myBubble, otherGrid);
                PushAllAround(myBubble);
                manager.Explosion(otherGrid);
            }
            else
            {
                // Here the shot is swept rather than placed, and the grid positions are refreshed
                // straight away.
                if (push.behaviour.CanSwipeTargetByCollide())
                {
                    myBubble.Sweep();
                    manager.UpdatePosition();//Update immediately
                    return false;
                }
                else
                {
                    if (push.behaviour.CanChangeTargetBehaviourWhenCollide())
                    {
                        manager.Occupy(myBubble, otherGrid);
                        PushAllAround(myBubble);
                        push.behaviour.ChangeTargetBehaviourWhenCollide(push, myBubble);
                        manager.UpdatePosition();
                    }
                    else if (push.behaviour.CanChangeGridWhenCollide())//bubble that doesnt matter whether it not be able to travel
                    {
                        manager.Occupy(myBubble, otherGrid);
                        PushAllAround(myBubble);
                        push.behaviour.ChangeGridWhenCollide(push, myBubble, manager);
                    }
                    else
                    {
                        manager.Occupy(myBubble, otherGrid);
                        PushAllAround(myBubble);
                        // The default case places the bubble and clears grid matches starting from
                        // it. Clearing targetObj makes Update return early until the next Shoot.
                        manager.ClearGridFrom(myBubble);
                        targetObj = null;
                    }
                }
            }
            return false;
        }

        // A near miss with a single bubble nudges it away along the line from the shot's next
        // position and lets the shot continue.
        Vector3 pushDir = push.transform.position - newPosition;
        push.Push(pushDir);//push it
        return true;
    }
    /// <summary>
    /// Returns false once the bubble's top edge passes the top wall. Before returning, the bubble
    /// is snapped to the nearest free slot from its current position, its neighbours are pushed,
    /// and the grid explodes at that slot or clears from it.
    /// </summary>
    private bool CheckCollisionWithTop(Vector3 newPosition)
    {
        BubbleGridManager manager = GameSystem.Gameplay.GridManager;
        Boundary wallBoundary = manager.WallBoundary;
        float topY = newPosition.y + manager.matrix.BubbleRadius;
        Bubble bub = targetObj.GetComponent<Bubble>();
        if (topY > wallBoundary.boundaryTop)
        {
            Vector3 inPos;
            int gIndex;
            inPos = manager.GetNearestAvaiablePosition(bub.transform.position, out gIndex);
            manager.Occupy(bub, gIndex);
            bubble.transform.position = inPos;
            gameObject.SetActive(false);
            enabled = false;

            PushAllAround(bub);//first push all around
            if (bub.behaviour.CanInvokeExplosion())
            {
                manager.Explosion(gIndex);
            }
            else
            {
                manager.ClearGridFrom(bub);
            }

            return false;
        }
        else
        {
            return true;
        }

    }
    /// <summary>
    /// Checks the collision while bouncing.
    /// </summary>
    /// <returns><c>true</c>, if collision while bouncing was checked, <c>false</c> otherwise.</returns>
    /// <param name="castPosition">Cast position.</param>
    /// <param name="oldPosition">Old position.</param>
    private bool CheckCollisionWhileBouncing(Vector2 castPosition, Vector2 oldPosition)
    {
        //cast for possible hit objs not in grid
        QuickPhysCaster[] castedObjs = GameSystem.Gameplay.GridManager.caster.OverlapCircle(castPosition, 1);
        //check the number of actual hits
        int hitCount = 0;
        for (int i = 0; i < castedObjs.Length; i++)
        {
            if (castedObjs[i].isValid)
                hitCount += 1;
        }

        //if zero bubble are hit, just return
        if (hitCount > 0)
        {
            Vector2 pushDir;
            BubbleGridManager manager = GameSystem.Gameplay.GridManager;
            BubbleGridMatrix matrix = GameSystem.Gameplay.GridManager.matrix;
            BubbleGridMover mover = GameSystem.Gameplay.GridManager.mover;
            BubbleGridExecutor executor = GameSystem.Gameplay.GridManager.executor;
            Vector3 originPos;
            // Hits are handled in array order, and the first one within magicNumber ends the
            // method. Farther hits before it are only pushed.
            for (int i = 0; i < castedObjs.Length; i++)
            {
                if (castedObjs[i].isValid)
                {
                    Bubble myBubble = targetObj.GetComponent<Bubble>();
                    Bubble push = matrix.GetBubbleAt(castedObjs[i].id);
                    float distance = Vector3.Distance(castPosition, push.transform.position);

                    if (distance < magicNumber)
                    {//game over
                        if (push.behaviour.CanBeSwipeByCollide())
                        {
                            // This branch calls the matrix's RemoveAndSweep rather than the grid
                            // manager's. It returns true so the shot keeps moving.
                            matrix.RemoveAndSweep(push);
                            return true;
                        }

                        if (push.behaviour.CanSwipeTargetByCollide())
                        {
                            myBubble.Sweep();
                            gameObject.SetActive(false);
                            enabled = false;
                            manager.UpdatePosition();//Update immediately
                            return false;
                        }

                        // There is no else here, so after changing the shot's behaviour the bubble
                        // is still placed. The explosion and grid checks below then run on it.
                        if (push.behaviour.CanChangeTargetBehaviourWhenCollide())
                        {
                            push.behaviour.ChangeTargetBehaviourWhenCollide(push, myBubble);
                        }
                        int grid;
                        // The slot is chosen from the position one step behind, the point before
                        // the wall mirror, and not from the contact point.
                        originPos = matrix.GetNearestAvaiablePosition(oldPosition, out grid);
                        matrix.Occupy(myBubble, grid);
                        gameObject.SetActive(false);
                        enabled = false;
                        PushAllAround(myBubble);

                        // Explosions go through the grid's executor. The explosive target is
                        // checked first, then the shot, whose explosion is centred on its new
                        // slot.
                        if (push.behaviour.CanInvokeExplosion())
                        {
                            executor.Explosion(push);
                        }
                        else if (myBubble.behaviour.CanInvokeExplosion())
                        {
                            executor.Explosion(grid);
                        }
                        else
                        {
                            if (push.behaviour.CanChangeGridWhenCollide())//bubble that doesnt matter whether it not be able to travel
                            {
                                push.behaviour.ChangeGridWhenCollide(push, myBubble, manager);
                            }
                            else
                            {
                                manager.ClearGridFrom(myBubble);

                            }
                        }
                        return false;
                    }
                    else
                    {
                        pushDir = push.transform.position - bubble.position;

                        push.Push(pushDir);//push it
                    }
                }
            }
        }
        // True means no contact occurred, although bubbles may have been pushed aside; Update then
        // runs its normal movement checks.
        return true;
    }

    /// <summary>
    /// Pushes each valid bubble around b directly away from b's centre.
    /// </summary>
    void PushAllAround(Bubble b)
    {
        BubbleGridManager manager = GameSystem.Gameplay.GridManager;
        GridCastResult[] allAround = manager.GetAllValidBubblesAround(b);

        for (int i = 0; i < allAround.Length; i++)
        {
            if (allAround[i].isValid)
            {
                Bubble bubbleAround = manager.matrix.GetBubbleAt(allAround[i].index);
                Vector2 pushDir = bubbleAround.transform.position - b.transform.position;
                bubbleAround.Push(pushDir);
            }
        }
    }
}
