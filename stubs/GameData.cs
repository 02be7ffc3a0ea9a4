// Stand-in for the game's data: a zone's generation values and the datablocks, which are
// null until the game's data is loaded.
namespace GameData;

public class ExpeditionZoneData
{
    public int LocalIndex;
    public int SubSeed;
    public int MarkerSubSeed;
    public int LightsSubSeed;
    public uint LightSettings;
    public uint ConsumableDistributionInZone;
    public float WeaponAmmoMulti;
    public float HealthMulti;
    public float ToolAmmoMulti;
}

public class GameDataBlockBase<T> where T : GameDataBlockBase<T>
{
    public static List<T> Blocks;

    public uint persistentID;

    public static List<T> GetAllBlocks() => Blocks;
}

public class LightSettingsDataBlock : GameDataBlockBase<LightSettingsDataBlock>;

public class ConsumableDistributionDataBlock : GameDataBlockBase<ConsumableDistributionDataBlock>;
