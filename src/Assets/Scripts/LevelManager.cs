/*
 * Spawns the level's enemies on a schedule, starts the background music, handles the quit, restart
 * and mode keys, and shows accuracy at the end. Each frame it compares a running clock with the
 * next entry of enemyTime, then instantiates the matching prefab and passes it the shared
 * settings. Enemies call AddMissedEnemy back when one slips past. After the last spawn it waits
 * waitTime seconds before showing the accuracy and restart texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
//用于在游戏开始后触发敌人生成，同时管理bgm
public class LevelManager : MonoBehaviour
{
    [Header("每个敌人的出现时间，种类，大将的持续时间")]
    public float[] enemyTime;
    /// <summary>
    /// Indexed in parallel with enemyTime; any value other than 1 or 2 spawns a general.
    /// </summary>
    public int[] enemyType;             // 浪士为1 忍者为2  大将为3
    /// <summary>
    /// Read with its own counter j, so it holds one entry per general, in spawn order, not one
    /// entry per enemy.
    /// </summary>
    public float[] enemyDuration;
    [Header("敌人终点横坐标，判定范围横坐标")]
    public float destination;
    public float leftAttackRange;
    public float rightAttackRange;
    [Header("游戏模式，移速，敌人出现时间")]
    public int gameMode;    // 玩家模式选择
    public float speed;     // 游戏速度
    public float timeAdjust;//调整时间
    [Header("敌人的种类")]
    public Samurai samurai;
    public Ninja ninja;
    public General general;
    [Header("音乐")]
    public AudioClip bgm;
    public AudioSource audioSource;
    public bool bgmReady;
    [Header("界面")]
    public Text currentModeText;
    public Text accuracyText;
    public Text restartText;
    public float waitTime;
    private float timer;
    private float enemyTimer;
    private int missedEnemy;
    /// <summary>
    /// Index of the next enemy to spawn; once it reaches enemyTime.Length, the end-of-level branch
    /// runs instead.
    /// </summary>
    private int i;
    private int j;//大将计数
    void Start()
    {
        timer = 0.0f;
        enemyTimer = 0.0f;
        accuracyText.enabled = false;
        restartText.enabled = false;
        // True here, so the music starts on the first Update and then never again.
        bgmReady = true;
        missedEnemy=0;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey("escape"))             //退出
        {
            Application.Quit();
        }

        if (Input.GetKey("r"))                  //重开
        {
            // Reloads the active scene, which recreates this object with fresh counters and
            // timers.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        // A mode change reaches only enemies spawned afterwards, because the mode is passed in at
        // spawn.
        if(Input.GetKeyDown(KeyCode.Alpha1)){      //积极模式
            gameMode = 1;
            currentModeText.text = "Mode: Positive";
        }

        if(Input.GetKeyDown(KeyCode.Alpha2)){   //消极模式
            gameMode = 2;
            currentModeText.text = "Mode: Negative";
        }

        if(bgmReady == true){       //播放bgm
            audioSource.PlayOneShot(bgm, 1f);
            bgmReady = false;
        }

        if(i<enemyTime.Length){     
            enemyTimer += Time.deltaTime; //enemyTimer一直计时
            // Only index i is checked, so at most one enemy spawns per frame and the times must be
            // in ascending order. timeAdjust shifts every entry by the same amount.
            if(enemyTimer >= enemyTime[i] + timeAdjust){    //每个敌人要出场的时间
                if(enemyType[i]==1){                //生成浪士或者忍者，并传入相应的参数
                    Samurai newSamurai = Instantiate(samurai, transform.position, transform.rotation);
                    newSamurai.SetMode(gameMode);
                    newSamurai.SetSpeed(speed);
                    newSamurai.SetAttackRange(leftAttackRange, rightAttackRange);
                    newSamurai.SetDestination(destination);
                }else if(enemyType[i]==2){
                    Ninja newNinja = Instantiate(ninja, transform.position, transform.rotation);
                    newNinja.SetMode(gameMode);
                    newNinja.SetSpeed(speed);
                    newNinja.SetAttackRange(leftAttackRange, rightAttackRange);
                    newNinja.SetDestination(destination);
                }else{
                    General newGeneral = Instantiate(general, transform.position, transform.rotation);
                    newGeneral.SetGeneralDuration(enemyDuration[j]);
                    newGeneral.SetMode(gameMode);
                    newGeneral.SetSpeed(speed);
                    newGeneral.SetAttackRange(leftAttackRange, rightAttackRange);
                    newGeneral.SetDestination(destination);
                    j++;
                }

                i++;                                    //转成下一个敌人

            }
        }else{
            if(timer > waitTime){
                // Rounds to two decimals: 10 enemies with 3 missed gives 7/10 = 0.7, which is
                // shown as 70%.
                float accuracy = Mathf.Round((enemyTime.Length-missedEnemy)/(float)enemyTime.Length*100)/100;
                accuracyText.enabled = true;
                accuracyText.text = "Your accuracy is " + (accuracy*100).ToString() + "%!";
                restartText.enabled = true;
            }
            timer += Time.deltaTime;
        }

        
    }

    public void AddMissedEnemy(){
        missedEnemy++;
    }
}
