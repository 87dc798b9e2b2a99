/*
 * Tests of entity rules without an application or a database. They check that Asset's relation
 * methods ignore duplicate ids and unknown ids on removal, and that Asset can be moved into and
 * out of store. They also cover the lower limit on a tag's usage count, and an AssetScrap
 * scrapping its assets one by one until it reaches its final status. The rest check that group
 * members and model extend properties are kept once, the name fallback of
 * AssetExtraPropertyChange, and the null checks of AssetAdscription.
 */
using System;
using System.Linq;
using Jalrinix.AssetManagement.AssetAdscriptions;
using Jalrinix.AssetManagement.AssetExtraPropertyGroups;
using Jalrinix.AssetManagement.AssetModels;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.AssetScraps;
using Jalrinix.AssetManagement.Tags;
using Volo.Abp;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>The rules the entity comments describe.</summary>
    public class EntityRuleTests
    {
        [Fact]
        public void Asset_relations_are_added_once_and_removed()
        {
            var asset = new Asset(Guid.NewGuid());
            Guid tag = Guid.NewGuid(), position = Guid.NewGuid(), adscription = Guid.NewGuid(), source = Guid.NewGuid();
            // Every add or set runs twice with the same id, and because the methods return the
            // asset they can be chained; each collection must still hold one entry.
            asset.AddTag(tag).AddTag(tag).AddLinkedPosition(position).AddLinkedPosition(position)
                .SetAssetLinkSource(source).SetAssetLinkSource(source);
            asset.AddAssetAdscription(adscription);
            asset.AddAssetAdscription(adscription);

            // The tag row links the asset's own id with the tag id.
            Assert.Equal((asset.Id, tag), (Assert.Single(asset.Tags).AssetId, asset.Tags.Single().TagId));
            Assert.Equal(position, Assert.Single(asset.AssetLinkedPositions).PositionId);
            Assert.Equal(source, Assert.Single(asset.AssetLinkSources).AssetLinkSourceId);
            Assert.Equal(adscription, Assert.Single(asset.AssetAdscriptions).AssetAdscriptionId);

            // Removing a tag the asset never had is a no-op; the adscription is not removed here.
            asset.RemoveTag(tag).RemoveLinkedPosition(position).UnSetAssetLinkSource(source).RemoveTag(Guid.NewGuid());
            Assert.Empty(asset.Tags);
            Assert.Empty(asset.AssetLinkedPositions);
            Assert.Empty(asset.AssetLinkSources);
            // GetEntityId yields a single pair whose value is the asset id as a string.
            Assert.Equal(asset.Id.ToString(), Assert.Single(Asset.GetEntityId(asset.Id)).Value);
        }

        [Fact]
        public void Asset_in_and_out_of_store()
        {
            // Setting PlaceOfStorage alone leaves IsInStore null; only InStore or OutStore set it.
            var asset = new Asset(Guid.NewGuid()) { PlaceOfStorage = "Hall" };
            Assert.Null(asset.IsInStore);
            asset.InStore("Store A");
            Assert.Equal((true, "Store A"), (asset.IsInStore.Value, asset.PlaceOfStorage));
            asset.OutStore();
            // OutStore sets the place to an empty string, not to null.
            Assert.Equal((false, ""), (asset.IsInStore.Value, asset.PlaceOfStorage));
        }

        [Fact]
        public void Tag_usage_count_never_falls_below_zero()
        {
            // 3 plus 4 minus 2 gives 5; subtracting 9 from 5 stops at 0 instead of going negative,
            // and a further decrease with no argument keeps it at 0.
            var tag = new Tag(Guid.NewGuid(), "pump", 3);
            tag.IncreaseUsageCount(4);
            tag.DecreaseUsageCount(2);
            Assert.Equal(5, tag.UsageCount);
            tag.DecreaseUsageCount(9);
            Assert.Equal(0, tag.UsageCount);
            tag.DecreaseUsageCount();
            Assert.Equal(0, tag.UsageCount);
        }

        [Fact]
        public void Scrap_marks_assets_and_completes_when_all_are_scrapped()
        {
            Asset a = new(Guid.NewGuid()), b = new(Guid.NewGuid());
            var scrap = new AssetScrap(Guid.NewGuid(), "2024");
            scrap.Assets.Add(a);
            scrap.Assets.Add(b);

            // Scrapping an id that is not among the scrap's assets throws.
            Assert.Throws<UserFriendlyException>(() => scrap.Scrap(Guid.NewGuid()));
            scrap.Scrap(a.Id);
            // After one of two assets only that asset is Scraped and the scrap stays Draft;
            // scrapping the last one moves the scrap to Template.
            Assert.Equal((AssetStatus.Scraped, AssetStatus.InUse, AssetScrapStatus.Draft), (a.Status, b.Status, scrap.Status));
            scrap.Scrap(b.Id);
            Assert.Equal((AssetStatus.Scraped, AssetScrapStatus.Template), (b.Status, scrap.Status));
        }

        [Fact]
        public void Group_members_and_model_extend_properties_are_kept_once()
        {
            var group = new AssetExtraPropertyGroup(Guid.NewGuid(), "Maintain");
            // C1 is added twice but kept once, C2 is added then removed, and removing the absent
            // C9 is a no-op, leaving only C1 with the group's id.
            group.AddMember("C1").AddMember("C1").AddMember("C2").RemoveMember("C2").RemoveMember("C9");
            var member = Assert.Single(group.Members);
            Assert.Equal((group.Id, "C1"), (member.GroupId, member.ColumnName));

            var model = new AssetModel(Guid.NewGuid(), "M", "M1", null, null, null, null, null, null, null, null, null, null, null);
            Guid template = Guid.NewGuid(), property = Guid.NewGuid();
            // The second relation repeats the template and property pair of the first and is
            // ignored; the third has a null property, so it counts as distinct, giving 2.
            model.AddExtendProperty(new AssetModelExtendPropertyRelation(Guid.NewGuid(), model.Id, template, property, null))
                .AddExtendProperty(new AssetModelExtendPropertyRelation(Guid.NewGuid(), model.Id, template, property, null))
                .AddExtendProperty(new AssetModelExtendPropertyRelation(Guid.NewGuid(), model.Id, template, null, null));
            Assert.Equal(2, model.ExtendProperties.Count);
            // Removal matches the template and property pair, so only the relation with the null
            // property remains.
            model.RemoveExtendProperty(template, property);
            Assert.Null(Assert.Single(model.ExtendProperties).ExtendPropertyId);
        }

        [Fact]
        public void Change_name_falls_back_to_field_name_and_adscription_needs_key_and_name()
        {
            // A null name falls back to the field name, while an empty string is kept as it is.
            Assert.Equal("C12", new AssetExtraPropertyChange(Guid.NewGuid(), null, "C12").Name);
            Assert.Equal("", new AssetExtraPropertyChange(Guid.NewGuid(), null, "C12", "").Name);

            // The key and the name must both be non-null.
            Assert.Throws<ArgumentNullException>(() => new AssetAdscription(Guid.NewGuid(), null, "Office"));
            Assert.Throws<ArgumentNullException>(() => new AssetAdscription(Guid.NewGuid(), "office", null));
        }
    }
}
