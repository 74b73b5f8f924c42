/*
 * Stores one player record and one best-score record on the device, each in its own SQLite file
 * under Application.temporaryCachePath. PlayerBean and Score are the mapped rows.
 * DataServicePlayer and DataServiceScore are lazily created singletons that open their file,
 * create the table, and load the single row or insert a blank one. Field updates write one column
 * by raw SQL, then set the same value on the cached object, so later reads through GetPlayer see
 * it without another query.
 */
using System;
using UnityEngine;
using SQLite4Unity3d;

[Serializable, Table("Player")]
public class PlayerBean
{
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }
    public string username { get; set; }
    public string password { get; set; }
    public string token { get; set; }

    public string loginType
    {
        get;
        set;
    }

    public string imei { get; set; }
    public string social_id { get; set; }
    public int uid { get; set; }
    public string language { get; set; }
    public int gender { get; set; }
    public string avatarUrl { get; set; }
    public string style { get; set; }
    public bool isVip { get; set; }
    /// <summary>
    /// The property names differ from the stored columns: level is kept as pveLevel and gold as
    /// coinsCount, and the raw SQL below uses the column names.
    /// </summary>
    [Column("pveLevel")]
    public int level { get; set; }
    public int exp { get; set; }
    public float progress { get; set; }
    [Column("coinsCount")]
    public int gold { get; set; }
    public int totalScore { get; set; }
    public int pvpLevel { get; set; }
    public bool firstCharge { get; set; } //是否是第一次充值 如果是第一次充值，解锁midi

    public override string ToString()
    {
        return "Id: " + id + ", userName: " + username + ", password: " + password + ", token: " + token +
               "\nloginType: " + loginType + ", imei: " + imei + ", password: " + password + ", socialId: " + social_id +
               "\nuid: " + uid + ", language: " + language + ", gender: " + gender + ", style: " + style +
               "\navatarUrl: " + avatarUrl +
               "\nisVip: " + isVip + ", pvpLevel: " + pvpLevel + ", exp: " + exp + ", coinsCount: " + gold +
               "\ntotalScore: " + totalScore + ", pvpLevel:" + pvpLevel + ", fistCharge:" + firstCharge;
    }
}

[Serializable]
public class Score
{
    [AutoIncrement, PrimaryKey]
    public int id { get; set; }

    public int bestScore { get; set; }

    public override string ToString()
    {
        return "Id: " + id + ", userName: " + bestScore;
    }
}

public class DataServicePlayer
{
    /// <summary>
    /// Cached copy of the one player row; null after DeletePlayer until the next GetPlayer.
    /// </summary>
    private PlayerBean _player;
    private SQLiteConnection _connection;
    private static DataServicePlayer _instance;

