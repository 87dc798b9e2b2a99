/*
 * Declares a repository contract for AssetExtraPropertyChange entities keyed by Guid, adding
 * nothing to ABP's generic IRepository.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetExtraPropertyChangeRepository : IRepository<AssetExtraPropertyChange, Guid>
    {
    }
}
