/// <summary>
/// Fills the inherited Config table with twelve fixed entries keyed by level number, from 1 to 12
/// in order. Each entry uses the same string for SongName and SmName and sets Volume and six G
/// values. Volume is 0.7 for every level except level 10, which uses 0.35. GVertical_1 runs from
/// 1700 at level 1 to 2800 at level 12, though not steadily: level 7 drops back to 1900.
/// GHorizontal_1 is 1000 for every level except level 5, which uses 1200. No entry sets
/// UnitCellCount, UnitCount, isLoop or InMainGameLevel. The first three entries are repeated with
/// the same values at levels 4, 7 and 10 of NoviceLevelConfig.
/// </summary>
public class LevelConfig : BaseConfig
{
    public LevelConfig()
    {
        
    }

    public override void InitConfig()
    {
        LevelData temp = new LevelData();
        temp.Level = 1;
        temp.SongName = "Sugar";
        temp.SmName = "Sugar";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1700;
        temp.GVertical_2 = 1100;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 2;
        temp.SongName = "Beautiful Dreamer";
        temp.SmName = "Beautiful Dreamer";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1900;
        temp.GVertical_2 = 1000;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 3;
        temp.SongName = "Pop_03";
        temp.SmName = "Pop_03";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1950;
        temp.GVertical_2 = 1200;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 200;
        temp.GHorizontal_4 = 500;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 4;
        temp.SongName = "Rainbow Cloud";
        temp.SmName = "Rainbow Cloud";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2100;
        temp.GVertical_2 = 1100;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1200;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 550;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 5;
        temp.SongName = "Fractal";
        temp.SmName = "Fractal";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2300;
        temp.GVertical_2 = 1100;
        temp.GHorizontal_1 = 1200;
        temp.GHorizontal_2 = 1200;
        temp.GHorizontal_3 = 700;
        temp.GHorizontal_4 = 500;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 6;
        temp.SongName = "Joy Mood";
        temp.SmName = "Joy Mood";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2300;
        temp.GVertical_2 = 1400;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 7;
        temp.SongName = "Shooting01";
        temp.SmName = "Shooting01";
        temp.GVertical_1 = 1900;
        temp.GVertical_2 = 1400;
        temp.Volume = 0.7f;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 8;
        temp.SongName = "Remix2";
        temp.SmName = "Remix2";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2000;
        temp.GVertical_2 = 1100;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 9;
        temp.SongName = "Follow My Step";
        temp.SmName = "Follow My Step";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2700;
        temp.GVertical_2 = 1600;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1500;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 800;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 10;
        temp.SongName = "Fizzle_Pop";
        temp.SmName = "Fizzle_Pop";
        temp.GVertical_1 = 2500;
        temp.GVertical_2 = 1700;
        temp.Volume = 0.35f;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 700;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 11;
        temp.SongName = "CandyLand";
        temp.SmName = "CandyLand";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2700;
        temp.GVertical_2 = 1800;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 12;
        temp.SongName = "0EuroBGM2";
        temp.SmName = "0EuroBGM2";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2800;
        temp.GVertical_2 = 1700;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1700;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 700;
        Config.Add(temp.Level, temp);
    }
}
