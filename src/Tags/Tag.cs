/*
 * Tenant-scoped tag aggregate with a name, an optional description and a usage counter that
 * DecreaseUsageCount never takes below zero.
 */
using System;
using System.ComponentModel.DataAnnotations;
using JetBrains.Annotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Tags
{
    public class Tag : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        protected Tag()
        {
        }

        public Tag(
            Guid id,
            [NotNull] string name,
            int usageCount = 0,
            string description = null,
            Guid? tenantId = null
        )
        {
            Id = id;
            // The name must be non-blank and at most 512 characters, matching the StringLength
            // attribute; invalid input throws.
            Name = Check.NotNullOrWhiteSpace(name, nameof(name), 512);
            Description = description;
            UsageCount = usageCount;
            TenantId = tenantId;
        }

        public virtual Guid? TenantId { get; private set; }

        [StringLength(512)]
        public virtual string Name { get; private set; }

        [StringLength(1024)]
        public virtual string Description { get; protected set; }

        public virtual int UsageCount { get; protected internal set; }

        public virtual void IncreaseUsageCount(int number = 1)
            => UsageCount += number;

        /// <summary>
        /// Clamps at zero: a count of 3 decreased by 5 becomes 0, while 5 decreased by 2 becomes 3;
        /// a count already at or below zero is left unchanged.
        /// </summary>
        public virtual void DecreaseUsageCount(int number = 1)
        {
            if (UsageCount <= 0)
            {
                return;
            }

            if (UsageCount - number <= 0)
            {
                UsageCount = 0;
                return;
            }

            UsageCount -= number;
        }
        public virtual void SetName(string name)
        {
            // Rejects null or whitespace names by throwing; this call passes no length limit.
            Name = Check.NotNullOrWhiteSpace(name, nameof(name));
        }
        public virtual void SetDescription(string description)
        {
            Description = description;
        }
    }
}
