/*
 * Shared behaviour for the color ids 1–6 and ids 25–30. BehaviourDictionary.GetBehaviour also
 * falls back to it for unknown ids. Only CanBeMarkAsClearableByManager returns true, and all hooks
 * are empty. The foam and rainbow behaviours test for this exact class with an as-cast.
 */
using UnityEngine;

public class ColorBubbleBehaviour : BaseBehaviour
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
        // The duck behaviour gives the same answer. Every other behaviour shown answers false.
        return true;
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
