/*
 * Manages an asset's images by storing them as attachments in a photo album keyed by the Asset
 * type name, the asset id as text and the album name "PhotoAlbum.Assets". Uploads create an
 * attachment with a new id and the current tenant and add it to that album. Removals take the file
 * out of the album, then delete its attachment. Reads return the album's attachments, or an empty
 * list when the asset has no album. All four methods use the same three-part key, so changing one
 * part in only one place would split an asset's images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AttachmentManagement.Attachments;
using Jalrinix.AttachmentManagement.PhotoAlbums;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Guids;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetManager : DomainService, IAssetManager
    {
        private readonly IPhotoAlbumManager _photoAlbumManager;
        private readonly IAttachmentManager _attachmentManager;
        private readonly IGuidGenerator _guidGenerator;
        private readonly ICurrentTenant _currentTenant;

        public AssetManager(
            IPhotoAlbumManager photoAlbumManager,
            IAttachmentManager attachmentManager,
            IGuidGenerator guidGenerator, ICurrentTenant currentTenant)
        {
            _photoAlbumManager = photoAlbumManager;
            _attachmentManager = attachmentManager;
            _guidGenerator = guidGenerator;
            _currentTenant = currentTenant;
        }

        public async Task UploadImageAsync(Guid assetId, string fileToken, string fileName,
            string fileType, int fileSize, int sort)
        {
            // The attachment gets a generated id and the current tenant id, which is null when no
            // tenant is active.
            var attachment = new Attachment(_guidGenerator.Create(), fileToken, fileName, fileType, fileSize, sort, _currentTenant.Id);
            await _photoAlbumManager.AddPhotosAsync(Asset.EntityTypeName,
                    assetId.ToString(),
                    new List<Attachment> {attachment},
                    "PhotoAlbum.Assets")
                .ConfigureAwait(false);
        }
        
        public async Task RemoveImageAsync(Guid assetId, string fileToken)
        {
            // The attachment is looked up by token before the album entry is removed. The album
            // removal runs even if no attachment is found, and only a found attachment is deleted.
            var attachment = await _attachmentManager.FindByTokenAsync(fileToken).ConfigureAwait(false);

            await _photoAlbumManager.RemoveFileAsync(Asset.EntityTypeName, assetId.ToString(), 
                    "PhotoAlbum.Assets", fileToken)
                .ConfigureAwait(false);

            if (attachment != null)
            {
                await _attachmentManager.DeleteAsync(attachment.Id).ConfigureAwait(false);
            }
        }

        public async Task RemoveAllImageAsync(Guid assetId)
        {
            var album = await _photoAlbumManager.FindAsync(Asset.EntityTypeName, assetId.ToString(),
                    "PhotoAlbum.Assets")
                .ConfigureAwait(false);

            if (album != null)
            {
                // Ids and tokens are copied to lists first, so the loops below walk fixed lists
                // rather than album.Photos; every file leaves the album before any attachment is
                // deleted.
                var attachmentIds = album.Photos.Select(x => x.AttachmentId).ToList();
                var fileTokens = album.Photos.Select(x => x.Attachment.FileToken).ToList();
                foreach (var fileToken in fileTokens)
                {
                    await _photoAlbumManager.RemoveFileAsync(Asset.EntityTypeName, assetId.ToString(), 
                            "PhotoAlbum.Assets", fileToken)
                        .ConfigureAwait(false);    
                }
                
                foreach (var attachmentId in attachmentIds)
                {
                    await _attachmentManager.DeleteAsync(attachmentId).ConfigureAwait(false);
                }
            }
        }

        public async Task<List<Attachment>> GetImagesAsync(Guid assetId)
        {
            var album = await _photoAlbumManager.FindAsync(Asset.EntityTypeName, assetId.ToString(),
                    "PhotoAlbum.Assets")
                .ConfigureAwait(false);

            // An asset with no album yields an empty list, never null.
            if (album == null)
            {
                return new List<Attachment>();
            }
            
            return album.Photos.Select(x => x.Attachment).ToList();
        }
    }
}
