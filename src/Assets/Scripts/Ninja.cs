/*
 * Drives one ninja enemy, which walks toward destination every frame and dies to a single
 * right-arrow press made inside the attack range. LevelManager calls the Set methods right after
 * creating it. A ninja that passes the left edge unkilled plays the miss effects once and reports
 * itself to LevelManager as missed.
 */
using UnityEngine;
//忍者，必须要按键，右箭头，时间更短
public class Ninja : MonoBehaviour
{
    public LevelManager lm;
    public GameObject slash;
    public GameObject bloodEffect;
    public AudioSource audioSource;
    public AudioClip negativeSound;
    private float speed;
    private float leftAttackRange;
    private float rightAttackRange;
    private float left1;
    private float left2;
    private float mid;
    private float left3;
    private float left4;
    private float destination;
    private int mode;
    private bool negativePlayed;
    private bool hit;
    private bool blood;
    // Start is called before the first frame update
    void Start()
    {
        lm = (LevelManager) FindObjectOfType(typeof(LevelManager));
        audioSource =  GetComponent<AudioSource>();
        audioSource.volume = 0.15f;
        negativePlayed = false;
        hit = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Both range bounds are exclusive. The hit flag limits the kill to one press, and a press
        // outside the range does nothing here.
        if(transform.position.x < rightAttackRange && transform.position.x>leftAttackRange&&Input.GetKeyDown(KeyCode.RightArrow)&& hit == false){    //进入判定区域，且玩家按了右箭头
            RythmJudgement();//进行节奏判定，计分
            // Alpha 0 hides the sprite, but the movement at the end of Update continues every
            // frame.
            GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);    //将忍者变为透明
            Instantiate(slash,transform.position,slash.transform.rotation);     //生成slash
            if(mode == 1){
                audioSource.Play();
            }
            hit = true;
        }
        if(transform.position.x < leftAttackRange){   //没有被射杀
            if(mode==2 && negativePlayed==false  && hit==false){  //在消极模式下，播放被死箭摁到口哨声
                audioSource.PlayOneShot(negativeSound);
                negativePlayed = true;
            }

            // blood is not set in Start, so it begins at the bool default of false. Setting it
            // here keeps the miss counted only once.
            if(blood == false && hit == false){
                blood = true;
                Instantiate(bloodEffect,transform.position,bloodEffect.transform.rotation);
                lm.AddMissedEnemy();   //记录错过的敌人，统计准确率
            }
        }
        //前进
        transform.localPosition = Vector2.MoveTowards(this.gameObject.transform.localPosition, new Vector2(destination,transform.position.y), speed*Time.deltaTime);
    }
    //统一由levelManager传数据给它们 
    public void SetMode(int i){
        mode = i;
    }
    public void SetSpeed(float i){
        speed = i;
    }
    /// <summary>
    /// Thresholds are fractions of the range from the left edge: left 0 and right 4 give left1 0.6,
    /// left2 1.0, mid 2.0, left3 0.8 and left4 1.0.
    /// </summary>
    public void SetAttackRange(float left, float right){
        leftAttackRange = left;
        float range = right-left;
        left1 = range*0.15f + left;
        left2 = range*0.25f + left;
        mid = range/2+left;
        left3 = range*0.2f + left;
        left4 = range*0.25f + left;
        rightAttackRange=right;
    }
    public void SetDestination(float d){
        destination = d;
    }

    /// <summary>
    /// Grades the press position in the log only. In the left half, at or below left1 is Good, at
    /// or below left2 is Nice, and above that is Perfect.
    /// </summary>
    public void RythmJudgement(){
        if(transform.position.x <= mid){
            if(transform.position.x <= left2){
                if(transform.position.x <= left1){
                    Debug.Log("Good");
                }else{
                    Debug.Log("Nice");
                }
            }else{
                Debug.Log("Perfect");
            }
        }else{
            if(transform.position.x > left3){
                if(transform.position.x > left4){
                    Debug.Log("Good");
                }else{
                    Debug.Log("Nice");
                }
            }else{
                Debug.Log("Perfect");
            }
        }
    }
}
