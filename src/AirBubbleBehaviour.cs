/*
 * Behaviour for the air id (13 in BehaviourDictionary). It answers true only to
 * CanBeSwipeByCollide, returns false to the other nine queries, and its four Change hooks have
 * empty bodies. It mirrors the vent behaviour, which can sweep a target by collision but cannot be
 * swept.
 */
using UnityEngine;

public class AirBubbleBehaviour : BaseBehaviour
{
    /// <summary>
    /// This is the sole true answer in the class, so it alone sets air bubbles apart from the
    /// sponge behaviour, whose answers are otherwise identical.
    /// </summary>
    public bool CanBeSwipeByCollide()
    {
        return true;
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

    /// <summary>
    /// This hook is empty, like the other three, so calling it on an air bubble has no effect
    /// whatever the arguments.
    /// </summary>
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
