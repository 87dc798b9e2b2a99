/*
 * Models one asset as a multi-tenant, fully audited aggregate root holding descriptive fields,
 * organization units, storage state and five child collections (tags, asset links, link sources,
 * positions, adscriptions). Every constructor creates those collections empty, so the add and
 * remove methods can run on any new instance. Add methods skip an id already present, so repeated
 * calls leave one row; remove methods delete every row with the id. Code, the scrap id, the store
 * flag and three of the collections have private setters and change only through their own
 * methods, which return the asset for chaining. Update rewrites the descriptive and organization
 * fields in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Localization;
using Volo.Abp.MultiTenancy;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Tags;
using Jalrinix.AttachmentManagement.Attachments;
using Jalrinix.ExtendPropertyManagement.ExtendProperties;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产实例
    ///  <para>
    /// 实例表示唯一数据，生产环境中存在的个别资产
    /// </para>
    /// </summary>
    public class Asset : FullAuditedAggregateRoot<Guid>,IMultiTenant
    {
        /// <summary>
        /// 获取实体Id
        /// </summary>
        public static Dictionary<string,string> GetEntityId(Guid id)
        {
            // The map pairs the key name "Id" with the given id as text.
            return new Dictionary<string, string>
            {
                {
                    nameof(Id),id.ToString()
                }
            };
        }
        /// <summary>
        /// Full type name of Asset; AssetManager combines it with the asset id to find this asset's
        /// photo album.
        /// </summary>
        public static string EntityTypeName => typeof(Asset).FullName;
        
        /// <summary>
        /// Starts with empty child collections and both flags false; Id is not assigned here.
        /// </summary>
        public Asset()
        {
            Tags = new List<AssetTag>();
            AssetLinks = new List<AssetLink>();
            AssetLinkSources = new List<AssetLinkSourceRelation>();
            AssetLinkedPositions = new List<AssetLinkedPosition>();
            AssetAdscriptions = new List<AssetAdscriptionRelation>();
            this.IsVirtual = false;
            this.IsCrucial = false;
        }
         
        /// <summary>
        /// Passes the id to the base and also assigns it directly; collections and flags start as
        /// in the parameterless constructor.
        /// </summary>
        public Asset(Guid id) : base(id)
        {
            this.Id = id;
            Tags = new List<AssetTag>();
            AssetLinks = new List<AssetLink>();
            AssetLinkSources = new List<AssetLinkSourceRelation>();
            AssetLinkedPositions = new List<AssetLinkedPosition>();
            AssetAdscriptions = new List<AssetAdscriptionRelation>();
            this.IsVirtual = false;
            this.IsCrucial = false;
        }

        /// <summary>
        /// Sets every scalar field from its arguments, including tenant and Code; unlike the other
        /// constructors it takes IsVirtual and IsCrucial from the caller, and Id is assigned
        /// directly rather than through a base constructor.
        /// </summary>
        public Asset(Guid id, Guid? tenantId, string code, string assetCode, string deviceCode, string name, string description, AssetStatus status, string specification, string factory, string unitNumber, string country, string supplier, string sequence, DateTime? enableDate, DateTime? expireDate, Guid? usageOrganizationUnitId, Guid? manageOrganizationUnitId, Guid? belongToOrganizationUnitId, string placeOfStorage, string operatorUser, string usageUser, bool isVirtual, bool isCrucial, Guid? categoryId)
        {
            this.Id = id;
            TenantId = tenantId;
            Code = code;
            AssetCode = assetCode;
            DeviceCode = deviceCode;
            Name = name;
            Description = description;
            Status = status;
            Specification = specification;
            Factory = factory;
            UnitNumber = unitNumber;
            Country = country;
            Supplier = supplier;
            Sequence = sequence;
            EnableDate = enableDate;
            ExpireDate = expireDate;
            UsageOrganizationUnitId = usageOrganizationUnitId;
            ManageOrganizationUnitId = manageOrganizationUnitId;
            BelongToOrganizationUnitId = belongToOrganizationUnitId;
            PlaceOfStorage = placeOfStorage;
            OperatorUser = operatorUser;
            UsageUser = usageUser;
            IsVirtual = isVirtual;
            IsCrucial = isCrucial;
            CategoryId = categoryId;

            // Collections must be created here too, or the add methods would throw on a null
            // collection when calling Any.
            Tags = new List<AssetTag>();
            AssetLinks = new List<AssetLink>();
            AssetLinkSources = new List<AssetLinkSourceRelation>();
            AssetLinkedPositions = new List<AssetLinkedPosition>();
            AssetAdscriptions = new List<AssetAdscriptionRelation>();
        }

        /// <summary>
        /// Overwrites the descriptive, organization, storage, flag and category fields in one call
        /// and returns the same instance. Code, TenantId, AssetScrapId, IsInStore, ProductId, the
        /// coordinates, LocationName and all collections are left unchanged and need their own
        /// setters or methods.
        /// </summary>
        public Asset Update(string assetCode, string deviceCode, string name, string description,
             AssetStatus status, string specification, string factory, string unitNumber, string country,
             string supplier,
             string sequence, DateTime? enableDate, DateTime? expireDate, Guid? usageOrganizationUnitId
            , Guid? manageOrganizationUnitId,
             Guid? belongToOrganizationUnitId
            , string placeOfStorage, string operatorUser, string usageUser, bool isVirtual, bool isCrucial,
             Guid? categoryId)
        {
            this.AssetCode = assetCode;
            DeviceCode = deviceCode;
            this.Name = name;
            this.Description = description;
            this.Status = status;
            this.Specification = specification;
            this.Factory = factory;
            this.UnitNumber = unitNumber;
            this.Country = country;
            this.Supplier = supplier;
            this.Sequence = sequence;
            this.EnableDate = enableDate;
            this.ExpireDate = expireDate;
            this.UsageOrganizationUnitId = usageOrganizationUnitId;
            this.ManageOrganizationUnitId = manageOrganizationUnitId;
            this.BelongToOrganizationUnitId = belongToOrganizationUnitId;
            this.PlaceOfStorage = placeOfStorage;
            this.OperatorUser = operatorUser;
            this.UsageUser = usageUser;
            this.IsVirtual = isVirtual;
            this.IsCrucial = isCrucial;
            this.CategoryId = categoryId;

            return this;
        }

        #region 属性

        /// <summary>
        /// 多租户ID
        /// </summary>
        public virtual Guid? TenantId { get; set; }
         
        /// <summary>
        /// 资产编码
        /// </summary>
        public virtual string  Code  { get; private set; }

        /// <summary>
        /// Code has a private setter, so after construction this is the only way to change it; the
        /// value is stored as given, with no format or uniqueness check.
        /// </summary>
        public virtual Asset SetCode(string  code)
        {
            this.Code = code;
            return this;
        }

        /// <summary>
        /// 资产标签号
        /// </summary>
        public virtual string  AssetCode  { get; set; }
        
        /// <summary>
        /// 资产条形码
        /// </summary>
        public virtual string  DeviceCode  { get; set; }
        
        /// <summary>
        /// 资产名称
        /// </summary>
        public virtual string  Name  { get; set; }
        
        public virtual string  Description  { get; set; }
        
        /// <summary>
        /// 资产状态
        /// </summary>
        public virtual AssetStatus   Status  { get; set; }
        
        /// <summary>
        /// 资产状态
        /// </summary>
        public virtual Asset SetStatus(AssetStatus  status)
        {
            // Status also has a public setter; this method only adds chaining by returning the
            // asset.
            this.Status = status;
            return this;
        }
        
        /// <summary>
        /// 规格
        /// </summary>
        public virtual string  Specification  { get; set; }
        
        /// <summary>
        /// 生产厂家
        /// </summary>
        public virtual string  Factory  { get; set; }
        
        
        /// <summary>
        /// 出厂编号
        /// </summary>
        public virtual string  UnitNumber  { get; set; }
        
        /// <summary>
        /// 产地
        /// </summary>
        public virtual string  Country  { get; set; }
        
        /// <summary>
        /// 供应商
        /// </summary>
        public virtual string  Supplier  { get; set; }
        
        public virtual string  Sequence  { get; set; }
        
        /// <summary>
        /// 启用日期
        /// </summary>
        public virtual DateTime?  EnableDate  { get; set; }
        
        /// <summary>
        /// 失效日期
        /// </summary>
        public virtual DateTime?  ExpireDate  { get; set; }
        
        /// <summary>
        /// 使用单位
        /// </summary>
        public virtual Guid? UsageOrganizationUnitId  { get; set; }
        
        /// <summary>
        /// 管理单位
        /// </summary>
        public virtual Guid? ManageOrganizationUnitId  { get; set; }
        
        /// <summary>
        /// 所属单位
        /// </summary>
        public virtual Guid?  BelongToOrganizationUnitId  { get; set; }
        
        /// <summary>
        /// 存放地点
        /// </summary>
        public virtual string PlaceOfStorage  { get; set; }
        
        /// <summary>
        /// 操作使用人
        /// </summary>
        public virtual string OperatorUser  { get; set; }
        
        /// <summary>
        /// 保管人
        /// </summary>
        public virtual string UsageUser  { get; set; }
        
        /// <summary>
        /// 是否虚拟资产
        /// <para>
        /// false：真实资产
        /// </para>
        /// <para>
        /// true：虚拟资产
        /// </para>
        /// </summary>
        public virtual bool IsVirtual  { get; set; }
        
        /// <summary>
        /// 是否重要资产
        /// </summary>
        public virtual bool IsCrucial  { get; set; }
        
        /// <summary>
        /// CategoryId holds the key and Category the navigation to the same AssetCategory; Update
        /// changes only the id.
        /// </summary>
        public virtual Guid?  CategoryId  { get; set; }
        
        public virtual AssetCategory Category { get; set; }

        /// <summary>
        /// 报废Id
        /// </summary>
        public virtual Guid? AssetScrapId { get; private set; }

        /// <summary>
        /// Passing null clears the scrap link; Status is not changed by this call.
        /// </summary>
        public virtual Asset SetScrapId(Guid? scrapId)
        {
            AssetScrapId = scrapId;
            return this;
        }
        #endregion

        #region 导航属性集合

        /// <summary>
        /// 关联资产【子资产】
        /// </summary>
        public virtual ICollection<AssetLink> AssetLinks { get; private set; }

        /// <summary>
        /// 关联资产来源集合【父资产】
        /// </summary>
        public virtual ICollection<AssetLinkSourceRelation> AssetLinkSources { get; private set; }
        
        /// <summary>
        /// Adds a row only when none has this source id, so repeat calls keep one row. The row
        /// copies the current Id, so on an asset from the parameterless constructor Id must be set
        /// before this call.
        /// </summary>
        public virtual Asset SetAssetLinkSource(Guid assetLinkSourceId)
        {
            if (!AssetLinkSources.Any(x => x.AssetLinkSourceId == assetLinkSourceId))
            {
                AssetLinkSources.Add(new AssetLinkSourceRelation(this.Id, assetLinkSourceId));
            }
            return this;
        }

        public virtual Asset UnSetAssetLinkSource(Guid assetLinkSourceId)
        {
            // Deletes every row with this source id; an id that is not present leaves the
            // collection unchanged.
            AssetLinkSources.RemoveAll(x => x.AssetLinkSourceId == assetLinkSourceId);
            return this;
        }

        /// <summary>
        /// 资产标签集合
        /// </summary>
        public virtual ICollection<AssetTag> Tags { get; private set; }

        public virtual Asset AddTag(Guid tagId)
        {
            // Same pattern as link sources: no duplicate TagId, and the new row records this
            // asset's Id at the time of the call.
            if (!Tags.Any(x=>x.TagId == tagId))
            {
                Tags.Add(new AssetTag(Id,tagId));
            }
            return this;
        }

        public virtual Asset RemoveTag(Guid tagId)
        {
            // Removes all rows for the tag; removing an absent tag does nothing.
            Tags.RemoveAll(x => x.TagId == tagId);
            return this;
        }
        
        /// <summary>
        /// 资产关联的岗位
        /// </summary>
        public virtual ICollection<AssetLinkedPosition> AssetLinkedPositions { get; set; }
        
        /// <summary>
        /// 添加关联资产的岗位
        /// </summary>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public virtual Asset AddLinkedPosition(Guid positionId)
        {
            // Duplicate position ids are ignored, so each (AssetId, PositionId) key pair appears
            // once in this asset's collection.
            if (!AssetLinkedPositions.Any(x=>x.PositionId == positionId))
            {
                AssetLinkedPositions.Add(new AssetLinkedPosition(this.Id, positionId));
            }
            return this;
        }
        
        /// <summary>
        /// 移除关联资产的岗位
        /// </summary>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public virtual Asset RemoveLinkedPosition(Guid positionId)
        {
            AssetLinkedPositions.RemoveAll(x => x.PositionId == positionId);
            return this;
        }
        
        /// <summary>
        /// 资产关联的资产配置分类归属
        /// </summary>
        public virtual ICollection<AssetAdscriptionRelation> AssetAdscriptions { get; set; }
        
        /// <summary>
        /// 添加资产配置分类归属
        /// </summary>
        /// <param name="assetAdscriptionId"></param>
        /// <returns></returns>
        public virtual void  AddAssetAdscription(Guid assetAdscriptionId)
        {
            // Returns nothing, unlike the other add methods, so it cannot be chained; a repeated
            // adscription id is ignored.
            if (!this.AssetAdscriptions.Any(x=>x.AssetAdscriptionId == assetAdscriptionId))
            {
                this.AssetAdscriptions.Add(new AssetAdscriptionRelation(this.Id, assetAdscriptionId));
            }
        }
        
        #endregion
        /// <summary>
        /// Not set by any constructor or by Update; it stays null until assigned directly.
        /// </summary>
        public virtual Guid?  ProductId  { get; set; }

        /// <summary>
        /// 存放在库房中
        /// </summary>
        public virtual bool? IsInStore { get; private set; }

        /// <summary>
        /// Marks the asset as stored and overwrites PlaceOfStorage with the given position.
        /// </summary>
        public virtual Asset InStore(string position)
        {
            this.IsInStore = true;
            PlaceOfStorage = position;
            return this;
        }

        /// <summary>
        /// Marks the asset as out of store and sets PlaceOfStorage to an empty string, not null.
        /// IsInStore stays null until InStore or OutStore is first called.
        /// </summary>
        public virtual Asset OutStore()
        {
            this.IsInStore = false;
            PlaceOfStorage = "";
            return this;
        }




        /// <summary>
        /// Coordinates are kept as strings with no parsing or range check; like LocationName, they
        /// are untouched by the constructors and by Update.
        /// </summary>
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string LocationName { get; set; }
    }
}
