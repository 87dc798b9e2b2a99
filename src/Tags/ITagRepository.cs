/*
 * Guid-keyed tag repository with an added lookup of one tag by name.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.AssetManagement.Tags
{
    public interface ITagRepository : IRepository<Tag, Guid>
    {
        Task<Tag> FindByNameAsync(string name);
    }
}
