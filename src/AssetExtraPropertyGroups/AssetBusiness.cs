namespace Jalrinix.AssetManagement.AssetExtraPropertyGroups
{
    /// <summary>
    /// 扩展字段分组所属业务
    /// </summary>
    public enum AssetBusiness
    {
        /// <summary>
        /// 维修保养
        /// </summary>
        Maintain = 0
    }
}
