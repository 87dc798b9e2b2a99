/*
 * Links a column name to its group as a child entity whose identity is the pair GroupId and
 * ColumnName, which GetKeys returns in that order.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.AssetExtraPropertyGroups
{
    public class AssetExtraPropertyGroupMember : Entity
    {
        private AssetExtraPropertyGroupMember()
        {

        }

        public AssetExtraPropertyGroupMember(Guid groupId, string columnName)
        {
            GroupId = groupId;
            ColumnName = columnName;
        }
        public virtual Guid GroupId { get; set; }
        public virtual string ColumnName { get; set; }
        public override object[] GetKeys()
        {
            return new object[] { GroupId, ColumnName };
        }
    }
}
