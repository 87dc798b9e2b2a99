/*
 * Seeding settings: the host category entries and a switch that gates host seeding.
 */
using System.Collections.Generic;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetCategoryOptions
    {
        public List<AssetCategoryData> AssetCategories { get; set; }

        public bool IsEnabledInit { get; set; }

        public AssetCategoryOptions()
        {
            AssetCategories = new List<AssetCategoryData>();
            // Host seeding is on unless configuration turns it off.
            IsEnabledInit = true;
        }
    }
}
