namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 扩展字段变更类型
    /// </summary>
    public enum AssetExtraPropertyChangeAction
    {
        /// <summary>
        /// 新增
        /// </summary>
        ADD = 0
    }
}
