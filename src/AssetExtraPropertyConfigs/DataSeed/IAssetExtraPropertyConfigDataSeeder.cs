/*
 * Declares a transiently registered seeder for asset extra property configs that takes an optional
 * tenant id and returns a config list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Jalrinix.AssetManagement.AssetExtraPropertyConfigs.DataSeed
{
    public interface IAssetExtraPropertyConfigDataSeeder: ITransientDependency
    {
        Task<List<AssetExtraPropertyConfig>> SeedAsync(Guid? tenantId=null);
    }
}
