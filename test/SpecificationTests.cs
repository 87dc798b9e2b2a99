/*
 * Exercises the specification classes in memory through IsSatisfiedBy, with no repository
 * involved. The cases cover the asset text and tag filters, link-source linkage with its optional
 * flag, extra-property column pairs, and the returned and deferred states of borrow-return
 * records. Where a nullable flag is taken, null accepts every candidate and true and false pick
 * complementary sets.
 */
using System;
using System.Collections.Generic;
using Jalrinix.AssetManagement.AssetLinks;
using Jalrinix.AssetManagement.Assets;
using Jalrinix.AssetManagement.BorrowAndReturns;
using Jalrinix.AssetManagement.BorrowAndReturns.Models;
using Jalrinix.AssetManagement.BorrowAndReturns.Specifications;
using Jalrinix.AssetManagement.Tags;
using Volo.Abp;
using Xunit;

namespace Jalrinix.AssetManagement
{
    /// <summary>The specifications through IsSatisfiedBy.</summary>
    public class SpecificationTests
    {
        /// <summary>
        /// Asset with code "00000001" and name "Pump", built by the repository tests' helper.
        /// </summary>
        private static Asset NewAsset() => AssetRepositoryTests.NewAsset("00000001", "Pump");

        [Fact]
        public void Filter_searches_name_code_and_optional_fields()
        {
            var asset = NewAsset();
            asset.Supplier = "Acme";
            // A null search text accepts even a blank asset.
            Assert.True(new AssetFilterSpecification(null).IsSatisfiedBy(new Asset()));
            // Matches by substring: "um" inside the name, "0001" inside the code.
            Assert.True(new AssetFilterSpecification("um").IsSatisfiedBy(asset));
            Assert.True(new AssetFilterSpecification("0001").IsSatisfiedBy(asset));
            Assert.True(new AssetFilterSpecification("Acm").IsSatisfiedBy(asset));
            Assert.False(new AssetFilterSpecification("Valve").IsSatisfiedBy(asset));
        }

        [Fact]
        public void Tag_filter_matches_any_of_the_names()
        {
            var asset = NewAsset();
            var tag = new Tag(Guid.NewGuid(), "b");
            asset.AddTag(tag.Id);
            foreach (var assetTag in asset.Tags)
            {
                // AddTag is given only the tag id, so the loop fills in each link's Tag so that
                // the name "b" is reachable.
                assetTag.Tag = tag;
            }

            // An empty name list accepts an asset with no tags.
            Assert.True(new AssetTagFilterSpecification(new List<string>()).IsSatisfiedBy(NewAsset()));
            Assert.True(new AssetTagFilterSpecification(new List<string> { "a", "b" }).IsSatisfiedBy(asset));
            Assert.False(new AssetTagFilterSpecification(new List<string> { "a", "c" }).IsSatisfiedBy(asset));
        }

        [Fact]
        public void Linked_requires_every_source_and_follows_the_linked_flag()
        {
            // linked has both sources set and a link for each, unlinked has both sources set but
            // no links, and onlyS1 sets just the first source.
            Guid s1 = Guid.NewGuid(), s2 = Guid.NewGuid();
            var linked = NewAsset().SetAssetLinkSource(s1).SetAssetLinkSource(s2);
            linked.AssetLinks.Add(new AssetLink(Guid.NewGuid(), linked.Id, s1, "k1"));
            linked.AssetLinks.Add(new AssetLink(Guid.NewGuid(), linked.Id, s2, "k2"));
            var unlinked = NewAsset().SetAssetLinkSource(s1).SetAssetLinkSource(s2);
            var onlyS1 = NewAsset().SetAssetLinkSource(s1);
            bool Satisfied(Asset asset, bool? flag) => new AssetExtraPropertyLinkedSpecification(new List<Guid> { s1, s2 }, flag).IsSatisfiedBy(asset);

            // A null source list accepts an asset with no sources, even with the flag true.
            Assert.True(new AssetExtraPropertyLinkedSpecification(null, true).IsSatisfiedBy(NewAsset()));
            Assert.Equal((true, true, false), (Satisfied(linked, null), Satisfied(linked, true), Satisfied(linked, false)));
            Assert.Equal((true, false, true), (Satisfied(unlinked, null), Satisfied(unlinked, true), Satisfied(unlinked, false)));
            // An asset missing one required source is rejected even when the flag is null or
            // false.
            Assert.Equal((false, false), (Satisfied(onlyS1, null), Satisfied(onlyS1, false)));
        }

