/*
 * Audited, tenant-scoped aggregate holding a named QR code template with a category and a config
 * string.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.AssetManagement.QRCodes
{
    /// <summary>
    /// 二维码模板
    /// </summary>
    public class QRCodeTemplate : AuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Parameterless constructor for the ORM to materialize instances; code creates templates
        /// through the public constructor.
        /// </summary>
        private QRCodeTemplate()
        {
                
        }
        public QRCodeTemplate(Guid id, string name, string description, string category, string config, Guid? tenantId=null)
        {
            Id = id;
            Name = name;
            Description = description;
            Category = category;
            Config = config;
            TenantId = tenantId;
        }
            
        public virtual Guid? TenantId { get; set; }
            
        public virtual string Name { get; set; }
            
        public virtual string Description { get; set; }
            
        /// <summary>
        /// 二维码类型  固定  不可变更。
        /// </summary>
        public virtual string Category { get; set; }
            
        /// <summary>
        /// Stored as a plain string; nothing in this class parses or validates it.
        /// </summary>
        public virtual string Config { get; set; }
    }
}
