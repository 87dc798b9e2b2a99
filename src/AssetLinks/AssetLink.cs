/*
 * Records a fully audited link from an asset to a data key held by an external link source, with
 * an optional remark. AssetId, SourceId and DataKey are fixed once constructed, and Source is the
 * navigation to that AssetLinkSource.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;

namespace Jalrinix.AssetManagement.AssetLinks
{
    public class AssetLink : FullAuditedAggregateRoot<Guid>
    {
        public AssetLink()
        {

        }

        public AssetLink(Guid id, Guid assetId, Guid sourceId, string dataKey, string remark = null) : base(id)
        {
            AssetId = assetId;
            DataKey = dataKey;
            SourceId = sourceId;
            Remark = remark;
        }

        public virtual Guid AssetId { get; private set; }
        public virtual string DataKey { get; private set; }

        public virtual string Remark { get; set; }

        public virtual Guid SourceId { get; private set; }
        public virtual AssetLinkSource Source { get; set; }
    }
}