        [Fact]
        public void Extra_property_filter_requires_every_pair()
        {
            var row = new AssetExtraProperty(Guid.NewGuid(), Guid.NewGuid());
            // C1 and C2 are set by reflection on property name.
            typeof(AssetExtraProperty).GetProperty("C1")!.SetValue(row, "x");
            typeof(AssetExtraProperty).GetProperty("C2")!.SetValue(row, "y");

            // A null pair list accepts an empty row.
            Assert.True(new AssetExtraPropertyFilterSpecification(null).IsSatisfiedBy(new AssetExtraProperty()));
            Assert.True(new AssetExtraPropertyFilterSpecification(new List<NameValue> { new("C1", "x"), new("C2", "y") }).IsSatisfiedBy(row));
            // One mismatched pair is enough to reject.
            Assert.False(new AssetExtraPropertyFilterSpecification(new List<NameValue> { new("C1", "x"), new("C2", "z") }).IsSatisfiedBy(row));
            Assert.False(new AssetExtraPropertyFilterSpecification(new List<NameValue> { new("C1", "z"), new("C2", "y") }).IsSatisfiedBy(row));
        }

        [Fact]
        public void IsReturn_follows_the_return_record_id()
        {
            // Return yields the record, which now has a return record id; open has none.
            var returned = new AssetBorrowReturnRecord(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid()).Return(Guid.NewGuid());
            var open = new AssetBorrowReturnRecord(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            bool Satisfied(AssetBorrowReturnRecord record, bool? isReturn) => new AssetBorrowReturnRecordIsReturnSpecification(isReturn).IsSatisfiedBy(record);

            Assert.Equal((true, true), (Satisfied(returned, null), Satisfied(open, null)));
            Assert.Equal((true, false), (Satisfied(returned, true), Satisfied(open, true)));
            Assert.Equal((false, true), (Satisfied(returned, false), Satisfied(open, false)));
        }

        [Fact]
        public void IsDeferred_compares_return_or_now_with_the_plan()
        {
            // A fixed now is passed to the specification so results do not depend on the clock.
            var now = new DateTime(2024, 5, 10);
            // plan is the borrow's planned return time and returned the actual return time, with
            // null meaning not yet returned.
            AssetBorrowReturnRecordModel Record(DateTime? plan, DateTime? returned) => new()
            {
                BorrowRecord = new BorrowRecord(Guid.NewGuid(), null, null, null, plan),
                ReturnRecord = returned == null ? null : new ReturnRecord(Guid.NewGuid(), null, null, returned)
            };
            // Returned four days after the plan, so deferred.
            var lateReturn = Record(now.AddDays(-5), now.AddDays(-1));
            // Returned on the plan time, so not deferred.
            var timelyReturn = Record(now.AddDays(-5), now.AddDays(-5));
            // Not returned and the plan lies one day before now, so deferred.
            var overdue = Record(now.AddDays(-1), null);
            // Plan equal to now counts as not deferred, so only a strictly later time defers.
            var stillDue = Record(now, null);
            // Without a plan, both true and false reject the record; only null accepts it.
            var noPlan = Record(null, null);
            bool Satisfied(AssetBorrowReturnRecordModel model, bool? isDeferred) => new AssetBorrowReturnRecordIsDeferredSpecification(now, isDeferred).IsSatisfiedBy(model);

            Assert.True(Satisfied(noPlan, null));
            Assert.Equal((true, false, true, false, false),
                (Satisfied(lateReturn, true), Satisfied(timelyReturn, true), Satisfied(overdue, true), Satisfied(stillDue, true), Satisfied(noPlan, true)));
            Assert.Equal((false, true, false, true, false),
                (Satisfied(lateReturn, false), Satisfied(timelyReturn, false), Satisfied(overdue, false), Satisfied(stillDue, false), Satisfied(noPlan, false)));
        }
    }
}
