namespace ZoneRandomizer;

/// <summary>
/// The master's answer to a seed request.
/// </summary>
public struct SeedInfo
{
    public const string NetworkIdentity = "ZoneRandomizer.SeedInfo";

    public int Seed;
}

/// <summary>
/// A client's request for the master's seed.
/// </summary>
public struct RequestSeedInfo
{
    public const string NetworkIdentity = "ZoneRandomizer.RequestSeedInfo";
}
