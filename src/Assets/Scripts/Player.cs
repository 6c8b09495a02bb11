/*
 * Maps arrow keys to the player's attack animations through a small state machine. Its state is
 * mirrored to the Animator's integer parameter State: 0 idle, 1 left, 2 right, 3 stalemate, 4 top.
 * Left and right presses start attacks at once, holding up enters the stalemate pose, and
 * releasing up fires the top attack. Attack states return to idle after their configured length
 * through BackToIdle, which shares timer with the key handlers that restart it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// Starts as STATE_IDLE, which is both the enum's first value and the field's default.
    /// </summary>
    private State state_;
    public float leftAttackLength;
    public float rightAttackLength;
    public float topAttackLength;
    private float timer;
    
    void Start()
    {
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        switch(state_){
            case State.STATE_IDLE:
            // The checks do not exclude each other. If several arrows go down in the same frame,
            // the last matching check wins, so up beats right and right beats left.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    state_ = State.STATE_LEFTATTACK;
                    animator.SetInteger("State", 1);
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    state_ = State.STATE_RIGHTATTACK;
                    animator.SetInteger("State", 2);
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    state_ = State.STATE_STALEMATE;
                    animator.SetInteger("State", 3);
                }
            break;

            case State.STATE_LEFTATTACK:
            // Advances the shared timer before the key checks. A new press below resets timer, so
            // repeated presses keep the attack running.
            BackToIdle(leftAttackLength);
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    state_ = State.STATE_LEFTATTACK;
                    animator.SetInteger("State", 1);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    state_ = State.STATE_RIGHTATTACK;
                    animator.SetInteger("State", 2);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    state_ = State.STATE_STALEMATE;
                    animator.SetInteger("State", 3);
                    timer = 0.0f;
                }
            break;
            
            case State.STATE_RIGHTATTACK:
            BackToIdle(rightAttackLength);
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    state_ = State.STATE_LEFTATTACK;
                    animator.SetInteger("State", 1);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    state_ = State.STATE_RIGHTATTACK;
                    animator.SetInteger("State", 2);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    state_ = State.STATE_STALEMATE;
                    animator.SetInteger("State", 3);
                    timer = 0.0f;
                }
            break;
            
            // No BackToIdle here: the pose lasts as long as up is held, and timer stays at zero
            // from the transition into this state.
            case State.STATE_STALEMATE:

                // Releasing up is the only way into STATE_TOPATTACK; a left or right press in the
                // same frame overrides it.
                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    state_ = State.STATE_TOPATTACK;
                    animator.SetInteger("State", 4);
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    state_ = State.STATE_LEFTATTACK;
                    animator.SetInteger("State", 1);
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    state_ = State.STATE_RIGHTATTACK;
                    animator.SetInteger("State", 2);
                }

            break;
            
            case State.STATE_TOPATTACK:
            BackToIdle(topAttackLength);
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    state_ = State.STATE_LEFTATTACK;
                    animator.SetInteger("State", 1);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    state_ = State.STATE_RIGHTATTACK;
                    animator.SetInteger("State", 2);
                    timer = 0.0f;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    state_ = State.STATE_STALEMATE;
                    animator.SetInteger("State", 3);
                    timer = 0.0f;
                }
            break;
        }
    }

    /// <summary>
    /// Adds this frame's time and, on the first frame the sum exceeds animationLength, returns to
    /// idle and zeroes timer. With a length of 0.5, the switch happens on the first frame the sum
    /// passes 0.5 seconds.
    /// </summary>
    private void BackToIdle(float animationLength){
        timer += Time.deltaTime;
        if(timer > animationLength){
            state_ = State.STATE_IDLE;
            animator.SetInteger("State", 0);
            timer = 0;
        }
    }

    /// <summary>
    /// The order of the values matches the Animator State integers 0 to 4 set above.
    /// </summary>
    public enum State
    {
        STATE_IDLE,
        STATE_LEFTATTACK,
        STATE_RIGHTATTACK,
        STATE_STALEMATE,
        STATE_TOPATTACK
    }
}
