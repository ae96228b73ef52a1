/*
 * Drives a Spine character's animations during gameplay. It starts by looping the stay animation
 * and registers with Gameplay, and its public methods switch between the shoot, win, lose and idle
 * clips on track 0, queuing stay after the shoot and idle clips. An idle timer plays the idle clip
 * after more than six seconds without a shot. Win and lose stop the timer until Animation_Normal
 * resumes it.
 */
using Spine.Unity;
using UnityEngine;
using Spine;
public class WitchControl : MonoBehaviour
{
    static float idleTime = 6;

    //animation
    float curTime;
    SkeletonAnimation skeletonAnimation;
    Spine.AnimationState spineAnimationState;
    Skeleton skeleton;

    [SerializeField]
    string anim_stay;

    [SerializeField]
    string anim_shoot;

    [SerializeField]
    string anim_win;

    [SerializeField]
    string anim_lose;

    [SerializeField]
    string anim_idle;

    bool isEnded = false;


    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;

        spineAnimationState.SetAnimation(0, anim_stay, true);

        GameSystem.Gameplay.RegisterObject(this);
    }

    public void Animation_Normal()
    {
        spineAnimationState.SetAnimation(0, anim_shoot, true);
        spineAnimationState.AddAnimation(0, anim_stay, true, 0);
        isEnded = false;
    }
    public void Animation_Shoot()
    {
        spineAnimationState.SetAnimation(0, anim_shoot, false);
        spineAnimationState.AddAnimation(0, anim_stay, true, 0);
        ResetTimer();
    }
    public void Animation_Win()
    {
        spineAnimationState.SetAnimation(0, anim_win, true);
        isEnded = true;
    }

    public void Animation_Lose()
    {
        spineAnimationState.SetAnimation(0, anim_lose, true);
        isEnded = true;
    }

    public void Animation_Idle()
    {
        spineAnimationState.SetAnimation(0, anim_idle, false);
        spineAnimationState.AddAnimation(0, anim_stay, true, 0);
    }
    public void ResetTimer()
    {
        curTime = 0;
    }
    void Update()
    {
        if (!isEnded)
        {
            // The timer only grows while it is at or below idleTime, so on the first frame past
            // six seconds it resets and plays idle once, then counts again; Animation_Shoot
            // restarts the count.
            if (curTime > idleTime)
            {
                curTime = 0;

                Animation_Idle();
            }
            else
            {
                //deltatime
                curTime += Time.deltaTime;
            }
        }
    }    
}
