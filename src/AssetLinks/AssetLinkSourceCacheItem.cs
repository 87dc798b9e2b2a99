using Jalrinix.AssetManagement.AssetLinks;
using System;

namespace Jalrinix.AssetManagement.AssetLinks
{
   /// <summary>
   /// Cached copy of an AssetLinkSource, kept as plain settable properties so it can be serialized.
   /// </summary>
   public class AssetLinkSourceCacheItem
    {
        public Guid Id { get; set; }
        public virtual Guid? TenantId { get; set; }
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual string Icon { get; set; }
        public virtual string ClientName { get; set; }
        public virtual string Url { get; set; }
        public virtual bool IsEnabled { get; set; }
        /// <summary>
        /// Icon and IsEnabled are passed on, so the rebuilt entity keeps the icon and enabled state.
        /// </summary>
        public virtual AssetLinkSource ToEntity()
        {
            return new AssetLinkSource(Id, Name, ClientName, Url, Description,TenantId) { Icon = Icon }.SetIsEnabled(IsEnabled);
        }
    }
}
