/*
 * Models a fully audited, tenant-scoped, named and sortable group of extra-property column names
 * for one asset business, which defaults to Maintain. Members are child entities keyed by the
 * group id and a column name. AddMember and RemoveMember change that set and return the group so
 * calls can be chained.
 */
using Jalrinix.AssetManagement.Assets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetExtraPropertyGroups
{
    public class AssetExtraPropertyGroup : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public AssetExtraPropertyGroup()
        {
            // The parameterless constructor also creates Members, so a group is never left with a
            // null collection.
            Members = new Collection<AssetExtraPropertyGroupMember>();
        }

        public AssetExtraPropertyGroup(Guid id,
            string name,
            AssetBusiness business = AssetBusiness.Maintain,
            string description = null,
            int sort = 0,
            Guid? tenantId = null)
            : base(id)
        {
            Name = name;
            Description = description;
            Sort = sort;
            TenantId = tenantId;
            Business = business;
            Members = new Collection<AssetExtraPropertyGroupMember>();
        }
        public virtual Guid? TenantId { get; private set; }
        [Required]
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual int Sort { get; set; } 
        public virtual AssetBusiness Business { get; set; }
        public virtual ICollection<AssetExtraPropertyGroupMember> Members { get; private set; }
        public virtual AssetExtraPropertyGroup AddMember(string columnName)
        {
            // A column name that is already present is skipped, so adding it twice leaves one
            // member. The comparison is case-sensitive: "Code" and "code" become two members.
            if (!Members.Any(x => x.ColumnName == columnName))
            {
                // The member takes this group's Id, so that Id must be set, as the id constructor
                // does, before members are added.
                Members.Add(new AssetExtraPropertyGroupMember(Id, columnName));
            }
            return this;
        }
        public virtual AssetExtraPropertyGroup RemoveMember(string columnName)
        {
            // Removes every member with that name; a name that is not present is simply ignored.
            Members.RemoveAll(x => x.ColumnName == columnName);
            return this;
        }
    }
}
