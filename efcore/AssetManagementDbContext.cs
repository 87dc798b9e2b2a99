/*
 * Defines the module's EF Core model: one DbSet per stored entity, composite keys for the join
 * entities, the group-to-member relation, and a naming pass that gives each table without a
 * [Table] attribute the module prefix and schema. The repositories query these sets, and some read
 * them straight from the context to build subqueries and joins inside one SQL statement.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using Jalrinix.AssetManagement.AssetExtraPropertyGroups;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.AssetModels;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.AssetScraps;
using Jalrinix.AssetManagement.AssetSparepartUsageRecords;
using Jalrinix.AssetManagement.BorrowAndReturns;
using Jalrinix.AssetManagement.QRCodes;
using Jalrinix.AssetManagement.Tags;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.AssetManagement.EntityFrameworkCore
{
    /// <summary>
    /// ABP picks the connection string registered under this name and falls back to the default
    /// connection string when none is set under it.
    /// </summary>
    [ConnectionStringName(AssetManagementDbProperties.ConnectionStringName)]
    public class AssetManagementDbContext : AbpDbContext<AssetManagementDbContext>
    {
        public AssetManagementDbContext(DbContextOptions<AssetManagementDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// AssetExtraProperties, AdscriptionExtraProperties, BorrowRecords and ReturnRecords are
        /// also read directly from the context by the repositories for subqueries and joins, so
        /// those queries depend on these properties.
        /// </summary>
        public DbSet<Asset> Assets { get; set; }
        public DbSet<AssetTag> AssetTags { get; set; }
        public DbSet<AssetLinkSourceRelation> AssetLinkSourceRelations { get; set; }
        public DbSet<AssetLinkedPosition> AssetLinkedPositions { get; set; }
        public DbSet<AssetAdscriptionRelation> AssetAdscriptionRelations { get; set; }
        public DbSet<AssetCategory> AssetCategories { get; set; }
        public DbSet<AssetExtendPropertyRelation> AssetExtendPropertyRelations { get; set; }
        public DbSet<AssetExtraProperty> AssetExtraProperties { get; set; }
        public DbSet<AssetExtraPropertyChange> AssetExtraPropertyChanges { get; set; }
        public DbSet<AdscriptionExtraProperty> AdscriptionExtraProperties { get; set; }
        public DbSet<LinkAsset> LinkAssets { get; set; }
        public DbSet<AssetAdscription> AssetAdscriptions { get; set; }
        public DbSet<AssetExtraPropertyConfig> AssetExtraPropertyConfigs { get; set; }
        public DbSet<AssetExtraPropertyGroup> AssetExtraPropertyGroups { get; set; }
        public DbSet<AssetExtraPropertyGroupMember> AssetExtraPropertyGroupMembers { get; set; }
        public DbSet<AssetLink> AssetLinks { get; set; }
        public DbSet<AssetLinkSource> AssetLinkSources { get; set; }
        public DbSet<AssetModel> AssetModels { get; set; }
        public DbSet<AssetModelExtendPropertyRelation> AssetModelExtendPropertyRelations { get; set; }
        public DbSet<AssetScrap> AssetScraps { get; set; }
        public DbSet<AssetSparepartUsageRecord> AssetSparepartUsageRecords { get; set; }
        public DbSet<BorrowRecord> BorrowRecords { get; set; }
        public DbSet<ReturnRecord> ReturnRecords { get; set; }
        public DbSet<AssetBorrowReturnRecord> AssetBorrowReturnRecords { get; set; }
        public DbSet<QRCodeTemplate> QRCodeTemplates { get; set; }
        public DbSet<Tag> Tags { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            // Composite keys in the order of each entity's GetKeys().
            builder.Entity<AssetTag>().HasKey(x => new { x.TagId, x.AssetId });
            builder.Entity<AssetLinkSourceRelation>().HasKey(x => new { x.AssetId, x.AssetLinkSourceId });
            builder.Entity<AssetLinkedPosition>().HasKey(x => new { x.AssetId, x.PositionId });
            builder.Entity<AssetAdscriptionRelation>().HasKey(x => new { x.AssetId, x.AssetAdscriptionId });
            builder.Entity<AdscriptionExtraProperty>().HasKey(x => new { x.AssetAdscriptionId, x.AssetExtraPropertyConfigId });
            builder.Entity<LinkAsset>().HasKey(x => new { x.MainAssetId, x.ToAssetId });
            builder.Entity<AssetExtraPropertyGroupMember>().HasKey(x => new { x.GroupId, x.ColumnName });
            // Members point back to their group through GroupId only, with no navigation on the
            // member side; because GroupId also leads the member's key, a column name can appear
            // at most once per group.
            builder.Entity<AssetExtraPropertyGroup>().HasMany(x => x.Members).WithOne().HasForeignKey(x => x.GroupId);

            // Tables are named with the module's prefix and schema; the two [Table] attributes stay as given.
            foreach (var entityType in builder.Model.GetEntityTypes()
                         .Where(t => t.ClrType.GetCustomAttribute<TableAttribute>() == null).ToList())
            {
                // The ToList above takes a snapshot of the entity types before any is renamed. The
                // new name is the prefix put in front of the default EF Core name, which for a
                // DbSet entity is the property name, such as Assets.
                entityType.SetTableName(AssetManagementDbProperties.DbTablePrefix + entityType.GetTableName());
                // Only the renamed entities get this schema, so entities carrying [Table] keep the
                // default schema unless the attribute sets one.
                entityType.SetSchema(AssetManagementDbProperties.DbSchema);
            }

            // ABP's own model configuration in the base class runs after the keys and names above
            // are set.
            base.OnModelCreating(builder);
        }
    }
}
