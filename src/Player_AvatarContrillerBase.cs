/*
 * Shows one of thirteen avatar objects at a time and decides whether a requested reaction
 * animation may interrupt the one now playing. A subclass assigns the protected state-name strings
 * and calls _Awake, which caches every Animator and records player_Idle as current. Each play
 * method first reads layer 0 of the current object's Animator. If that state is in the method's
 * blocking list and its normalized time is below SetnormalizedTime, the request is dropped.
 * Otherwise the method switches the visible object, clamps the speed and restarts the requested
 * state. Miss never checks, and Idle waits on any state.
 */
using UnityEngine;
using System;

public class Player_AvatarContrillerBase : MonoBehaviour
{
    /// <summary>
    /// _Awake calls GetComponent&lt;Animator&gt; on every one of these thirteen objects.
    /// </summary>
    public GameObject player_Idle;
    public GameObject player_Good;
    public GameObject player_Hit;
    public GameObject player_Perfect_small;
    public GameObject player_Perfect_Big;
    public GameObject player_Bomo_small;
    public GameObject player_Bomo_Big;
    public GameObject player_Miss;
    public GameObject player_Laugh;
    public GameObject player_Bomo_Miss;
    public GameObject player_Despise;
    public GameObject player_Ridicule;
    public GameObject player_Angry;

    /// <summary>
    /// Left unassigned here. A subclass must fill them before any play method runs, because the
    /// play methods compare and play states by these names.
    /// </summary>
    protected string player_Idle_AniamtorStatename;
    protected string player_Good_AniamtorStatename;
    protected string player_Hit_AniamtorStatename;
    protected string player_Laugh_AniamtorStatename;
    protected string player_Miss_AniamtorStatename;
    protected string player_Perfect_small_AniamtorStatename;
    protected string player_Perfect_Big_AniamtorStatename;
    protected string player_Bomo_small_AniamtorStatename;
    protected string player_Bomo_Big_AniamtorStatename;
    protected string player_Bomo_Miss_AniamtorStatename;
    protected string player_Despise_AniamtorStatename;
    protected string player_Ridicule_AniamtorStatename;
    protected string player_Angry_AniamtorStatename;


    private Animator player_Idle_ani;
    private Animator player_Good_ani;
    private Animator player_Hit_ani;
    private Animator player_Perfect_small_ani;
    private Animator player_Perfect_Big_ani;
    private Animator player_Bomo_small_ani;
    private Animator player_Bomo_Big_ani;
    private Animator player_Laugh_ani;
    private Animator player_Miss_ani;
    private Animator player_Bomo_Miss_ani;
    private Animator player_Despise_ani;
    private Animator player_Ridicule_ani;
    private Animator player_Angry_ani;

    /// <summary>
    /// Normalized-time threshold for blocking: a blocking state that is less than 60% through its
    /// first pass, such as one at 0.4, rejects the request, while one at 0.6 or later lets it
    /// through.
    /// </summary>
    private float SetnormalizedTime = 0.6f;

    /// <summary>
    /// The object whose Animator every blocking check reads.
    /// </summary>
    private GameObject currentGameObject;


    /// <summary>
    /// Must run after the subclass assigns the state names. It records player_Idle as current but
    /// does not activate it. The value returned by GetReceive_Endtime is discarded here.
    /// </summary>
    protected void _Awake()
    {

        player_Idle_ani = player_Idle.GetComponent<Animator>();
        player_Good_ani = player_Good.GetComponent<Animator>();
        player_Hit_ani = player_Hit.GetComponent<Animator>();
        player_Laugh_ani = player_Laugh.GetComponent<Animator>();
        player_Miss_ani = player_Miss.GetComponent<Animator>();
        player_Perfect_small_ani = player_Perfect_small.GetComponent<Animator>();
        player_Perfect_Big_ani = player_Perfect_Big.GetComponent<Animator>();
        player_Bomo_small_ani = player_Bomo_small.GetComponent<Animator>();
        player_Bomo_Big_ani = player_Bomo_Big.GetComponent<Animator>();
        player_Bomo_Miss_ani = player_Bomo_Miss.GetComponent<Animator>();
        player_Despise_ani = player_Despise.GetComponent<Animator>();
        player_Ridicule_ani = player_Ridicule.GetComponent<Animator>();
        player_Angry_ani = player_Angry.GetComponent<Animator>();
        currentGameObject = player_Idle;

        GetReceive_Endtime();
    }



    /// <summary>
    /// Returns the length in seconds of the first entry in the animationClips array of the
    /// controller behind player_Perfect_small.
    /// </summary>
    public float GetReceive_Endtime()
    {

        return player_Perfect_small_ani.runtimeAnimatorController.animationClips[0].length;
    }
    /// <summary>
    /// Deactivates the previous object and activates the new one; a request for the object already
    /// current changes nothing.
    /// </summary>
    public void SetCurrentObject(GameObject playerObject)
    {
        if (currentGameObject != playerObject)
        {
            currentGameObject.SetActive(false);
            currentGameObject = playerObject;
            playerObject.SetActive(true);
        }
    }


