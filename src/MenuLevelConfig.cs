/// <summary>
/// Registers a single level 1 entry for the menu song at volume 0.8 and sets no G values.
/// </summary>
public class MenuLevelConfig : BaseConfig
{
    public MenuLevelConfig()
    {

    }

    public override void InitConfig()
    {
        LevelData temp = new LevelData();
        temp.Level = 1;
        temp.SongName = "MenuSong";
        temp.SmName = "MenuSong";
        temp.Volume = 0.8f;
        Config.Add(temp.Level, temp);
    }
}
