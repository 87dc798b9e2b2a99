/*
 * Reflection helpers over every public property of AssetExtraProperty except Id and AssetId. One
 * helper clears those values, and the other turns them into descriptors named by the matching
 * configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrinix.AssetManagement.AssetExtraPropertyConfigs;
using JetBrains.Annotations;
using Volo.Abp;

namespace Jalrinix.AssetManagement.Assets
{
    public static class AssetExtraPropertyExtensions
    {
        public static void SetObjectNull(this AssetExtraProperty ep)
        {
            foreach (var typeProperty in typeof(AssetExtraProperty).GetProperties())
            {
                if (typeProperty.Name == "Id" || typeProperty.Name == "AssetId")
                {
                    continue;
                }
                // Each remaining public property of the type is set to null, found by reflection
                // rather than listed by name.
                typeProperty.SetValue(ep, null);
            }
        }
        public static List<ExtendPropertyDescriptor> ToDic(this AssetExtraProperty ep, List<AssetExtraPropertyConfig> configurations)
        {
            var descriptors = new List<ExtendPropertyDescriptor>();
            // A null entity gives an empty list instead of an exception.
            if (ep == null)
            {
                return descriptors;
            }
            var typeProperties = typeof(AssetExtraProperty).GetProperties();
           
            foreach (var typeProperty in typeProperties)
            {
                if (typeProperty.Name == "AssetId" || typeProperty.Name == "Id")
                {
                    continue;
                }
                // The value is turned into a string, and a null value stays null.
                var value = typeProperty.GetValue(ep, null)?.ToString();
                // A configuration links an entity property (ColumnValue) to its display name
                // (ColumnName). Properties with no configuration produce no descriptor, and if
                // several configurations match, the first one wins.
                var configuration = configurations.FirstOrDefault(x => x.ColumnValue == typeProperty.Name);
                if (configuration != null)
                {
                    // For a configuration with ColumnValue "Ext1" and ColumnName "Color", the
                    // descriptor gets FieldName "Color" and Ext1's value as text.
                    descriptors.Add(new ExtendPropertyDescriptor
                    {
                        FieldName = configuration?.ColumnName ?? typeProperty.Name,
                        Value = value
                    });
                }
            }
            return descriptors;

        }

    }
}
