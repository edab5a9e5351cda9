/*
 * Unit tests of the NorvaTra library that need no app or server: tank volume from geometry, liquid
 * level text, BCD packing, display names, dynamic condition JSON, the order mapper, response
 * codes, earth distance and Baidu coordinate conversion, and parsing of running data. No test
 * shares state. The class has no Collection attribute, so xUnit may run it alongside the app
 * collection.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NorvaTra;
using NorvaTra.Entities;
using NorvaTra.Entities.Station;
using NorvaTra.Query;
using NorvaTra.Utility;
using GeoPoint = NorvaTra.Utility.GeoPoint;
using OrderType = NorvaTra.Query.OrderType;
using Xunit;

namespace LorreNor.Tests
{
    public class NorvaTraTests
    {
        [Fact]
        public void TankVolumeFromGeometry()
        {
            // 4.18879 is 4/3·π, the volume of a sphere of radius 1, so the argument 2 is the
            // diameter. The last argument gives the precision in decimal places.
            Assert.Equal(4.18879, MathLogic.CalcVolumeOfSphericalTank(2), 4);
            // A second argument is the fill height. Half the diameter gives half the volume, and a
            // height of 3 above a diameter of 2 gives 0 rather than the full volume.
            Assert.Equal(MathLogic.CalcVolumeOfSphericalTank(2) / 2, MathLogic.CalcVolumeOfSphericalTank(2, 1), 6);
            Assert.Equal(0, MathLogic.CalcVolumeOfSphericalTank(2, 3));

            // The bullet tank behaves the same way: height 1 in diameter 2 is half full, and
            // height 0 is empty.
            Assert.Equal(MathLogic.CalcVolumeOfBulletTank(2, 4) / 2, MathLogic.CalcVolumeOfBulletTank(2, 4, 1), 6);
            Assert.Equal(0, MathLogic.CalcVolumeOfBulletTank(2, 4, 0), 6);

            // lower head, shell and upper head of a vertical tank meet without a jump
            Assert.Equal(System.Math.PI / 4 * 8 / 6, MathLogic.CalcVolumeOfVerticalTank(2, 4, 0.5), 6);
            Assert.Equal(System.Math.PI / 4 * 8 * (2 + 1.0 / 6), MathLogic.CalcVolumeOfVerticalTank(2, 4, 4.5), 6);
            Assert.Equal(System.Math.PI / 4 * 8 * (2 + 1.0 / 3), MathLogic.CalcVolumeOfVerticalTank(2, 4), 6);
            // Heights above the total height of 5, or below 0, give 0.
            Assert.Equal(0, MathLogic.CalcVolumeOfVerticalTank(2, 4, 5.1));
            Assert.Equal(0, MathLogic.CalcVolumeOfVerticalTank(2, 4, -0.1));
        }

        /// <summary>
        /// From the cases: 950 of 1000 is 95 %, over 90, so high; 40 is 4 %, under 5, so empty; 200
        /// is 20 %, at or under 25 %, so order; 80 is 8 %, under 10 %, so critical. A capacity of 0
        /// gives N/A.
        /// </summary>
        [Theory]
        [InlineData(950, 1000, "液位高")]
        [InlineData(40, 1000, "空液位")]
        [InlineData(500, 1000, "液位正常")]
        [InlineData(200, 1000, "订货液位")]
        [InlineData(80, 1000, "关键液位")]
        [InlineData(0, 0, "N/A")]
        public void LiquidLevelText(float volume, float capacity, string expected)
        {
            // order at 5 days and critical at 2 days of 50 a day: 25 % and 10 % of 1000
            Assert.Equal(expected, MathLogic.GetLiquidLevelString(volume, capacity, 90, 5, 5, 2, 50));
        }

        [Fact]
        public void BcdRoundTrip()
        {
            // Two decimal digits go into each byte, so 1234 in two bytes is 0x12, 0x34. BCDtoDec
            // reads two bytes from offset 0.
            var bcd = MathLogic.DectoBCD(1234, 2);
            Assert.Equal(new byte[] { 0x12, 0x34 }, bcd);
            Assert.Equal(1234, MathLogic.BCDtoDec(bcd, 0, 2));
        }

        [Fact]
        public void DisplayNames()
        {
            Assert.Equal("罐箱", ResourceEnumTrans.Enum2Name(ResourceDefine.TankBox));
            // An enum value without a name is shown as "N/A" followed by its number.
            Assert.Equal("N/A5", ResourceEnumTrans.Enum2Name((ResourceDefine)5));
            Assert.Equal("LAr", PublicDefine.GetLiquidNameByIndex(3));
            // The string overload gives "N/A" for an index with no liquid.
            Assert.Equal("N/A", PublicDefine.GetLiquidNameByIndex("9"));
            Assert.Equal("Max(5)", new ParItem { specialText1 = "Max", specialValue1 = "5" }.specialShow1);
            // Without specialText1, specialShow1 is empty even when a value is set.
            Assert.Equal("", new ParItem { specialValue1 = "5" }.specialShow1);

            var group = new ParItemGroup { parList = new System.Collections.Generic.List<ParItem> { new ParItem { itemText = "A", innerValue = "1" }, new ParItem { itemText = "B", innerValue = "2" } } };
            // The lookup matches itemText, not innerValue, and case counts, so "b" finds nothing.
            // A group with no list returns null instead of throwing.
            Assert.Equal("2", group.GetParItemByCode("B").innerValue);
            Assert.Null(group.GetParItemByCode("b"));
            Assert.Null(new ParItemGroup().GetParItemByCode("A"));
        }

        [Fact]
        public void DynamicConditionSerialisesItsTree()
        {
            var condition = new DynamicCondition();
            condition.ActualCondition.AddFieldCondition(new ConditionFieldItem<int> { FieldName = "tankId", Operator = ConditionOperator.Equal, Value = 7 });
            // Update is called after the field condition is added and before serialising. The tree
            // is then read back through Condition.Data at the path Statement[0].
            condition.Update();
            var json = JsonConvert.SerializeObject(condition);
            var back = JsonConvert.DeserializeObject<DynamicCondition>(json);
            Assert.Equal("tankId", (string)back.Condition.Data.SelectToken("Statement[0].FieldName"));
            Assert.Equal(7, (int)back.Condition.Data.SelectToken("Statement[0].Value"));

            // An empty JsonData is written as "{}", and "{}" reads back with Data null.
            Assert.Equal("{}", JsonConvert.SerializeObject(new JsonData(), new JsonDataConverter()));
            Assert.Null(JsonConvert.DeserializeObject<JsonData>("{}").Data);
        }

        private class Row { public string Name { get; set; } public int Rank { get; set; } }

        [Fact]
        public void OrderMapperSortsByMappedFields()
        {
            // Keys are matched without regard to case: "name" is mapped and "NAME" is asked for.
            // Level 0 starts an ordering, and level 1 adds a secondary key to the earlier one.
            var mapper = new OrderMapper<Row>();
            mapper.AddMap("name", r => r.Name);
            mapper.AddMap("Rank", r => r.Rank);
            var rows = new[] { new Row { Name = "b", Rank = 1 }, new Row { Name = "a", Rank = 2 }, new Row { Name = "a", Rank = 1 } }.AsQueryable();

            var byName = mapper.GetOrderQuery(new OrderItem { FieldName = "NAME", Order = OrderType.Asc }, rows, 0);
            var thenRankDesc = mapper.GetOrderQuery(new OrderItem { FieldName = "rank", Order = OrderType.Desc }, byName, 1);
            // Name ascending, then rank descending: the two "a" rows come 2 then 1, and "b1" comes
            // last.
            Assert.Equal(new[] { "a2", "a1", "b1" }, thenRankDesc.Select(r => r.Name + r.Rank).ToArray());

            var byNameDesc = mapper.GetOrderQuery(new OrderItem { FieldName = "name", Order = OrderType.Desc }, rows, 0);
            Assert.Equal("b", byNameDesc.First().Name);
            // An unmapped field returns the same query object unchanged.
            Assert.Same(rows, mapper.GetOrderQuery(new OrderItem { FieldName = "unknown" }, rows, 0));
        }

        [Theory]
        [InlineData("0", true)]
        [InlineData("200", true)]
        [InlineData("401", false)]
        [InlineData("", false)]
        public void ResponseIsOk(string code, bool ok)
        {
            // "0" and "200" count as success. Any other code, including an empty one, does not.
            Assert.Equal(ok, new ResponseMessage { code = code }.IsOk());
        }

        [Fact]
        public void EarthDistanceRegionAndParsing()
        {
            var beijing = new Point(39.9042, 116.4074);
            var shanghai = new Point(31.2304, 121.4737);
            // Beijing to Shanghai is about 1067 km, so GetDistance returns kilometres. Point takes
            // latitude first.
            Assert.InRange(Earth.GetDistance(beijing, shanghai), 1060, 1075);
            Assert.True(Earth.IsInsideChina(new GeoPoint { lat = 39.9042, lng = 116.4074 }));
            // A point at 35.68 N, 139.69 E is outside the region.
            Assert.False(Earth.IsInsideChina(new GeoPoint { lat = 35.68, lng = 139.69 }));

            // nearest distance to the segment B-C on the equator: foot inside, past either end, degenerate
            Point b = new Point(0, 0), c = new Point(0, 2), beside = new Point(0.5, 1), beforeB = new Point(0.5, -1), afterC = new Point(0.5, 3);
            // The foot falls inside the segment, 0.5 degree of latitude from the equator, which is
            // about 55.6 km.
            Assert.InRange(Earth.GetNearestDistance(beside, b, c), 55.4, 55.8);
            // Past either end of the segment, the nearest distance is the distance to that end.
            Assert.Equal(Earth.GetDistance(beforeB, b), Earth.GetNearestDistance(beforeB, b, c), 6);
            Assert.Equal(Earth.GetDistance(afterC, c), Earth.GetNearestDistance(afterC, b, c), 6);
            // A segment whose two ends are the same point gives the plain distance to that point.
            Assert.Equal(Earth.GetDistance(beside, b), Earth.GetNearestDistance(beside, b, b), 6);
            Assert.Equal(0, Earth.GetNearestDistance(b, b, c));
            Assert.Equal(1, Earth.GetMiddle(b, c).Lng, 6);

            double lng = 0, lat = 0, speed = 0;
            // The string is longitude, latitude, then an optional speed. Without a speed the parse
            // still succeeds and sets speed to -1, and a single value fails.
            Assert.True(Earth.GetLngLatFromString("116.4,39.9,12.5", ref lng, ref lat, ref speed));
            Assert.Equal((116.4, 39.9, 12.5), (lng, lat, speed));
            Assert.True(Earth.GetLngLatFromString("116.4,39.9", ref lng, ref lat, ref speed));
            Assert.Equal(-1, speed);
            Assert.False(Earth.GetLngLatFromString("116.4", ref lng, ref lat, ref speed));
        }

        [Fact]
        public void BaiduConversionAndItsInverse()
        {
            // gcj2bd returns latitude then longitude. The shift is expected to be between 0.3 and
            // 2 km.
            var bd = GPS2BaiduCoord.gcj2bd(39.9042, 116.4074);
            Assert.InRange(Earth.GetDistance(new Point(39.9042, 116.4074), new Point(bd[0], bd[1])), 0.3, 2);
            var gcj = GPS2BaiduCoord.bd2gcj(bd[0], bd[1]);
            // Converting back lands within 5 m, 0.005 km, of the start, so the inverse only comes
            // close to the original point.
            Assert.InRange(Earth.GetDistance(new Point(39.9042, 116.4074), new Point(gcj[0], gcj[1])), 0, 0.005);
        }

        [Fact]
        public void RunningDataSections()
        {
            // SectionName decides which typed view is filled: ".Basic" fills Basic and ".Extends"
            // fills Extends, and the other stays null.
            var basic = new RunningDataGroupItem { SectionName = "RunningData.Basic", RegisterItems = JObject.Parse("{\"RJBFB\":54.3,\"YL\":1.2}") };
            Assert.Equal(54.3f, basic.Basic.RJBFB);
            Assert.Null(basic.Extends);
            var extends = new RunningDataGroupItem { SectionName = "RunningData.Extends", RegisterItems = JObject.Parse("{\"WD1\":-150}") };
            Assert.Equal(-150f, extends.Extends.WD1);
            Assert.Null(extends.Basic);
        }

        [Fact]
        public void TankBoxStatisticReadsTheMemo()
        {
            // Memo values are strings. RJBFB and YL are in hundredths, so "5432" becomes 54.32 and
            // "123" becomes 1.23, while WD1 "-150" is read unscaled as -150. The second group
            // supplies the temperatures.
            var tank = new TankInstance { id = 3, tankName = "T3", runningDataMemo = "{\"GroupItem\":[{\"RegisterItems\":{\"RJBFB\":\"5432\",\"YL\":\"123\"}},{\"RegisterItems\":{\"WD1\":\"-150\",\"WD2\":\"-140\"}}]}" };
            var stat = new TankBoxStatistic(tank);
            Assert.Equal(54.32f, stat.Percent);
            Assert.Equal(1.23f, stat.Pressure);
            Assert.Equal(-150f, stat.WD1);
            Assert.Equal("无", stat.Warning);

            // A memo that is not JSON leaves the readings and the warning null instead of throwing
            // from the constructor.
            var bad = new TankBoxStatistic(new TankInstance { id = 4, runningDataMemo = "not json" });
            Assert.Null(bad.Percent);
            Assert.Null(bad.Pressure);
            Assert.Null(bad.Warning);
        }
    }
}
