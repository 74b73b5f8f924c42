/*
 * Keeps one shared table holding the latest score for each level, created on first request, and
 * adds up those scores on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreManger
{
    private static ScoreManger Instance;

    private Dictionary<int, int> GameScores = new Dictionary<int, int>();


    public static ScoreManger GetInstance()
    {
        if (Instance == null)
        {
            Instance = new ScoreManger();
        }
        return Instance;
    }

    public void Clear()
    {
        GameScores.Clear();
    }

    /// <summary>
    /// Saving a level again replaces its old score rather than adding to it, so level 3 saved with
    /// 50 and then 80 holds 80.
    /// </summary>
    public void SaveScore(int Level, int _Score)
    {
        if (GameScores.ContainsKey(Level))
        {
            GameScores[Level] = _Score;
        }
        else
        {
            GameScores.Add(Level, _Score);
        }
    }

    public int GetToatalScore()
    {
        // With no scores saved, the loop never runs and the total is 0.
        int Sum = 0;
        foreach (int _Level in GameScores.Keys)
        {
            Sum += GameScores[_Level];
        }
        return Sum;
    }
}
