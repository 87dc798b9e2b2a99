/*
 * Finds a tag by its exact name, returning null when no tag matches; everything else comes from
 * the ABP base repository.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Tags;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Tags
{
    public class EfCoreTagRepository : EfCoreRepository<AssetManagementDbContext, Tag, Guid>, ITagRepository
    {
        public EfCoreTagRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public Task<Tag> FindByNameAsync(string name)
            => FirstOrDefaultAsync(x => x.Name == name);
    }
}
