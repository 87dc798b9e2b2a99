/*
 * Seeds asset category trees, either for the host from the configured option entries or for a
 * tenant by copying the host's existing categories. SeedAsync starts in the host context. Without
 * a tenant id it builds host rows from AssetCategoryOptions, starting at entries with no
 * ParentCategoryCode and recursing by ParentCategoryCode. With a tenant id it reads the host
 * categories, switches to that tenant and copies them recursively by ParentId. Both paths skip any
 * category whose CategoryCode is already found, together with its whole subtree, and match
 * adscriptions by name.
 */
using Jalrinix.AssetManagement.AssetAdscriptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Microsoft.Extensions.Options;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;
using Volo.Abp.Data;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetCategoryDataSeeder : IAssetCategoryDataSeeder, ITransientDependency
    {
        private readonly IAssetAdscriptionRepository _assetAdscriptionRepository;
        private readonly IAssetCategoryRepository _assetCategoryRepository;

        protected string FileName => "asset-categories.xlsx";

        protected AssetCategoryOptions Options { get; }

        public IGuidGenerator GuidGenerator { get; set; }

        public IDataFilter<IMultiTenant> DataFilter { get; set; }
        public ICurrentTenant CurrentTenant { get; set; }

        public AssetCategoryDataSeeder(
            IDataFilter<IMultiTenant> dataFilter,
            IOptions<AssetCategoryOptions> options,
            IAssetCategoryRepository assetCategoryRepository,
            IAssetAdscriptionRepository assetAdscriptionRepository)
        {
            DataFilter = dataFilter;
            Options = options.Value;
            _assetCategoryRepository = assetCategoryRepository;
            _assetAdscriptionRepository = assetAdscriptionRepository;
        }

        [UnitOfWork]
        public virtual async Task SeedAsync(Guid? tenantId = null)
        {
            // Host context, so the reads before the tenant switch return host rows; a given tenant
            // id is applied only for the copy below.
            using (CurrentTenant.Change(null))
            {
                if (tenantId == null)
                {
                    // This switch gates host seeding only; a call with a tenant id ignores it.
                    if (!Options.IsEnabledInit)
                    {
                        return;
                    }

                    if (Options != null && !Options.AssetCategories.IsNullOrEmpty())
                    {
                        // Adscriptions are read in the host context and later matched by Name
                        // against each entry's Adscription text.
                        var hostAdscriptions = await _assetAdscriptionRepository.GetListAsync().ConfigureAwait(false);
                        // Only roots start the walk; CreateHostAsync pulls in their descendants
                        // from the full options list.
                        var topCategoryData = Options.AssetCategories.Where(x => x.ParentCategoryCode.IsNullOrEmpty()).ToList();
                        await CreateHostAsync(hostAdscriptions, topCategoryData).ConfigureAwait(false);
                    }

                    return;
                }

                // These rows are read in the host context; CreateTenantAsync takes each one's
                // Adscription name to find the tenant adscription of the same name.
                var categories = await _assetCategoryRepository.GetListAsync(includeDetails: true).ConfigureAwait(false);
                var topCategories = categories.Where(x => !x.ParentId.HasValue).ToList();

                // With the tenant current, the adscription read, the duplicate lookups and the
                // inserts in CreateTenantAsync run for that tenant.
                using (CurrentTenant.Change(tenantId))
                {
                    var tenantAdscriptions = await _assetAdscriptionRepository.GetListAsync().ConfigureAwait(false);
                    await CreateTenantAsync(tenantId.Value, tenantAdscriptions, categories, topCategories).ConfigureAwait(false);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies one level of host categories into the tenant, then recurses into each copied
        /// category's host children, passing the new tenant row's Id as their parent. Example: host
        /// root A with child B; A is inserted as A' with ParentId null, then B is selected because
        /// B.ParentId equals A.Id and is inserted with ParentId A'.Id.
        /// </summary>
        private async Task CreateTenantAsync(
            Guid tenantId,
            List<AssetAdscription> tenantAdscriptions,
            List<AssetCategory> categories,
            List<AssetCategory> topCategories,
            Guid? parentId = null)
        {
            foreach (var category in topCategories)
            {
                // A match on CategoryCode stops the copy of this category and of its whole
                // subtree, because the recursion runs only after an insert.
                var existingCategory = await _assetCategoryRepository.FindByCategoryCodeAsync(category.CategoryCode).ConfigureAwait(false);
                if (existingCategory == null)
                {
                    // With no host adscription, or no tenant adscription of that name,
                    // AdscriptionId stays null.
                    var tenantAdscription = tenantAdscriptions.FirstOrDefault(x => x.Name == category.Adscription?.Name);
                    // autoSave writes each row at once, so children inserted in the recursion
                    // reference a parent that is already saved.
                    var tenantCategory = await _assetCategoryRepository.InsertAsync(
                        new AssetCategory(GuidGenerator.Create())
                        {
                            DisplayName = category.DisplayName,
                            CategoryCode = category.CategoryCode,
                            TenantId = tenantId,
                            Description = category.Description,
                            Unit = category.Unit,
                            ParentId = parentId,
                            AdscriptionId = tenantAdscription?.Id,
                        },
                        autoSave: true).ConfigureAwait(false);

                    // Children are found in the full host list by the host Id, not by the new
                    // tenant Id.
                    var subCategories = categories.Where(x => x.ParentId == category.Id).ToList();
                    await CreateTenantAsync(tenantId, tenantAdscriptions, categories, subCategories, tenantCategory.Id).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Inserts host rows from option entries. After each insert it selects, from the whole
        /// Options.AssetCategories list, the entries whose ParentCategoryCode equals this entry's
        /// CategoryCode, and recurses with the new row's Id as their parent. An entry whose parent
        /// code matches no seeded entry is never reached.
        /// </summary>
        private async Task CreateHostAsync(
            List<AssetAdscription> hostAdscriptions,
            List<AssetCategoryData> categories,
            Guid? parentId = null)
        {
            foreach (var item in categories)
            {
                var category = await _assetCategoryRepository.FindByCategoryCodeAsync(item.CategoryCode).ConfigureAwait(false);
                if (category == null)
                {
                    // Name match against the entry's Adscription text; with no match AdscriptionId
                    // stays null.
                    var hostAdscription = hostAdscriptions.FirstOrDefault(x => x.Name == item.Adscription);
                    var hostCategory = await _assetCategoryRepository.InsertAsync(
                        new AssetCategory(GuidGenerator.Create())
                        {
                            DisplayName = item.DisplayName,
                            CategoryCode = item.CategoryCode,
                            TenantId = null,
                            Description = item.Description,
                            Unit = item.Unit,
                            ParentId = parentId,
                            AdscriptionId = hostAdscription?.Id,
                        },
                        autoSave: true).ConfigureAwait(false);

                    var subCategories = Options.AssetCategories.Where(x => x.ParentCategoryCode == item.CategoryCode).ToList();
                    await CreateHostAsync(hostAdscriptions, subCategories, hostCategory.Id).ConfigureAwait(false);
                }
            }
        }

    }
}
