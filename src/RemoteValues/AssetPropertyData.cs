/*
 * Asset and field addressed by a remote write, deserialized from JSON by
 * ExtendPropertyValueWriter.
 */
using System;

namespace Jalrinix.AssetManagement.RemoteValues
{
    public class AssetPropertyData
    {
        public Guid AssetId { get; set; }
        public string FieldName { get; set; }
    }
}
