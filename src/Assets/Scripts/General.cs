/*
 * Drives one general enemy: it walks toward destination, and inside the attack range the player
 * must hold the up arrow and release it within a timed window to kill it. LevelManager creates it
 * and calls the Set methods in the same frame, before its first Update, to supply the duration,
 * mode, speed, range thresholds and walk target. The hold timer feeds both the release check and
 * the shrinking hp bar. A general that passes the left edge unkilled plays its effects once and
 * reports itself to LevelManager as missed.
 */
using UnityEngine;

//大将，要长按上箭头
public class General : MonoBehaviour
{
    public LevelManager lm;
    public GameObject sparkels;
    public GameObject slash;
    public GameObject bloodEffect;
    public AudioSource audioSource;
    public GameObject hpBar;
    public GameObject centerBar;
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
    private float timer;
    /// <summary>
    /// Set by SetGeneralDuration; a release kills only when the hold time is from 0.8 up to, but
    /// not including, 1.2 times this value.
    /// </summary>
    private float duration; //弓箭被摁的阀值
    /// <summary>
    /// Once true, the general ignores input and only walks on, which marks a failed hold.
    /// </summary>
    private bool fight;
    /// <summary>
    /// Limits the first-press actions below to a single run for each general.
    /// </summary>
    private bool enter;
    private float hpLengthScale;
    private bool negativePlayed;
    private bool hit;
    private bool blood;

    // Start is called before the first frame update
    void Start()
    {
        lm = (LevelManager) FindObjectOfType(typeof(LevelManager));
        audioSource =  GetComponent<AudioSource>();
        audioSource.volume = 0.15f;
        timer = 0.0f;
        fight = false;
        enter = false;
        negativePlayed = false;
        hit = false;
    }

    void Update()
    {
        // Remaining share of the hold: with duration 2 and timer 0.5 this gives 0.75, so the bar's
        // x scale becomes 2.25. It is clamped at 0 once the hold runs past duration.
        hpLengthScale = (duration - timer)/duration;
        if(hpLengthScale < 0){
            hpLengthScale = 0;
        }
        hpBar.transform.localScale = new Vector2(hpLengthScale*3, hpBar.transform.localScale.y);

        if(transform.position.x < rightAttackRange && transform.position.x>leftAttackRange){       //进入判定区域
            if(fight){
                transform.localPosition = Vector2.MoveTowards(this.gameObject.transform.localPosition, new Vector2(destination,transform.position.y), speed*Time.deltaTime);
            }else{
                if(Input.GetKey(KeyCode.UpArrow)){          //按住上箭头
                    timer += Time.deltaTime;
                    if(enter == false){
                        RythmJudgement();
                        Instantiate(sparkels, new Vector2(transform.position.x, transform.position.y+0.5f), sparkels.transform.rotation);  //音符发亮
                        transform.position = new Vector2(-5.2f, -3.4f);   //音符回到左边准备下次攻击
                        if(mode == 1){
                            audioSource.Play();
                        }
                        enter = true;
                    }
                }else{
                    transform.localPosition = Vector2.MoveTowards(this.gameObject.transform.localPosition, new Vector2(destination,transform.position.y), speed*Time.deltaTime);//没有按住上箭头，继续前进
                }
                
                if(Input.GetKeyUp(KeyCode.UpArrow)){        //松箭，这个是播放动画
                    // Release timing, with duration 2: letting go before 1.6 s fails, and letting
                    // go from 1.6 s to just under 2.4 s kills. The else branch below fails a hold
                    // that is still going at 2.4 s.
                    if(timer < duration * 0.8){
                        fight = true;
                    }else if(timer >= duration * 0.8 && timer < duration * 1.2){
                        hit = true;
                        // Alpha 0 hides the general and both bars while the object keeps moving.
                        // It can still cross the left edge, but hit stops it from counting as
                        // missed.
                        GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
                        centerBar.GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
                        hpBar.GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
                        Instantiate(slash,transform.position,slash.transform.rotation);
                        if(mode == 1){
                            audioSource.Play();
                        }
                    }
                }else{
                    if(timer >= duration * 1.2){
                        fight = true;
                    }
                }
            }
        }else{              
            if(transform.position.x < leftAttackRange){   //没有被射杀
                if(mode==2 && negativePlayed==false && hit==false){  //在消极模式下，播放被死箭摁到口哨声
                    audioSource.PlayOneShot(negativeSound);
                    negativePlayed = true;
                }
                // The blood flag limits the effect and the AddMissedEnemy call to one per general.
                if(blood == false && hit == false){
                    blood = true;
                    Instantiate(bloodEffect,transform.position,bloodEffect.transform.rotation);
                    lm.AddMissedEnemy();   //记录错过的敌人，统计准确率
                }
            }
            transform.localPosition = Vector2.MoveTowards(this.gameObject.transform.localPosition, new Vector2(destination,transform.position.y), speed*Time.deltaTime);//没有触碰敌人，但是前进
            
        }
    }//update结尾
    //统一由levelManager传数据给它们 
    public void SetGeneralDuration(float t){
        duration = t;
    }

    public void SetMode(int i){
        mode = i;
    }
    public void SetSpeed(float i){
        speed = i;
    }
    /// <summary>
    /// Places judgement thresholds at fractions of the range from the left edge: for left 0 and
    /// right 4, left1 is 0.6, left2 is 1.0 and mid is 2.0.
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
    /// Logs a grade from the position where the hold starts. In the left half, at or below left1 is
    /// Good, at or below left2 is Nice, and above that is Perfect. Only the log output is affected.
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
