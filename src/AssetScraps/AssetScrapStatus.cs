namespace Jalrinix.AssetManagement.AssetScraps
{
    /// <summary>
    /// 报废流程状态
    /// </summary>
    public enum AssetScrapStatus
    {
        /// <summary>
        /// 草稿
        /// </summary>
        Draft = 0,

        /// <summary>
        /// 全部资产已报废
        /// </summary>
        Template = 1
    }
}
