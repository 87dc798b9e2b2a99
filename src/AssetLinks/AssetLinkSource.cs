/*
 * Describes an external, tenant-scoped source that asset links point to: a required name, plus an
 * optional client name, URL, icon and description. Both constructors start a source as enabled.
 * The client name and enabled state change only through their setter methods, which return the
 * source for chaining.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public class AssetLinkSource : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public AssetLinkSource(
            Guid id,
            string name,
            string clientName = null,
            string url = null,
            string description = null,
            Guid? tenantId = null)
            : base(id)
        {
            // Check.NotNull throws on a null name, but an empty string passes.
            Name = Check.NotNull(name, nameof(name));
            Description = description;
            TenantId = tenantId;
            ClientName = clientName;
            Url = url;
            IsEnabled = true;
        }

        private AssetLinkSource()
        {
            IsEnabled = true;
        }

        public virtual Guid? TenantId { get; private set; }
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual string Icon { get; set; }
        public virtual string ClientName { get; private set; }
        public virtual AssetLinkSource SetClientName(string clientName)
        {
            ClientName = clientName;
            return this;
        }
        /// <summary>
        /// The Url attribute only takes effect when validation is run; the constructor assigns url
        /// without checking it.
        /// </summary>
        [Url]
        public virtual string Url { get; set; }
        public virtual bool IsEnabled { get; private set; }
        public virtual AssetLinkSource SetIsEnabled(bool isEnabled)
        {
            IsEnabled = isEnabled;
            return this;
        }
    }
}
