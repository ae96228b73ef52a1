/*
 * Shared behaviour for ids 20 and 21. On collision it can replace its own behaviour with the
 * target's id, but only when the target uses the color behaviour. All other hooks are empty.
 */
using UnityEngine;

public class RainbowBubbleBehaviour : BaseBehaviour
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
        return true;
    }

    public void ChangeSelfBehaviourWhenCollide(Bubble self, Bubble target) 
    {
        // Compares behaviour objects, not ids. A rainbow hitting the other rainbow id returns
        // here, since both ids share one instance.
        if (self.behaviour == target.behaviour)
            return;

        // Ducks have their own behaviour and are ignored. Hitting a green (2) bubble makes this
        // bubble 2, and hitting id 26 makes it 26, since both use the color behaviour.
        if (target.behaviour as ColorBubbleBehaviour != null) 
        {
            self.ChangeBehaviour(target.behaviourId);
        }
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
