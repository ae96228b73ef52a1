/*
 * Behaviour for the bolt id (23). It declines every capability except CanChangeGridWhenCollide,
 * and on that hook hands the work to the grid manager's Effect_Bolt with the bolt bubble itself.
 * The other three hooks are empty.
 */
using UnityEngine;

public class BoltBubbleBehaviour : BaseBehaviour
{
    public bool CanBeSwipeByCollide()
    {
        return false;
    }

    public bool CanSwipeTargetByCollide()
    {
        return false;
    }

    public bool CanInvokeExplosion()
    {
        return false;
    }

    public bool CanHelpOtherFloat()
    {
        return false;
    }

    public bool CanBeMarkAsClearableByManager()
    {
        return false;
    }

    public bool IsSpecial()
    {
        return false;
    }

    public bool CanChangeSelfBehaviourWhenCollide() 
    {
        return false;
    }

    public void ChangeSelfBehaviourWhenCollide(Bubble self, Bubble target) 
    {

    }

    public bool CanChangeSelfBehaviourWhenExplosionMark() 
    {
        return false;
    }

    public void ChangeSelfBehaviourWhenExplosionMark(Bubble self, int targetBehaviourId) 
    {

    }

    public bool CanChangeTargetBehaviourWhenCollide() 
    {
        return false;
    }

    public void ChangeTargetBehaviourWhenCollide(Bubble self, Bubble target) 
    {

    }

    public bool CanChangeGridWhenCollide() 
    {
        // This is the only true answer in the class, and it pairs with the one non-empty hook
        // below.
        return true;
    }

    public void ChangeGridWhenCollide(Bubble self, Bubble target, BubbleGridManager grid) 
    {
        // Passes only self. The collided target is not used here, so whatever Effect_Bolt does is
        // driven by the bolt bubble alone.
        grid.Effect_Bolt(self);
    }
}
