/*
 * Tests data classes and stores: managers reached through GetInstance or getInstance, level tables
 * filled by InitConfig, SQLite-backed services and the log file. The database checks open a second
 * connection on the service's own file, so they see what was written rather than the service's
 * objects. Tests either clear what they use first (Clear, DeletePlayer) or work relative to values
 * already stored, as the best-score test does.
 */
using System.Collections.Generic;
using System.IO;
using belvolor.LogSystem;
using SQLite;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievement data, score totals, level tables, the stored player profile and best score, and the
/// log file.
/// </summary>
public class DataTests
{
    /// <summary>
    /// Builds a chart of one bar, with one Notes entry for each row string, in the order given.
    /// </summary>
    static NoteData Chart(params string[] rows)
    {
        var chart = new NoteData();
        chart.bars.Add(new List<Notes>());
        foreach (string row in rows)
        {
            chart.bars[0].Add(new Notes { NotesValue = row });
        }
        return chart;
    }

    [Fact]
    public void AchievementsCountThrowsAndKeepResults()
    {
        AchievementManager achievements = AchievementManager.GetInstance();
        achievements.ComputerThrowObjectCount(901, Chart("000502", "202000", "000000", "103104", "600700"));
        achievements.ComputerThrowObjectCount(901, Chart("101101"));
        // Level -1 is expected to be skipped; the ContainsKey check below shows nothing is stored
        // under it.
        achievements.ComputerThrowObjectCount(-1, Chart("101101"));

        Assert.Equal(2, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.Grenade));
        Assert.Equal(2, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.gemstone));
        Assert.Equal(1, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.puffer));
        Assert.Equal(1, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.Asquid));
        Assert.Equal(0, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.Tortoise));
        // PrefabEnum.Null gives -1 rather than a count.
        Assert.Equal(-1, achievements.GetObjectCountWidthType(901, GameConfig.PrefabEnum.Null));
        Assert.False(achievements.throwObjects.ContainsKey(-1));
        // An unknown level throws KeyNotFoundException rather than returning 0.
        Assert.Throws<KeyNotFoundException>(() => achievements.GetObjectCountWidthType(902, GameConfig.PrefabEnum.Bomb));

        var second = new HitData();
        achievements.SavaHitDats(901, new HitData());
        achievements.SavaHitDats(901, second);
        achievements.SavaHitDats(-1, new HitData());
        // A second save for a level replaces the first and stamps the level number on the saved
        // object.
        Assert.Same(second, achievements.HitDatas[901]);
        Assert.Equal(901, second.Level);
        Assert.False(achievements.HitDatas.ContainsKey(-1));

        // Calling InitAchs twice still leaves 8 entries, so a repeat does not add duplicates.
        achievements.InitAchs();
        achievements.InitAchs();
        Assert.Equal(8, achievements.Achs.Count);
        Assert.Equal(-1, achievements.Achs[4].NeedHitBomb);
    }

    [Fact]
    public void BeatValuesSplitIntoSixDigits()
    {
        BeatData beat = GameController.AnalysisBeatValue(102000);
        Assert.Equal(new[] { 1, 0, 2, 0, 0, 0 }, new[] { beat.LeftBodyType, beat.LeftLeapPosAndCount, beat.LeftFlyTime, beat.RightBodyType, beat.RightLeapPosAndCount, beat.RightFlyTime });
        // 513 reads as 000513: missing leading digits count as 0, so the left side is all zero. As
        // 102000 shows, the first three digits are the left side and the last three the right.
        beat = GameController.AnalysisBeatValue(513);
        Assert.Equal(new[] { 0, 0, 0, 5, 1, 3 }, new[] { beat.LeftBodyType, beat.LeftLeapPosAndCount, beat.LeftFlyTime, beat.RightBodyType, beat.RightLeapPosAndCount, beat.RightFlyTime });
    }

    [Fact]
    public void ScoresCountEachLevelOnce()
    {
        ScoreManger scores = ScoreManger.GetInstance();
        scores.Clear();
        Assert.Equal(0, scores.GetToatalScore());
        scores.SaveScore(1, 10);
        scores.SaveScore(2, 5);
        // A second score for level 1 replaces the first even though it is lower: 3 + 5 = 8, not
        // 18.
        scores.SaveScore(1, 3);
        Assert.Equal(8, scores.GetToatalScore());
        scores.Clear();
        Assert.Equal(0, scores.GetToatalScore());
    }

    [Fact]
    public void LevelTables()
    {
        var main = new LevelConfig();
        main.InitConfig();
        var novice = new NoviceLevelConfig();
        novice.InitConfig();
        var menu = new MenuLevelConfig();
        menu.InitConfig();

        Assert.Equal(12, main.GetLevelCount());
        Assert.Equal(10, novice.GetLevelCount());
        Assert.Equal("MenuSong", menu.GetLevelDataWitchLevel(1).SongName);
        Assert.Equal(0.35f, main.GetLevelDataWitchLevel(10).Volume);
        Assert.Equal(-1, main.GetLevelDataWitchLevel(12).InMainGameLevel);
        int[] mainLevels = { 4, 7, 10 };
        for (int level = 1; level <= 10; level++)
        {
            LevelData data = novice.GetLevelDataWitchLevel(level);
            // The mapping is novice 4 to main 1, 7 to 2 and 10 to 3. For any other level IndexOf
            // gives -1, so inMain is 0 and the level must loop.
            int inMain = System.Array.IndexOf(mainLevels, level) + 1;
            Assert.Equal(inMain == 0, data.isLoop);
            Assert.Equal(inMain == 0 ? -1 : inMain, data.InMainGameLevel);
            Assert.Equal(inMain == 0 ? 2 : 0, data.UnitCellCount);
            if (inMain > 0)
            {
                Assert.Equal(main.GetLevelDataWitchLevel(inMain).SongName, data.SongName);
            }
        }
        // Level 11, past the novice table, still gives a LevelData, neither looping nor tied to a
        // main level.
        LevelData past = novice.GetLevelDataWitchLevel(11);
        Assert.False(past.isLoop);
        Assert.Equal(-1, past.InMainGameLevel);
    }

    /// <summary>
    /// Reads the service's private _connection by reflection and opens a new connection on the same
    /// database file. The caller disposes of it.
    /// </summary>
    static SQLiteConnection Reopen(object service)
    {
        var connection = (SQLiteConnection)service.GetType().GetField("_connection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(service);
        return new SQLiteConnection(connection.DatabasePath);
    }

    /// <summary>
    /// Runs Helpers.Scene only while Application.temporaryCachePath is still empty. The database
    /// tests then get the same folder state whichever test runs first.
    /// </summary>
    static void Folders()
    {
        if (Application.temporaryCachePath == "")
        {
            Helpers.Scene();
        }
    }

    [Fact]
    public void PlayerProfileIsStoredInOneRow()
    {
        Folders();
        DataServicePlayer players = DataServicePlayer.getInstance();
        players.DeletePlayer();
        // After deletion there is no player, and null also counts as not logged in.
        Assert.False(DataServicePlayer.IsPlayerLogin(players.GetPlayer()));
        Assert.False(DataServicePlayer.IsPlayerLogin(null));

        players.UpdatePlayer(new PlayerBean { username = "ann" });
        players.UpdatePlayer(new PlayerBean { username = "bob" });
        players.UpdateTotalScore(120);
        players.UpdateExp(7);
        players.UpdatePveLevel(4);
        players.UpdatePvpLevel(2);
        players.UpdateGender(1);
        players.UpdateAvatarStyle("red");
        players.UpdateGold(30);
        // A gold value of -1 is expected to leave the stored 30 in place.
        players.UpdateGold(-1);
        players.UpdateFirstChargeStatus(true);
        Assert.True(DataServicePlayer.IsPlayerLogin(players.GetPlayer()));

        using (SQLiteConnection db = Reopen(players))
        {
            // Both UpdatePlayer calls leave a single row, holding the second username.
            PlayerBean stored = Assert.Single(db.Table<PlayerBean>().ToList());
            Assert.Equal(new object[] { "bob", 120, 7, 4, 2, 1, "red", 30, true },
                new object[] { stored.username, stored.totalScore, stored.exp, stored.level, stored.pvpLevel, stored.gender, stored.style, stored.gold, stored.firstCharge });
            // The level field holds the PvE level, and raw SQL shows it stored in the pveLevel
            // column of the Player table.
            Assert.Equal(4, db.ExecuteScalar<int>("select pveLevel from Player"));
        }

        players.DeletePlayer();
        using (SQLiteConnection db = Reopen(players))
        {
            Assert.Equal(0, db.Table<PlayerBean>().Count());
        }
    }

    [Fact]
    public void BestScoreIsKept()
    {
        Folders();
        DataServiceScore scores = DataServiceScore.getInstance();
        // Starting above whatever best score is already stored keeps the test valid across earlier
        // runs.
        int best = scores.GetBestScore() + 1000;
        scores.SaveScore(best);
        // A lower score must not replace the best, and the table keeps a single row.
        scores.SaveScore(best - 10);
        Assert.Equal(best, scores.GetBestScore());
        using (SQLiteConnection db = Reopen(scores))
        {
            Assert.Equal(best, Assert.Single(db.Table<Score>().ToList()).bestScore);
        }
    }

    [Fact]
    public void LogFileIsWrittenAndReadBackFirst()
    {
        // Only this test touches LogManager, so its path is read from the folder set here.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        string file = Path.Combine(Application.persistentDataPath, "log.txt");
        File.WriteAllText(file, "earlier\r\n");
        // LogManager joins its path with '/', compared here as text, while the file itself is
        // written through Path.Combine.
        Assert.Equal(Application.persistentDataPath + "/log.txt", LogManager.path);
        // Empties the log buffer so only this test's three messages are written.
        LogManager.sb.Clear();

        Helpers.Log(() =>
        {
            LogManager.OnLog("one");
            LogManager.OnLogWarning("two");
            LogManager.OnLogError("three");
        });
        LogManager.WriteLogToFile();

        // The earlier line stays first and the three messages follow in order. The final empty
        // string shows one more line break after the last message.
        Assert.Equal(new[] { "earlier", "one", "two", "three", "" }, File.ReadAllLines(file));
    }
}
