using System;
using System.Threading.Tasks;
using Jalrinix.AssetManagement.Tags;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore.Tags
{
    public class EfCoreTagRepository : EfCoreRepository<AssetManagementDbContext, Tag, Guid>, ITagRepository
    {
        public EfCoreTagRepository(AssetManagementDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<Tag> FindByNameAsync(string name)
            => await (await GetQueryableAsync()).FirstOrDefaultAsync(x => x.Name == name);
    }
}
