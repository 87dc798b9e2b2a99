using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    ///  默认资产编码使用资产数量加一生成
    /// </summary>
    public class DefaultAssetCodeGenerator : IAssetCodeGenerator
    {
        private IAssetRepository _assetRepository;

        public DefaultAssetCodeGenerator(IAssetRepository assetRepository)
        {
            _assetRepository = assetRepository;
        }
        

        /// <summary>
        /// 默认资产编码使用资产数量加一生成
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
        public async Task<string> CreateAsync(Asset asset)
        {
            // The next code is count plus one padded to 8 digits: with 41 assets it is "00000042";
            // a code still in use (the count drops after a delete) is skipped.
            // Two calls made before either asset is saved get the same code.
            int assetCount = await _assetRepository.GetCountAsync().ConfigureAwait(false);
            string code = (assetCount + 1).ToString().PadLeft(8, '0');
            while (await _assetRepository.FindByCodeAsync(code).ConfigureAwait(false) != null)
            {
                code = (++assetCount + 1).ToString().PadLeft(8, '0');
            }
            return code;
        }

        /// <summary>
        /// 批量创建资产编码默认实现
        /// </summary>
        /// <param name="count">要生成的数量</param>
        /// <returns></returns>
        public async Task<List<string>> CreateManyAsync(int count = 1)
        {
            var codes = new List<string>();
            // Codes run on from count plus one: with count 3 and 5 assets the codes are "00000006"
            // to "00000010", skipping codes still in use. A count of zero or less yields an empty
            // list. Numbers over 8 digits are not cut.
            var firstNumber = (await _assetRepository.GetCountAsync().ConfigureAwait(false)) + 1;
            for (int i = 0; codes.Count < count; i++)
            {
                var code = ((firstNumber + i).ToString()).PadLeft(8, '0');
                if (await _assetRepository.FindByCodeAsync(code).ConfigureAwait(false) == null)
                {
                    codes.Add(code);
                }
            }
            
            return codes;
        }
    }
}
