/*
 * Pairs a storage place string with a count.
 */
namespace Jalrinix.AssetManagement.Assets.Models
{
    public  class AssetCountByPositionModel
    {
        public string PlaceOfStorage { get; set; }

        public int Count { get; set; }
    }
}
