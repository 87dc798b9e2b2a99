/*
 * Cached copy of a tag; ToTagEntity builds a new, detached Tag through the validating public
 * constructor, so a blank cached name throws.
 */
using System;

namespace Jalrinix.AssetManagement.Tags
{
    public class TagCacheItem
    {
        public Guid Id { get; set; }

        public virtual Guid? TenantId { get; set; }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual int UsageCount { get; set; }

        public virtual Tag ToTagEntity()
            => new Tag(Id, Name, UsageCount, Description, TenantId);
    }
}
