/*
 * Behaviour for the sponge id (14). All ten boolean queries return false and all four Change hooks
 * are empty, so nothing in this class marks sponge bubbles for any of the capabilities the queries
 * name.
 */
using UnityEngine;

public class SpongeBubbleBehaviour : BaseBehaviour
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

    /// <summary>
    /// This hook is empty, like the other three. The behaviour is defined entirely by its false
    /// answers.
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
