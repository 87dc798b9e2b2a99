/*
 * Options that list the adscriptions to seed, keyed by Key. Data starts as an empty list.
 */
using System.Collections.Generic;

namespace Jalrinix.AssetManagement.AssetAdscriptions.DataSeed;

public class AssetAdscriptionDescriptor
{
    public string Key { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}

public class AssetAdscriptionOptions
{
    public List<AssetAdscriptionDescriptor> Data { get; set; } = new();
}
