/*
 * Looks up the behaviour, swipe id and graphic for a bubble type id.
 */
using UnityEngine;

public interface IBehaviourDictionary
{
    BaseBehaviour GetBehaviour(int typeId);
    int GetSwipeId(int typeId);
    BubbleGraphic GetGraphic(int id);
    bool IsBaseBehaviour(int typeId);
}
