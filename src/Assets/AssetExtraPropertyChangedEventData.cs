/*
 * Event payload reporting that one extra field of one asset now holds a given text value,
 * published under a fixed event name.
 */
using Volo.Abp.EventBus;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// ABP's event bus uses this fixed name instead of the class's full type name, so publishers
    /// and subscribers match on this string even if the class is renamed or moved.
    /// </summary>
    [EventName("tm.hd.asset_management.change_extra_property")]
    public class AssetExtraPropertyChangedEventData
    {
        /// <summary>
        /// Needed for serializers that create the object empty and then set its public properties
        /// when reading the event from a message.
        /// </summary>
        public AssetExtraPropertyChangedEventData()
        {

        }

        /// <summary>
        /// Copies the three values as given, without any checks. A null field name or value passes
        /// through unchanged.
        /// </summary>
        public AssetExtraPropertyChangedEventData(System.Guid assetId, string fieldName, string value)
        {
            AssetId = assetId;
            FieldName = fieldName;
            Value = value;
        }

        /// <summary>
        /// 设备Id
        /// </summary>
        public System.Guid AssetId { get; set; }
        /// <summary>
        /// A plain string naming the changed field; its format is not checked here.
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// The new value as text; null is accepted.
        /// </summary>
        public string Value { get; set; }
    }
}
