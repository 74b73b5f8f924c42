/// <summary>
/// Holds PrefabEnum, numbering prefab kinds upward from Null at zero.
/// </summary>
public class GameConfig
{
    public enum PrefabEnum
	{
		Null=0,
		gemstone,
		Grenade,
		Tortoise,
		watermelon,
		Bomb,
		puffer,
		Asquid,
        Blood,
    }

}
