/*
 * Pairs an asset with its AssetExtraProperty so both travel as one value; both properties are
 * settable and may be null.
 */
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetWithDetail
    {
        public AssetWithDetail()
        {
            
        }

        public AssetWithDetail(Asset asset, AssetExtraProperty extraProperty)
        {
            Asset = asset;
            ExtraProperty = extraProperty;
        }

        public Asset Asset { get; set; }
        
        public AssetExtraProperty ExtraProperty { get; set; }
    }
}
