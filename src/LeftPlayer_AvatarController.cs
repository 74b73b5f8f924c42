/*
 * Fills in the left avatar's Animator state names, each starting with L_Chr_Ani_, and only then
 * hands over to the base class's _Awake.
 */
using UnityEngine;

/// <summary>
/// Supplies the left-side avatar's Animator state names to the shared base logic.
/// </summary>
public class LeftPlayer_AvatarController : Player_AvatarContrillerBase
{
   
    void Awake()
    {
        player_Idle_AniamtorStatename = "L_Chr_Ani_Idle";
        player_Good_AniamtorStatename = "L_Chr_Ani_Good";
        player_Hit_AniamtorStatename = "L_Chr_Ani_Hit";
        player_Laugh_AniamtorStatename = "L_Chr_Ani_Laugh";
        player_Miss_AniamtorStatename = "L_Chr_Ani_Miss";
        player_Perfect_small_AniamtorStatename = "L_Chr_Ani_Perfect";
        player_Perfect_Big_AniamtorStatename = "L_Chr_Ani_Perfect_B";
        player_Bomo_small_AniamtorStatename = "L_Chr_Ani_Laugh_B_a";
        player_Bomo_Big_AniamtorStatename = "L_Chr_Ani_Laugh_B_b";
        player_Bomo_Miss_AniamtorStatename = "L_Chr_Ani_Laugh_B_c";
        player_Despise_AniamtorStatename = "L_Chr_Ani_Laugh_bs";
        player_Ridicule_AniamtorStatename = "L_Chr_Ani_Laugh_cx";
        player_Angry_AniamtorStatename = "L_Chr_Ani_Laugh_sq";

        // Called after every name is set, so whatever _Awake does with these fields already sees
        // the left-side values.
        _Awake();
    }
   
}
