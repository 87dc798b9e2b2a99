using System.Collections.Generic;
using System.Linq;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 扩展属性描述器
    /// </summary>
    public class ExtendPropertyDescriptor
    {
        /// <summary>
        /// 扩展属性字段名称
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 扩展属性值
        /// </summary>
        public string Value { get; set; }
    }
    
    
    /// <summary>
    /// 扩展属性描述器扩展法
    /// </summary>
    public static class ExtendPropertyDescriptorExtensions
    {
        /// <summary>
        /// 查询某个扩展属性描述器
        /// </summary>
        /// <param name="descriptors">扩展属性描述器列表</param>
        /// <param name="fieldName">按字段名称查询</param>
        /// <returns></returns>
        public static ExtendPropertyDescriptor Find(this List<ExtendPropertyDescriptor> descriptors,string fieldName)
        {
            // Returns the first descriptor with that name, or null; the name must match exactly,
            // case included.
            return descriptors.FirstOrDefault(x => x.FieldName == fieldName);
        }

        /// <summary>
        /// 按字段名称获取值
        /// </summary>
        /// <param name="descriptors"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string GetValue(this List<ExtendPropertyDescriptor> descriptors,string fieldName)
        {
            // Null when the name is not found or its value is null, so callers cannot tell the two
            // apart.
            return descriptors.FirstOrDefault(x => x.FieldName == fieldName)?.Value;
        }
        
        
        /// <summary>
        /// 是否包含某个描述符
        /// </summary>
        /// <param name="descriptors"></param>
        /// <param name="fieldName">按字段名称查找</param>
        /// <returns></returns>
        public static bool Contains(this List<ExtendPropertyDescriptor> descriptors,string fieldName)
        {
            // Exact, case-sensitive name match; a null list throws.
            return descriptors.Any(x => x.FieldName == fieldName);
        }
    }
}
