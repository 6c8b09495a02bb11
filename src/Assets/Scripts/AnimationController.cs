/*
 * Accumulates frame time and destroys its own GameObject once the total exceeds animationLength
 * seconds.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public Animator animator;
    public float animationLength;
    private float timer;
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer > animationLength){
            Destroy(gameObject);
        }
    }
}
