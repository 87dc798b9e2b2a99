namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产状态
    /// </summary>
    public enum AssetStatus
    {
        /// <summary>
        /// 在用
        /// </summary>
        InUse = 0,

        /// <summary>
        /// 已报废
        /// </summary>
        Scraped = 1
    }
}
