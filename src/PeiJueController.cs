/*
 * Drives the monkey display by keeping one of six animated monkey objects visible at a time and
 * restarting that object's animator state. Awake caches each object's Animator and marks
 * Monkey_shengqi as the current object. Each public Play method switches the visible object
 * through SetCurrentObject, clamps the speed, and restarts its state from the beginning only when
 * layer 0 is already in that state; otherwise it logs a warning. Monkey_diaoya is the exception:
 * it is shown on top of the current object and hidden again by a coroutine. Monkey_shibai_yan is
 * toggled only as a companion to Monkey_shibai.
 */
using System.Collections;
using UnityEngine;

public class PeiJueController : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. Awake reads an Animator from every one of these except
    /// Monkey_shibai_yan, which is only switched on and off.
    /// </summary>
    public GameObject Monkey_shengqi;
    public GameObject Monkey_touzhi;
    public GameObject Monkey_shibai;
    public GameObject Monkey_shibai_yan;
    public GameObject Monkey_qiehuan;
    public GameObject Monkey_shengli;
    public GameObject Monkey_diaoya;
    public GameObject Monkey_diantou;

    private Animator Monkey_shengqi_Ani;
    private Animator Monkey_touzhi_Ani;
    private Animator Monkey_shibai_Ani;
    private Animator Monkey_qiehuan_Ani;
    private Animator Monkey_shengli_Ani;
    private Animator Monkey_diaoya_Ani;
    private Animator Monkey_diantou_Ani;
    /// <summary>
    /// The single object that SetCurrentObject treats as visible; Awake sets it to Monkey_shengqi.
    /// </summary>
    private GameObject currentGameObject;

    /// <summary>
    /// Each name is passed to both Animator.IsName and Animator.Play, so it must match a state name
    /// in that object's controller exactly.
    /// </summary>
    private string Monkey_shengqi_AnimatorStatname = "Houzi_shengqi";
    private string Monkey_touzhi_AnimatorStatname = "houzi_touzhi";
    private string Monkey_diaoya_AnimatorStatname = "houzi_diaoya";
    private string Monkey_diantou_AnimatorStatname = "houzi_diantou";
    private string Monkey_diantou_loop_AnimatorStatname = "houzi_diantou_loop";
    private string Monkey_shibai_AnimatorStatname = "houzi_shibai";
    private string Monkey_qiehuan_AnimatorStatname = "houzi_qiehuan";
    private string Monkey_shengli_AnimatorStatname = "houzi_shengli";


    void Awake()
    {
        Monkey_shengqi_Ani = Monkey_shengqi.GetComponent<Animator>();
        Monkey_touzhi_Ani = Monkey_touzhi.GetComponent<Animator>();
        Monkey_shibai_Ani = Monkey_shibai.GetComponent<Animator>();
        Monkey_diaoya_Ani = Monkey_diaoya.GetComponent<Animator>();
        Monkey_diantou_Ani = Monkey_diantou.GetComponent<Animator>();
        Monkey_qiehuan_Ani = Monkey_qiehuan.GetComponent<Animator>();
        Monkey_shengli_Ani = Monkey_shengli.GetComponent<Animator>();

        // Starting from Monkey_shengqi means the first switch to any other object deactivates
        // Monkey_shengqi.
        if (currentGameObject == null)
        {
            currentGameObject = Monkey_shengqi;
        }

    }

    /// <summary>
    /// Hides the previous object, records the new one and activates it; a request for the object
    /// already current changes nothing. Monkey_shibai_yan is shown only on a switch to
    /// Monkey_shibai and hidden on every other switch.
    /// </summary>
    void SetCurrentObject(GameObject Current_Object)
    {
        if (currentGameObject != Current_Object)
        {
            if (Current_Object == Monkey_shibai)
            {
                Monkey_shibai_yan.SetActive(true);
            }
            else
            {
                Monkey_shibai_yan.SetActive(false);
            }

            currentGameObject.SetActive(false);
            currentGameObject = Current_Object;
            Current_Object.SetActive(true);
        }
    }
    GameObject GetCurrentObject()
    {
        return currentGameObject;
    }

    /// <summary>
    /// Shared pattern: a speed of zero or below becomes 1 (for example, -2 gives 1). The state is
    /// replayed only if layer 0 already reports this state name; otherwise the animator is left
    /// alone and a warning is logged.
    /// </summary>
    public void Play_Monkey_shengqi_Ani(float speed=1)
    {
        if(GetCurrentObject()!= Monkey_shengqi)
        {
            SetCurrentObject(Monkey_shengqi);
        }
        if (speed <=0)
        {
            speed = 1;
        }

        Monkey_shengqi_Ani.speed=speed;
        if (Monkey_shengqi_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_shengqi_AnimatorStatname))
        {
            // Play on layer 0 at normalized time 0 restarts the clip from its first frame, so
            // repeated calls rewind it each time.
            Monkey_shengqi_Ani.Play(Monkey_shengqi_AnimatorStatname, 0, 0);
            
        }
        else
        {
            Debug.LogWarning("升旗动画没有播放");
        }
    }
    public void Play_Monkey_touzhi_Ani(float speed=1)
    {
        if (GetCurrentObject() != Monkey_touzhi)
        {
            SetCurrentObject(Monkey_touzhi);
        }
        if (speed <= 0)
        {
            speed = 1;
        }
        Monkey_touzhi_Ani.speed = speed;
        if (Monkey_touzhi_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_touzhi_AnimatorStatname))
        {
            
            Monkey_touzhi_Ani.Play(Monkey_touzhi_AnimatorStatname,0,0);
        }
        else
        {
            Debug.LogWarning("投掷动画没有播放");
        }
    }
    public void Play_Monkey_shibai_Ani(float speed = 1)
    {
        if (GetCurrentObject() != Monkey_shibai)
        {
            SetCurrentObject(Monkey_shibai);
        }
        if (speed <= 0)
        {
            speed = 1;
        }
        Monkey_shibai_Ani.speed = speed;
        if (Monkey_shibai_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_shibai_AnimatorStatname))
        {

            Monkey_shibai_Ani.Play(Monkey_shibai_AnimatorStatname, 0,0);
            
        }
        else
        {
            Debug.LogWarning("失败动画没有播放");
        }
    }
    /// <summary>
    /// Bypasses SetCurrentObject, so the current object stays visible underneath. Every call starts
    /// another Close_diaoyaAnimation coroutine.
    /// </summary>
    public void Play_Monkey_diaoya_Ani(float speed = 1)
    {

        Monkey_diaoya.SetActive(true);
        if (speed <= 0)
        {
            speed = 1;
        }

        Monkey_diaoya_Ani.speed = speed;
        if (Monkey_diaoya_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_diaoya_AnimatorStatname))
        {
            Monkey_diaoya_Ani.Play(Monkey_diaoya_AnimatorStatname, 0, 0);
           
        }
        else
        {
            Debug.LogWarning("掉牙动画没有播放");
        }

        StartCoroutine(Close_diaoyaAnimation());

        
        
    }
    IEnumerator Close_diaoyaAnimation()
    {
        // WaitUntil checks the condition once per frame. Normalized time counts completed loops,
        // so the wait ends once layer 0 is past 90% of its first pass; for example, 0.95 ends it.
        yield return new WaitUntil(() => Monkey_diaoya_Ani.GetCurrentAnimatorStateInfo(0).normalizedTime>0.9f);
        Monkey_diaoya.SetActive(false);
    }
    /// <summary>
    /// loop selects the looping state or the one-shot state. Either state passes the check, so the
    /// animator can move from one to the other.
    /// </summary>
    public void Play_Monkey_diantou_Ani(float speed = 1,bool loop=false)
    {
        if (GetCurrentObject() != Monkey_diantou)
        {
            SetCurrentObject(Monkey_diantou);
        }
        if (speed <= 0)
        {
            speed = 1;
        }
        Monkey_diantou_Ani.speed = speed;

        if (Monkey_diantou_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_diantou_AnimatorStatname)||Monkey_diantou_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_diantou_loop_AnimatorStatname))
        {
            if (loop)
            {
                Monkey_diantou_Ani.Play(Monkey_diantou_loop_AnimatorStatname, 0, 0);

            }
            else
            {
                Monkey_diantou_Ani.Play(Monkey_diantou_AnimatorStatname, 0, 0);
            }
            

           
        }
        else
        {
            Debug.LogWarning("点头动画没有播放");
        }
    }
    /// <summary>
    /// Follows the same switch, clamp and restart pattern as Play_Monkey_shengqi_Ani.
    /// </summary>
    public void Play_Monkey_qiehuan_Ani(float speed = 1)
    {
        if (GetCurrentObject() != Monkey_qiehuan)
        {
           SetCurrentObject(Monkey_qiehuan);
           
        }
        if (speed <= 0)
        {
            speed = 1;
        }

        Monkey_qiehuan_Ani.speed = speed;
        if (Monkey_qiehuan_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_qiehuan_AnimatorStatname))
        {
            Monkey_qiehuan_Ani.Play(Monkey_qiehuan_AnimatorStatname, 0, 0);
            
        }
        else
        {
            Debug.LogWarning("切换动画没有播放");
        }
    }
    /// <summary>
    /// Follows the same switch, clamp and restart pattern as Play_Monkey_shengqi_Ani.
    /// </summary>
    public void Play_Monkey_shengli_Ani(float speed = 1)
    {
        if (GetCurrentObject() != Monkey_shengli)
        {
           SetCurrentObject(Monkey_shengli);
        }
        if (speed <= 0)
        {
            speed = 1;
        }

        Monkey_shengli_Ani.speed = speed;
        if (Monkey_shengli_Ani.GetCurrentAnimatorStateInfo(0).IsName(Monkey_shengli_AnimatorStatname))
        {
            Monkey_shengli_Ani.Play(Monkey_shengli_AnimatorStatname, 0, 0);
            
        }
        else
        {
            Debug.LogWarning("胜利动画没有播放");
        }
    }
 
}
