/*
 * Behaviour for the cobweb id (24). CanHelpOtherFloat is its only true answer; every other query
 * returns false and all four Change hooks are empty.
 */
using UnityEngine;

public class CobwebBubbleBehaviour : BaseBehaviour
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
        // This is the only behaviour shown that answers true here. Changing it alters the one
        // trait that distinguishes cobweb bubbles.
        return true;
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
        return false;
    }

    public void ChangeGridWhenCollide(Bubble self, Bubble target, BubbleGridManager grid) 
    {

    }
}
