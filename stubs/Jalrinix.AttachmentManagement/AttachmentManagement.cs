// Stand-in for the sibling module Jalrinix.AttachmentManagement (not served by NuGet): attachments
// and the photo albums of entities, stored through the EF Core stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AttachmentManagement.Attachments;
using Jalrinix.AttachmentManagement.PhotoAlbums;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Guids;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AttachmentManagement
{
    [DependsOn(typeof(AbpEntityFrameworkCoreModule))]
    public class AttachmentManagementDomainModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAbpDbContext<AttachmentManagementDbContext>();
        }
    }

    [ConnectionStringName("AttachmentManagement")]
    public class AttachmentManagementDbContext : AbpDbContext<AttachmentManagementDbContext>
    {
        public AttachmentManagementDbContext(DbContextOptions<AttachmentManagementDbContext> options) : base(options)
        {
        }

        public DbSet<Attachment> Attachments { get; set; }

        public DbSet<PhotoAlbum> PhotoAlbums { get; set; }

        public DbSet<PhotoAlbumPhoto> PhotoAlbumPhotos { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<PhotoAlbumPhoto>().HasKey(x => new { x.PhotoAlbumId, x.AttachmentId });
            base.OnModelCreating(modelBuilder);
        }
    }
}

namespace Jalrinix.AttachmentManagement.Attachments
{
    public class Attachment : AggregateRoot<Guid>, IMultiTenant
    {
        protected Attachment()
        {
        }

        public Attachment(Guid id, string fileToken, string fileName, string fileType, int fileSize, int sort, Guid? tenantId = null) : base(id)
        {
            FileToken = fileToken;
            FileName = fileName;
            FileType = fileType;
            FileSize = fileSize;
            Sort = sort;
            TenantId = tenantId;
        }

        public virtual string FileToken { get; set; }

        public virtual string FileName { get; set; }

        public virtual string FileType { get; set; }

        public virtual int FileSize { get; set; }

        public virtual int Sort { get; set; }

        public virtual Guid? TenantId { get; set; }
    }

    public interface IAttachmentManager
    {
        Task<Attachment> FindByTokenAsync(string fileToken);

        Task DeleteAsync(Guid id);
    }

    public class AttachmentManager : IAttachmentManager, ITransientDependency
    {
        private readonly IRepository<Attachment, Guid> _repository;

        public AttachmentManager(IRepository<Attachment, Guid> repository)
        {
            _repository = repository;
        }

        public Task<Attachment> FindByTokenAsync(string fileToken) => _repository.FindAsync(x => x.FileToken == fileToken);

        public async Task DeleteAsync(Guid id) => await _repository.DeleteAsync(await _repository.GetAsync(id));
    }
}

namespace Jalrinix.AttachmentManagement.PhotoAlbums
{
    /// <summary>A named album of one entity, such as the photos of one asset.</summary>
    public class PhotoAlbum : AggregateRoot<Guid>, IMultiTenant
    {
        protected PhotoAlbum()
        {
        }

        public PhotoAlbum(Guid id, string entityTypeName, string entityId, string name, Guid? tenantId) : base(id)
        {
            EntityTypeName = entityTypeName;
            EntityId = entityId;
            Name = name;
            TenantId = tenantId;
            Photos = new List<PhotoAlbumPhoto>();
        }

        public virtual string EntityTypeName { get; set; }

        public virtual string EntityId { get; set; }

        public virtual string Name { get; set; }

        public virtual Guid? TenantId { get; set; }

        public virtual ICollection<PhotoAlbumPhoto> Photos { get; set; }
    }

    public class PhotoAlbumPhoto : Entity
    {
        public virtual Guid PhotoAlbumId { get; set; }

        public virtual Guid AttachmentId { get; set; }

        public virtual Attachment Attachment { get; set; }

        public override object[] GetKeys() => new object[] { PhotoAlbumId, AttachmentId };
    }

    public interface IPhotoAlbumManager
    {
        Task AddPhotosAsync(string entityTypeName, string entityId, List<Attachment> attachments, string albumName);

        Task RemoveFileAsync(string entityTypeName, string entityId, string albumName, string fileToken);

        Task<PhotoAlbum> FindAsync(string entityTypeName, string entityId, string albumName);
    }

    public class PhotoAlbumManager : IPhotoAlbumManager, ITransientDependency
    {
        private readonly AttachmentManagementDbContext _dbContext;
        private readonly IGuidGenerator _guidGenerator;
        private readonly ICurrentTenant _currentTenant;

        public PhotoAlbumManager(AttachmentManagementDbContext dbContext, IGuidGenerator guidGenerator, ICurrentTenant currentTenant)
        {
            _dbContext = dbContext;
            _guidGenerator = guidGenerator;
            _currentTenant = currentTenant;
        }

        /// <summary>Stores the attachments and adds them to the album, which is created when missing.</summary>
        public async Task AddPhotosAsync(string entityTypeName, string entityId, List<Attachment> attachments, string albumName)
        {
            var album = await FindAsync(entityTypeName, entityId, albumName);
            if (album == null)
            {
                album = new PhotoAlbum(_guidGenerator.Create(), entityTypeName, entityId, albumName, _currentTenant.Id);
                _dbContext.PhotoAlbums.Add(album);
            }

            foreach (var attachment in attachments)
            {
                album.Photos.Add(new PhotoAlbumPhoto { PhotoAlbumId = album.Id, AttachmentId = attachment.Id, Attachment = attachment });
            }

            await _dbContext.SaveChangesAsync();
        }

        public async Task RemoveFileAsync(string entityTypeName, string entityId, string albumName, string fileToken)
        {
            var album = await FindAsync(entityTypeName, entityId, albumName);
            var photo = album?.Photos.FirstOrDefault(x => x.Attachment.FileToken == fileToken);
            if (photo != null)
            {
                album.Photos.Remove(photo);
                await _dbContext.SaveChangesAsync();
            }
        }

        public Task<PhotoAlbum> FindAsync(string entityTypeName, string entityId, string albumName)
            => _dbContext.PhotoAlbums.Include(x => x.Photos).ThenInclude(x => x.Attachment)
                .FirstOrDefaultAsync(x => x.EntityTypeName == entityTypeName && x.EntityId == entityId && x.Name == albumName);
    }
}
