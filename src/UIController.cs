using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's parts: the tutorial's (picture board panel, beat markers, Skip, sets count,
/// gesture hint), the main game's (level and score), and those of both (Pause, the in-game menu
/// with Play and Return, the leaderboard).
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject Skip;
    public GameObject Pause;
    public GameObject Return;
    public GameObject Play;
    public GameObject NoviceBG;
    public Text Countstext;
    public Image EvaluateImage;
    public GameObject EvaluatePanel;
    public GameObject InGameMenu;
    public Text LevelText;
    public Text ScoreText;
    public Text LeaderboardText;

    /// <summary>
    /// The panel behind the picture board; the board itself slides in and out.
    /// </summary>
    public void SetNoviceEvaluatePanel(bool show)
    {
        EvaluatePanel.SetActive(show);
    }

    /// <summary>
    /// The gesture hint with its animation: "dianji" tap, "huaping" swipe.
    /// </summary>
    public void SetNoviceEvaluate(bool show, string animationName)
    {
        EvaluateImage.gameObject.SetActive(show);
        if (show)
        {
            EvaluateImage.GetComponent<Animation>().Play(animationName);
        }
    }

    public void SetNoviceGameUI(bool showNoviceBG, bool showSkip, bool showCountstext, bool showPause)
    {
        NoviceBG.SetActive(showNoviceBG);
        Skip.SetActive(showSkip);
        Countstext.gameObject.SetActive(showCountstext);
        Pause.SetActive(showPause);
    }

    public void SetMainGameUI(bool showLevel, bool showScore)
    {
        LevelText.gameObject.SetActive(showLevel);
        ScoreText.gameObject.SetActive(showScore);
    }

    public void UpdateLevel(int level, int score)
    {
        LevelText.text = "Level " + level;
        ScoreText.text = score.ToString();
    }
}
