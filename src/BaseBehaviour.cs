/*
 * Declares the queries and hooks a bubble type implements: flags about swiping, explosions,
 * floating and clearing, and four change methods, each placed right after a CanChange flag of the
 * same name.
 */
using UnityEngine;

/// <summary>
/// What a bubble type does; BehaviourDictionary shares one instance per type.
/// </summary>
public interface BaseBehaviour
{
    bool CanBeSwipeByCollide();
    bool CanSwipeTargetByCollide();
    bool CanInvokeExplosion();
    bool CanHelpOtherFloat();
    bool CanBeMarkAsClearableByManager();
    bool IsSpecial();
    bool CanChangeSelfBehaviourWhenCollide();
    void ChangeSelfBehaviourWhenCollide(Bubble self, Bubble target);
    bool CanChangeSelfBehaviourWhenExplosionMark();
    /// <summary>
    /// Unlike the other change methods, this one takes a behaviour id instead of a target bubble.
    /// </summary>
    void ChangeSelfBehaviourWhenExplosionMark(Bubble self, int targetBehaviourId);
    bool CanChangeTargetBehaviourWhenCollide();
    void ChangeTargetBehaviourWhenCollide(Bubble self, Bubble target);
    bool CanChangeGridWhenCollide();
    void ChangeGridWhenCollide(Bubble self, Bubble target, BubbleGridManager grid);
}
