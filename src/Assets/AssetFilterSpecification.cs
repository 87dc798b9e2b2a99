/*
 * Builds a query predicate that keeps assets whose text fields contain a search string.
 */
using System;
using System.Linq.Expressions;
using Volo.Abp;
using Volo.Abp.Specifications;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 资产过滤器
    /// </summary>
    public class AssetFilterSpecification : Specification<Asset>
    {
        /// <summary>
        /// 搜索资产名称、资产编码、标签号、条形码、出厂编号
        /// </summary>
        public string Filter { get; set; }
        public AssetFilterSpecification(string filter)
        {
            Filter = filter;
        }

        public override Expression<Func<Asset, bool>> ToExpression()
        {
            // A null or empty filter returns a predicate that is always true, so every asset
            // passes.
            if (Filter.IsNullOrEmpty())
            {
                return o => true;
            }
            
            // Matches if any one field contains the filter. With "AB", an asset named "XAB1"
            // passes even if every other field differs. Name and Code are tested directly; the
            // other nine fields are tested only when non-empty.
            return a => a.Name.Contains(Filter) || a.Code.Contains(Filter)
            || (!string.IsNullOrEmpty(a.AssetCode) && a.AssetCode.Contains(Filter))
            || (!string.IsNullOrEmpty(a.DeviceCode) && a.DeviceCode.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Description) && a.Description.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Specification) && a.Specification.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Factory) && a.Factory.Contains(Filter))
            || (!string.IsNullOrEmpty(a.UnitNumber) && a.UnitNumber.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Country) && a.Country.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Sequence) && a.Sequence.Contains(Filter))
            || (!string.IsNullOrEmpty(a.Supplier) && a.Supplier.Contains(Filter))                                      
            ;
        }
    }
}
