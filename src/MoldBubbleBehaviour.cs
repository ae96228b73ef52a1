/*
 * Behaviour for the mold id (19). Its only active capability copies this bubble's own behaviour id
 * onto a collided target. All other queries return false and the other hooks are empty.
 */
using UnityEngine;

public class MoldBubbleBehaviour : BaseBehaviour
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
        // This is the only true answer in the class, and it gates the one non-empty hook below.
        return true;
    }

    public void ChangeTargetBehaviourWhenCollide(Bubble self, Bubble target) 
    {
        // There is no check on the target's kind: a duck, another special bubble, or one already
        // holding this id is changed the same way.
        target.ChangeBehaviour(self.behaviourId);
    }

    public bool CanChangeGridWhenCollide() 
    {
        return false;
    }

    public void ChangeGridWhenCollide(Bubble self, Bubble target, BubbleGridManager grid) 
    {

    }
}