    /// <summary>
    /// Unlike the other methods, Idle waits on whatever state is playing, Idle included, until it
    /// reaches 0.9 normalized time. For example, a request at 0.5 is ignored and action is not run.
    /// The speed is not clamped here. PlayInFixedTime with 0 starts the state at zero seconds.
    /// </summary>
    public void PlayerIdle_Animation(float speed = 1, Action action = null)
    {
        if (currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
        {
            return;

        }
        if (action != null)
        {

            action();
        }

        SetCurrentObject(player_Idle);

        player_Idle_ani.speed = speed;
        player_Idle_ani.PlayInFixedTime(player_Idle_AniamtorStatename, 0, 0);


    }

    public void Player_Good_Animation(float speed = 1, Action action = null)
    {
        // Good is blocked by Good, Miss, Bomo_Miss, Hit and the four Perfect/Bomo states while
        // they are below 0.6. For example, Hit at 0.4 drops the request, but from Idle or Laugh it
        // plays at once.
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Good_AniamtorStatename) || animatorStateInfo.IsName(player_Miss_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Miss_AniamtorStatename) || animatorStateInfo.IsName(player_Hit_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
       
        // action runs only after the request passes the check, and it runs before the switch
        // happens.
        if (action != null)
        {

            action();
        }


        SetCurrentObject(player_Good);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Good_ani.speed = speed;
        player_Good_ani.Play(player_Good_AniamtorStatename, 0, 0);

    }

    public void player_Hit_Animation(float speed = 1, Action action = null)
    {

        // Hit is not blocked by Good or by Hit itself, so a new hit restarts the Hit state
        // immediately.
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Miss_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Miss_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
      
        if (action != null)
        {

            action();
        }

        SetCurrentObject(player_Hit);


        if (speed <= 0)
        {
            speed = 1;
        }
        player_Hit_ani.speed = speed;
        player_Hit_ani.Play(player_Hit_AniamtorStatename, 0, 0);

    }

    public void player_Perfect_small_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // Each of the four Perfect/Bomo methods is blocked by the other three and not by itself,
        // so a repeat of the same reaction restarts it. These methods take no action callback.
        if (animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Perfect_small);

        if (speed <= 0)
        {
            speed = 1;
        }

        player_Perfect_small_ani.speed = speed;
        player_Perfect_small_ani.Play(player_Perfect_small_AniamtorStatename, 0, 0);


    }

    public void player_Perfect_Big_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Perfect_Big);

        if (speed <= 0)
        {
            speed = 1;
        }

        player_Perfect_Big_ani.speed = speed;
        player_Perfect_Big_ani.Play(player_Perfect_Big_AniamtorStatename, 0, 0);

    }
    public void player_Bomo_small_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Bomo_small);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Bomo_small_ani.speed = speed;
        player_Bomo_small_ani.Play(player_Bomo_small_AniamtorStatename, 0, 0);

    }

    public void player_Bomo_Big_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Bomo_Big);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Bomo_Big_ani.speed = speed;
        player_Bomo_Big_ani.Play(player_Bomo_Big_AniamtorStatename, 0, 0);

    }

    public void player_Miss_Animation(float speed = 1)
    {
        // Miss has no check and always switches and restarts, even over a Perfect or Bomo state at
        // 0.1.
        SetCurrentObject(player_Miss);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Miss_ani.speed = speed;
        player_Miss_ani.Play(player_Miss_AniamtorStatename, 0, 0);
    }

    public void player_Laugh_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // Laugh is blocked by Good, Hit and the four Perfect/Bomo states, but not by Miss or
        // Bomo_Miss.
        if (animatorStateInfo.IsName(player_Good_AniamtorStatename)  || animatorStateInfo.IsName(player_Hit_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Laugh);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Laugh_ani.speed = speed;
        player_Laugh_ani.Play(player_Laugh_AniamtorStatename, 0, 0);
    }
    public void player_Bomo_Miss_Animation(float speed = 1)
    {
        
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // Bomo_Miss is blocked only by the four Perfect/Bomo states, so it can cut off Good, Hit
        // or Laugh at any point.
        if (animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Bomo_Miss);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Bomo_Miss_ani.speed = speed;
        player_Bomo_Miss_ani.Play(player_Bomo_Miss_AniamtorStatename, 0, 0);
    }

    public void player_Despise_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // Despise, Ridicule and Angry use the same blocking list: the Laugh list plus Bomo_Miss.
        // None of them is blocked by another of the three.
        if (animatorStateInfo.IsName(player_Good_AniamtorStatename) || animatorStateInfo.IsName(player_Hit_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename)|| animatorStateInfo.IsName(player_Bomo_Miss_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Despise);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Despise_ani.speed = speed;
        player_Despise_ani.Play(player_Despise_AniamtorStatename, 0, 0);
    }
    public void player_Ridicule_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Good_AniamtorStatename) || animatorStateInfo.IsName(player_Hit_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Miss_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Ridicule);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Ridicule_ani.speed = speed;
        player_Ridicule_ani.Play(player_Ridicule_AniamtorStatename, 0, 0);
    }

    public void player_Angry_Animation(float speed = 1)
    {
        AnimatorStateInfo animatorStateInfo = currentGameObject.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(player_Good_AniamtorStatename) || animatorStateInfo.IsName(player_Hit_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_small_AniamtorStatename) || animatorStateInfo.IsName(player_Perfect_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_small_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Big_AniamtorStatename) || animatorStateInfo.IsName(player_Bomo_Miss_AniamtorStatename))
        {
            if (animatorStateInfo.normalizedTime < SetnormalizedTime)
            {
                return;
            }
        }
        SetCurrentObject(player_Angry);
        if (speed <= 0)
        {
            speed = 1;
        }
        player_Angry_ani.speed = speed;
        player_Angry_ani.Play(player_Angry_AniamtorStatename, 0, 0);
    }
}
