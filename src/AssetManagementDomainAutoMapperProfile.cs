/*
 * Registers the AutoMapper map from Asset to AssetEto, telling AutoMapper to skip four destination
 * members rather than fill them by name matching.
 */
using AutoMapper;
using Volo.Abp.AutoMapper;

namespace Jalrinix.AssetManagement
{
    public class AssetManagementDomainAutoMapperProfile : Profile
    {
        public AssetManagementDomainAutoMapperProfile()
        {
            CreateMap<Assets.Asset, Assets.AssetEto>()
                .Ignore(x => x.AssetAdscriptionKeys)
                .Ignore(x => x.EntityType)
                .Ignore(x => x.KeysAsString)
                .Ignore(x => x.Properties);
        }
    }
}
