/*
 * Drives the tutorial's instruction card. A single step counter walks through thirteen sprites
 * grouped into ten levels. Each button press either shows the next sprite of the current group or,
 * on a group's last sprite, dismisses the card and asks NoviceGameController to load the next
 * level. Group boundaries are kept as running totals so a step can be mapped back to its group and
 * position. The card reappears through init_NoviceEvaluateUI_State or
 * LoadNextlevelOrShowNextGuide, which both advance the step, and after a level loads ShowEvaluate
 * may overlay a tap or swipe hint. init_NoviceEvaluate_state must run before the others, since it
 * caches uIController and builds the groups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NoviceEvaluateController : MonoBehaviour
{
    public Animation EvaluateAnimation;
    public Image EvaluateUIImage;
    public Button EvaluateButton;
    public NoviceGameController gameController;

    /// <summary>
    /// Clip names played on EvaluateAnimation: the backward clip when the card is dismissed and the
    /// forward clip when it is shown.
    /// </summary>
    [HideInInspector]
    public string EvaluateMoveAniamtionbackward = "EvaluateMoveAniamtionbackward";
    [HideInInspector]

    public string EvaluateMoveAniamtionforward = "EvaluateMoveAniamtionforward";

    /// <summary>
    /// Flat list of the card images; init_NoviceEvaluate_state reads indices 0 to 12, so the array
    /// must hold at least thirteen entries.
    /// </summary>
    public Sprite[] EvaluateSprite = new Sprite[13];

    /// <summary>
    /// The same sprites split into ten groups, one per tutorial level: groups 0 to 2 hold two
    /// sprites each, the rest hold one.
    /// </summary>
    Sprite[][] EvaluateSprites = new Sprite[10][];

    UIController uIController;

    /// <summary>
    /// Position in the flat sprite sequence; because the groups keep EvaluateSprite's order, step k
    /// shows EvaluateSprite[k].
    /// </summary>
    int step;

    public Sprite RightSide_Sprit;
    public Sprite LeftSide_Sprit;
    public Sprite Swipe_Sprit;

    /// <summary>
    /// Running end offsets of the groups: with the current grouping they come to 2, 4, 6, 7, 8, 9,
    /// 10, 11, 12 and 13, so levelN_Length - 1 is the step of the last sprite in group N.
    /// </summary>
    int level1_Length;
    int level2_Length;
    int level3_Length;
    int level4_Length;
    int level5_Length;
    int level6_Length;
    int level7_Length;
    int level8_Length;
    int level9_Length;
    int level10_Length;

    void OnEnable()
    {
        // Clearing first keeps repeated enable cycles from stacking duplicate click handlers.
        EvaluateButton.onClick.RemoveAllListeners();
        EvaluateButton.onClick.AddListener(EvaluateButtonOnClick);
        init_NoviceEvaluate_state();
    }

    /// <summary>
    /// Resets the step and rebuilds the groups and their running totals; it runs on every enable
    /// and from NoviceGameController.Reset_NoviceGame_State.
    /// </summary>
    public void init_NoviceEvaluate_state()
    {
        step = 0;

        level1_Length = 0;
        level2_Length = 0;
        level3_Length = 0;
        level4_Length = 0;
        level5_Length = 0;
        level6_Length = 0;
        level7_Length = 0;
        level8_Length = 0;
        level9_Length = 0;
        level10_Length = 0;

        // Cached here for the other methods, so none of them may run before this one.
        uIController = gameController.uIController;

        EvaluateSprites[0] = new Sprite[] { EvaluateSprite[0], EvaluateSprite[1] };
        EvaluateSprites[1] = new Sprite[] { EvaluateSprite[2], EvaluateSprite[3] };
        EvaluateSprites[2] = new Sprite[] { EvaluateSprite[4], EvaluateSprite[5] };
        EvaluateSprites[3] = new Sprite[] { EvaluateSprite[6]};
        EvaluateSprites[4] = new Sprite[] { EvaluateSprite[7]};
        EvaluateSprites[5] = new Sprite[] { EvaluateSprite[8]};
        EvaluateSprites[6] = new Sprite[] { EvaluateSprite[9]};
        EvaluateSprites[7] = new Sprite[] { EvaluateSprite[10]};
        EvaluateSprites[8] = new Sprite[] { EvaluateSprite[11]};
        EvaluateSprites[9] = new Sprite[] { EvaluateSprite[12]};

        level1_Length = EvaluateSprites[0].Length;
        level2_Length = EvaluateSprites[1].Length + level1_Length;
        level3_Length = EvaluateSprites[2].Length + level2_Length;
        level4_Length = EvaluateSprites[3].Length + level3_Length;
        level5_Length = EvaluateSprites[4].Length + level4_Length;
        level6_Length = EvaluateSprites[5].Length + level5_Length;
        level7_Length = EvaluateSprites[6].Length + level6_Length;
        level8_Length = EvaluateSprites[7].Length + level7_Length;
        level9_Length = EvaluateSprites[8].Length + level8_Length;
        level10_Length = EvaluateSprites[9].Length + level9_Length;
    }


    /// <summary>
    /// Shows the card for the current step; on the last configured level the step is advanced
    /// first, so the card moves on to the next sprite.
    /// </summary>
    public void init_NoviceEvaluateUI_State()
    {
        uIController.SetNoviceEvaluatePanel(true);
        EvaluateAnimation.Play(EvaluateMoveAniamtionforward);
        uIController.SetNoviceEvaluate(false, null);

        if (gameController.Level == gameController.config.GetLevelCount())
        {
            step++;
        }

        UpdateEvaluateText();
    }

    public void EvaluateButtonOnClick()
    {
        gameController.PlayAudio("教学点OK声");

        // True when step sits on the last sprite of any group (steps 1, 3, 5, 6 up to 12 with the
        // current grouping); steps 0, 2 and 4 are first sprites of two-sprite groups and page
        // forward instead. Example: step 2 fails every test, becomes 3 and shows
        // EvaluateSprite[3].
        if (step == level1_Length-1 || step == level2_Length - 1 || step == level3_Length - 1 ||
            step == level4_Length - 1 || step == level5_Length - 1 || step == level6_Length - 1 ||
            step == level7_Length - 1 || step == level8_Length - 1 || step == level9_Length - 1 || step == level10_Length - 1)
        {
            EvaluateAnimation.Play(EvaluateMoveAniamtionbackward);
            StartCoroutine(StartNextLevel());
        }
        else
        {
            step++;
            UpdateEvaluateText();

            // On the last configured level, paging forward also reloads the level through
            // LevelUpgrade, with no completion callback.
            if(gameController.Level == gameController.config.GetLevelCount())
            {
                gameController.LevelUpgrade();
            }
        }
    }

    /// <summary>
    /// Waits for the default clip's length so the dismiss animation finishes before the panel is
    /// hidden, then reloads the level; touch input is re-enabled and the hint shown only once
    /// loading has called back.
    /// </summary>
    IEnumerator StartNextLevel()
    {
        yield return new WaitForSeconds(EvaluateAnimation.clip.length);
        uIController.SetNoviceEvaluatePanel(false);

        gameController.LevelUpgrade(delegate {
            gameController.SetTouchActive(true);
            ShowEvaluate();
        });
    }    

    /// <summary>
    /// Only steps 1, 3 and 7 (the last sprites of groups 0, 1 and 4) get an overlay: steps 1 and 3
    /// use the "dianji" key with the right- and left-side sprites, step 7 uses "huaping" with the
    /// swipe sprite, and any other step hides the overlay.
    /// </summary>
    void ShowEvaluate()
    {
        if(step == level1_Length-1 || step == level2_Length -1 || step == level5_Length - 1)
        {
            if(step == level1_Length - 1|| step == level2_Length - 1)
            {
                uIController.SetNoviceEvaluate(true, "dianji");
            }else if(step == level5_Length - 1)
            {
                uIController.SetNoviceEvaluate(true, "huaping");
            }else
            {
                Debug.LogWarning("这里缺少判断");
            }

            // EvaluateSprites[0].Length - 1 equals level1_Length - 1, so this matches the same
            // step as the first test above.
            if (step == (EvaluateSprites[0].Length)- 1)
            {
                uIController.EvaluateImage.sprite = RightSide_Sprit;
            }
            else if (step == level2_Length-1)
            {
                uIController.EvaluateImage.sprite = LeftSide_Sprit;
            }
            else if(step == level5_Length-1)
            {
                uIController.EvaluateImage.sprite = Swipe_Sprit;
            }
        }
        else
        {
            uIController.SetNoviceEvaluate(false, null);
        }
    }

    /// <summary>
    /// Finds the group whose running-total range holds step and indexes into it with step minus the
    /// previous total. Example: step 5 lies in [4, 6), so it shows EvaluateSprites[2][1]. Negative
    /// steps show the first sprite, and steps of 13 or more leave the sprite unchanged.
    /// </summary>
    void UpdateEvaluateText()
    {
        if (step <= 0)
        {
            EvaluateUIImage.sprite = EvaluateSprites[0][0];
        }
        else if (step > 0 && step < level1_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[0][step];
        }
        else if (step >= level1_Length && step < level2_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[1][step-level1_Length];
        }
        else if(step >= level2_Length && step < level3_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[2][step - level2_Length];
        }
        else if (step >= level3_Length && step < level4_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[3][step - level3_Length];
        }else if (step >= level4_Length && step < level5_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[4][step-level4_Length];
        }
        else if(step >= level5_Length && step < level6_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[5][step - level5_Length];
        }else if(step >= level6_Length && step < level7_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[6][step - level6_Length];
        }else if(step >= level7_Length && step < level8_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[7][step - level7_Length];
        }else if(step >= level8_Length && step < level9_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[8][step - level8_Length];
        }else if(step >= level9_Length && step < level10_Length)
        {
            EvaluateUIImage.sprite = EvaluateSprites[9][step - level9_Length];
        }
    
        // Resizes the image to the new sprite's pixel size, since the sprites can differ in size.
        EvaluateUIImage.SetNativeSize();
    }

    /// <summary>
    /// Shows the card for the next step while gameplay waits: touch is disabled, the main game UI
    /// is hidden, and the novice UI is set with its second flag off from level 4 upward. The
    /// optional callback runs last.
    /// </summary>
    public void LoadNextlevelOrShowNextGuide(System.Action ActionCallback = null, int Level =1)
    {
        if (Level >= 4)
        {
            uIController.SetNoviceGameUI(true, false, true, true);
        }
        else
        {
            uIController.SetNoviceGameUI(true, true, true, true);
        }

        uIController.SetMainGameUI(false, true);
        uIController.SetNoviceEvaluate(false, null);
        EvaluateAnimation.Play(EvaluateMoveAniamtionforward);
        gameController.SetTouchActive(false);

        step++;
        UpdateEvaluateText();

        if(ActionCallback != null)
        {
            ActionCallback();
        }
    }
}
