/*
 * Behaviour for the foam id (17). Its only active capability is changing itself when an explosion
 * mark carries a behaviour id. It adopts that id only if the id maps to the color behaviour.
 */
using UnityEngine;

public class FoamBubbleBehaviour : BaseBehaviour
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
        return true;
    }

    public void ChangeSelfBehaviourWhenExplosionMark(Bubble self, int targetBehaviourId) 
    {
        // Returns early when the bubble already has the offered id, so no redundant
        // ChangeBehaviour call is made.
        if (self.behaviourId == targetBehaviourId)
            return;

        // Looks the id up in the global dictionary. Because GetBehaviour falls back to the color
        // behaviour for unknown ids, ids outside the table such as 0 or 99 also pass the check
        // below.
        BaseBehaviour bhv = GameSystem.Gameplay.BehaviourDictionary.GetBehaviour(targetBehaviourId);
        // Ducks (7–12) map to their own behaviour and are rejected. Colors 1–6 and 25–30 are
        // accepted, so an offered 3 turns this bubble into 3.
        if (bhv as ColorBubbleBehaviour != null) 
        {
            self.ChangeBehaviour(targetBehaviourId);
        }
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
