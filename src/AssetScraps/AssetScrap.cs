/*
 * Tracks one scrap run over a set of assets, with a status that defaults to Draft and an optional
 * workflow instance id. Scrap marks one listed asset as scrapped. Once every asset in the run is
 * scrapped, it moves the run's status to Template.
 */
using Jalrinix.AssetManagement.Assets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.AssetScraps
{
    public class AssetScrap : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        public AssetScrap()
        {
            Assets = new Collection<Asset>();
        }

        public AssetScrap(
            Guid id,
            string name,
            AssetScrapStatus status = AssetScrapStatus.Draft,
            Guid? tenantId = null)
        {
            Id = id;
            TenantId = tenantId;
            // Check.NotNull throws on a null name, so a run built with this constructor always has
            // a name.
            Name = Check.NotNull(name, nameof(name));
            Status = status;
            Assets = new Collection<Asset>();
        }

        public virtual Guid? TenantId { get; set; }

        public virtual string Name { get; set; }

        public virtual Guid? WorkFlowInstanceId { get; private set; }

        public virtual AssetScrap SetWorkFlowInstanceId(Guid? workFlowInstanceId)
        {
            WorkFlowInstanceId = workFlowInstanceId;
            return this;
        }

        public virtual AssetScrapStatus Status { get; set; }

        public virtual AssetScrap SetStatus(AssetScrapStatus status)
        {
            Status = status;
            return this;
        }

        public virtual ICollection<Asset> Assets { get; set; }

        public virtual AssetScrap Scrap(Guid assetId)
        {
            // Only assets already in this run's Assets collection can be scrapped.
            Asset asset = Assets.FirstOrDefault(x => x.Id == assetId);
            if (asset == null)
            {
                // The message says the asset is not part of this scrap process.
                throw new UserFriendlyException("该报废流程不存在该资产！");
            }
            // Scrapping an asset that is already scrapped is allowed and just sets the same status
            // again.
            asset.SetStatus(AssetStatus.Scraped);
            // The check runs after the update, so the call that scraps the last remaining asset
            // changes the status. For example, with three assets, the third Scrap with a new id
            // moves the run to Template.
            if (Assets.All(x => x.Status == AssetStatus.Scraped))
            {
                Status = AssetScrapStatus.Template;
            }
            return this;
        }
    }
}