    /// <summary>
    /// Because GetPlayer runs here, a blank player row exists as soon as the instance is first
    /// built.
    /// </summary>
    private DataServicePlayer()
    {
        var dataBasename = "PlayerTable.db";
        var filepath = string.Format("{0}/{1}", Application.temporaryCachePath, dataBasename);
        _connection = new SQLiteConnection(filepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        _connection.CreateTable<PlayerBean>();
        _player = GetPlayer();
    }

    public static DataServicePlayer getInstance()
    {
        if (_instance == null)
        {
            _instance = new DataServicePlayer();
        }

        return _instance;
    }

    //创建角色， 更新角色， 有则更新， 没有则创建
    public void UpdatePlayer(PlayerBean player)
    {
        if (player == null)
        {
            return;
        }

        // The table is kept to one row: when a row exists, the argument takes its id so Update
        // overwrites that row; the Insert branch is reached after DeletePlayer has emptied the
        // table.
        if (_connection.Table<PlayerBean>().Count() == 0)
        {
            _connection.Insert(player);
        }
        else
        {
            player.id = _connection.Table<PlayerBean>().First().id;
            _connection.Update(player);
        }

        // The caller's object becomes the cache, so later changes the caller makes to it show
        // through GetPlayer.
        _player = player;
    }

    public PlayerBean GetPlayer()
    {
        if (_player == null)
        {
            if (_connection.Table<PlayerBean>().Count() == 0)
            {
                var newPlayer = new PlayerBean();
                _connection.Insert(newPlayer);
            }

            _player = _connection.Table<PlayerBean>().First();
        }

        return _player;
    }

    //删除角色
    public void DeletePlayer()
    {
        // After this, the next GetPlayer inserts a fresh blank row with a new auto-increment id.
        if (_connection.Table<PlayerBean>().Count() > 0)
        {
            _connection.DeleteAll<PlayerBean>();
        }

        _player = null;
    }

    public void UpdateTotalScore(int totalScore)
    {
        // When the cache is null, the SQL is skipped and GetPlayer inserts a blank row, so the
        // value is set only on the cached object and not stored; the other Update methods follow
        // the same pattern.
        if (_player != null)
        {
            string sql1 = "update Player set totalScore = ? where Id = ?";
            _connection.Execute(sql1, new object[] { totalScore, _player.id });
        }

        GetPlayer().totalScore = totalScore;
    }

    public void UpdateExp(int exp)
    {
        if (_player != null)
        {
            string sql1 = "update Player set exp = ? where Id = ?";
            _connection.Execute(sql1, new object[] { exp, _player.id });
        }

        GetPlayer().exp = exp;
    }

    public void UpdatePveLevel(int level)
    {
        if (_player != null)
        {
            string sql1 = "update Player set pveLevel = ? where Id = ?";
            _connection.Execute(sql1, new object[] { level, _player.id });
        }

        GetPlayer().level = level;
    }

    public void UpdatePvpLevel(int level)
    {
        if (_player != null)
        {
            string sql1 = "update Player set pvpLevel = ? where Id = ?";
            _connection.Execute(sql1, new object[] { level, _player.id });
        }

        GetPlayer().pvpLevel = level;
    }

    public void UpdateGender(int num)
    {
        if (_player != null)
        {
            string sql1 = "update Player set gender = ? where Id = ?";
            _connection.Execute(sql1, new object[] { num, _player.id });
        }

        GetPlayer().gender = num;
    }

    public void UpdateAvatarStyle(string style)
    {
        if (_player != null)
        {
            string sql1 = "update Player set style = ? where Id = ?";
            _connection.Execute(sql1, new object[] { style, _player.id });
        }

        GetPlayer().style = style;
    }

    public void UpdateGold(int gold)
    {
        // A gold value of -1 leaves both the stored row and the cached object unchanged.
        if (gold == -1)
        {
            return;
        }

        if (_player != null)
        {
            string sql1 = "update Player set coinsCount = ? where Id = ?";
            _connection.Execute(sql1, new object[] { gold, _player.id });
        }

        GetPlayer().gold = gold;
    }

    public void UpdateFirstChargeStatus(bool charged)
    {
        // The value false is only logged; it is still written.
        if (!charged)
        {
            Debug.Log("Are You Sure to set unlock midi to false???????");
        }

        if (_player != null)
        {
            string sql1 = "update Player set firstCharge = ? where Id = ?";
            //True = 1, False = 0
            _connection.Execute(sql1, new object[] { charged, _player.id });
        }

        GetPlayer().firstCharge = charged;
    }


    //判断玩家是否登录
    public static bool IsPlayerLogin(PlayerBean player)
    {
        if (player == null)
        {
            return false;
        }

        // The blank row made by GetPlayer has no username, so it counts as not logged in.
        return player.username != null && player.username != string.Empty;
    }
}

public class DataServiceScore : BaseDatabase
{
    private Score _score;
    private SQLiteConnection _connection;
    private static DataServiceScore _instance;

    private DataServiceScore()
    {
        var dataBasename = "ScoreTable.db";
        var filepath = string.Format("{0}/{1}", Application.temporaryCachePath, dataBasename);
        _connection = new SQLiteConnection(filepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        _connection.CreateTable<Score>();
        // The blank row inserted here starts with bestScore 0.
        _score = GetScore();
    }

    public static DataServiceScore getInstance()
    {
        if (_instance == null)
        {
            _instance = new DataServiceScore();
        }

        return _instance;
    }

    public Score GetScore()
    {
        if (_score == null)
        {
            if (_connection.Table<Score>().Count() == 0)
            {
                var newScore = new Score();
                _connection.Insert(newScore);
            }

            _score = _connection.Table<Score>().First();
        }

        return _score;
    }

    /// <summary>
    /// Keeps the best score: a lower one leaves the stored row as it is.
    /// </summary>
    public void SaveScore(int score)
    {
        // GetScore loads or creates the row before the comparison; with a best of 120, a score of
        // 120 writes nothing and a score of 150 updates the row.
        if (score > GetScore().bestScore)
        {
            _score.bestScore = score;
            _connection.Update(_score);
        }
    }

    public int GetBestScore()
    {
        return GetScore().bestScore;
    }
}
