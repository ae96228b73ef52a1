/*
 * Draws a beam from the effect's position to a target point. The root is rotated to face the
 * target and moved along the line while the sprite stretches over 90% of effectTime. After the
 * remaining 10%, the target bubble is swept and the object hidden.
 */
using System.Collections;
using UnityEngine;

public class MagicVisualEffect : VisualEffect 
{
    [SerializeField] private Transform root;
    [SerializeField] private Transform sprite;
    
    public override void Init() 
    {
        base.Init();
    }

    public void SetTarget(Bubble targetBubble, Vector3 targetPosition, float effectTime) 
    {
        gameObject.SetActive(true);

        StartCoroutine(SpawnToTarget(targetBubble, targetPosition, effectTime));
    }

    private IEnumerator SpawnToTarget(Bubble targetBubble, Vector3 targetPosition, float effectTime)
    {
        Vector3 fromPosition = tf.position;
        Vector3 toPosition = targetPosition;
        Vector3 direction = toPosition - fromPosition;
        // Atan2 gives the angle from +x, and subtracting 90 degrees turns the root's local +y
        // toward the target. For example, a target straight above gives 90 - 90 = 0.
        float alpha = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
        root.localPosition = Vector3.zero;
        root.localRotation = Quaternion.Euler(0, 0, alpha);

        float moveTime = effectTime * 0.9f;
        float time = 0;
        // This is the normalized progress rate. With effectTime 0.5, moveTime is 0.45 and time
        // rises about 2.22 per second.
        float timePerSec = 1f / moveTime;

        // Sprite y starts at 0 and grows by distance / moveTime per second for moveTime seconds,
        // ending near the from-to distance.
        Vector3 spriteScale = new Vector3(1, 0, 0);
        sprite.localScale = spriteScale;
        float spriteMaxLength = Vector3.Distance(fromPosition, toPosition);
        float spriteLengthIncreasePerSec = 1f / moveTime * spriteMaxLength;

        while (time < 1)
        {
            time += timePerSec * Time.deltaTime;
            // Time can overshoot 1 on the last frame, but Vector3.Lerp clamps t, so the root stops
            // exactly at the target.
            root.position = Vector3.Lerp(fromPosition, toPosition, time);

            spriteScale.y += spriteLengthIncreasePerSec * Time.deltaTime;
            sprite.localScale = spriteScale;

            yield return Utils.Yielder.waitForEndOfFrame;
        }

        yield return Utils.Yielder.GetTimeYielder(0.1f * effectTime);

        // The sweep runs only after the travel and the short hold, so the bubble is removed as the
        // beam finishes.
        targetBubble.Sweep();
        gameObject.SetActive(false);
    }
}
