/// <summary>
/// Fills the inherited Config table with ten entries keyed by level number 1 to 10. Training songs
/// are grouped in runs of two or three, and each run is followed by one main-game song. Training
/// entries set UnitCellCount 2, UnitCount 1 and isLoop true. Levels 4, 7 and 10 copy the song names
/// and G values of LevelConfig levels 1, 2 and 3. Those three levels set isLoop false and set
/// InMainGameLevel to that level number. Every entry uses volume 0.7 except level 8, which uses
/// 0.35.
/// </summary>
public class NoviceLevelConfig : BaseConfig
{
    public NoviceLevelConfig()
    {

    }

    public override void InitConfig()
    {
        LevelData temp = new LevelData();
        temp.Level = 1;
        temp.SongName = "Train01_1";
        temp.SmName = "Train01_1";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2000;
        temp.GVertical_2 = 700;

        temp.GHorizontal_1 = 1300;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 550;
        temp.GHorizontal_4 = 550;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 2;
        temp.SongName = "Train01_2";
        temp.SmName = "Train01_2";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2200;
        temp.GVertical_2 = 900;
        temp.GHorizontal_1 = 1300;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 550;
        temp.GHorizontal_4 = 550;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 3;
        temp.SongName = "Train01_3";
        temp.SmName = "Train01_3";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2200;
        temp.GVertical_2 = 900;

        temp.GHorizontal_1 = 1300;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 550;
        temp.GHorizontal_4 = 550;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 4;
        temp.SongName = "Sugar";
        temp.SmName = "Sugar";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1700;
        temp.GVertical_2 = 1100;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;

        temp.isLoop = false;
        temp.InMainGameLevel = 1;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 5;
        temp.SongName = "Train02_1";
        temp.SmName = "Train02_1";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2200;
        temp.GVertical_2 = 900;
        temp.GHorizontal_1 = 1300;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 550;
        temp.GHorizontal_4 = 550;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 6;
        temp.SongName = "Train02_2";
        temp.SmName = "Train02_2";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2200;
        temp.GVertical_2 = 900;
        temp.GHorizontal_1 = 1300;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 550;
        temp.GHorizontal_4 = 550;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 7;
        temp.SongName = "Beautiful Dreamer";
        temp.SmName = "Beautiful Dreamer";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1900;
        temp.GVertical_2 = 1000;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;

        temp.isLoop = false;
        temp.InMainGameLevel = 2;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 8;
        temp.SongName = "Train03_1";
        temp.SmName = "Train03_1";
        temp.GVertical_1 = 2100;
        temp.GVertical_2 = 800;
        temp.Volume = 0.35f;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 9;
        temp.SongName = "Train03_2";
        temp.SmName = "Train03_2";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 2000;
        temp.GVertical_2 = 700;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 600;
        temp.GHorizontal_4 = 600;

        temp.UnitCellCount = 2;
        temp.UnitCount = 1;
        temp.isLoop = true;
        Config.Add(temp.Level, temp);

        temp = new LevelData();
        temp.Level = 10;
        temp.SongName = "Pop_03";
        temp.SmName = "Pop_03";
        temp.Volume = 0.7f;
        temp.GVertical_1 = 1950;
        temp.GVertical_2 = 1200;
        temp.GHorizontal_1 = 1000;
        temp.GHorizontal_2 = 1300;
        temp.GHorizontal_3 = 200;
        temp.GHorizontal_4 = 500;

        temp.isLoop = false;
        temp.InMainGameLevel = 3;
        Config.Add(temp.Level, temp);
    }
    
}
