/*
 * One configured category entry, naming its adscription and its parent by code.
 */
namespace Jalrinix.AssetManagement.Assets
{
    public class AssetCategoryData
    {
        public string Adscription { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Null or empty marks a root entry where host seeding starts.
        /// </summary>
        public string ParentCategoryCode { get; set; }

        public string CategoryCode { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }
    }
}
