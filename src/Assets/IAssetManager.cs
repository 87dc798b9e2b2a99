/*
 * Domain service contract that handles an asset's images as attachments: upload one by file token
 * with name, type, size and sort, remove one or all, and list them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalrinix.AttachmentManagement.Attachments;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;

namespace Jalrinix.AssetManagement.Assets
{
    public interface IAssetManager : IDomainService, ITransientDependency
    {
        Task UploadImageAsync(Guid assetId, string fileToken, string fileName, string fileType, int fileSize, int sort);

        Task RemoveImageAsync(Guid assetId, string fileToken);

        Task RemoveAllImageAsync(Guid assetId);
        
        Task<List<Attachment>> GetImagesAsync(Guid assetId);

    }
}
