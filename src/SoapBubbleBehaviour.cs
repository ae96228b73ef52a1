/*
 * Behaviour for the soap id (16). Its grid hook turns the collided target and its valid
 * non-special neighbours into foam, then asks the grid to update positions.
 */
using UnityEngine;

public class SoapBubbleBehaviour : BaseBehaviour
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
        return true;
    }

    public void ChangeGridWhenCollide(Bubble self, Bubble target, BubbleGridManager grid) 
    {
        // Gets the neighbours from the grid around the target, not around the soap bubble.
        GridCastResult[] aroundResult = grid.GetAllValidBubblesAround(target);
        for (int i = 0; i < aroundResult.Length; i++) {
            // Entries flagged invalid carry no usable index and are skipped.
            if (!aroundResult[i].isValid)
                continue;

            Bubble bubble = grid.GetBubbleAt(aroundResult[i].index);
            // Neighbours whose behaviour is special keep their kind. The duck behaviour is the
            // only one shown that answers true here.
            if (!bubble.behaviour.IsSpecial()) 
            {
                bubble.ChangeBehaviour(BehaviourDictionary.TYPE_FOAM);
            }
        }
        // The target is converted after its neighbours and without the special check, so a duck
        // that is hit directly still becomes foam.
        target.ChangeBehaviour(BehaviourDictionary.TYPE_FOAM);
        // Called once after all conversions rather than per bubble.
        grid.UpdatePosition();
    }
}
