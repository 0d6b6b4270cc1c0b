/*
 * Checks the chart control's database queries end to end. Each test fills tables through a
 * ChartingDatabase, mostly with rows from the helpers, then calls ChartingBaseViewModel or a data
 * source and compares the result with numbers that follow from those rows. AddProcessData gives
 * two day tables with points at 10:00 and 20:00 and the virtual device Sum of PM1, and AddRun
 * gives a recipe run of two hours. LoadSource sets a source's VirtualDeviceTable from
 * ReadDbDataNameList, and the virtual device test uses that source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DataAnalysisControl.Core;
using Torrozo.DataAnalysis.Core;
using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.ViewModel;
using Xunit;

namespace Torrozo.Tests.Charting
{
    /// <summary>
    /// The chart control's data jobs against a database of each test's own.
    /// </summary>
    public class ChartingDataTests
    {
        private const string A = "PM.PCs.A.Feedback";
        private const string B = "PM.PCs.B.Feedback";
        /// <summary>
        /// This is the name under which the device Sum of PM1 appears in the channel list and as
        /// the key of the device table.
        /// </summary>
        private const string Sum = "PM.VirtualDevice.Sum";
        /// <summary>
        /// The days are fixed so that each point falls into a known day table, and the ranges below
        /// can cross from one day into the next.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime(2024, 3, 18);
        private static readonly DateTime Day2 = Day1.AddDays(1);

        [Fact]
        public void RecipeSearchFindsTheChambersRunsInTheRange()
        {
            using (var db = new ChartingDatabase("search"))
            {
                AddRun(db, "run1", "PM1", Day1.AddHours(8));
                AddRun(db, "run2", "PM2", Day1.AddHours(9));
                AddRun(db, "run3", "PM1", Day2.AddHours(8));

                // Only run1 is in both the chamber and the range: run2 ran in PM2, and run3 began
                // on the next day.
                var runs = new ChartingBaseViewModel().GetSusceptorList(Day1, Day1.AddHours(23), "PM1");

                Assert.Equal(new[] { "run1" }, runs.Select(r => r.RecipeRunGuid));
                // The short name is the part of RecipeName after the timestamp prefix that AddRun
                // writes.
                Assert.Equal("Growth", runs[0].RecipeShortName);
                Assert.Equal("W1+W2", runs[0].WaferOnSusceptor);
            }
        }

        [Fact]
        public void ChannelListOfADayHoldsItsColumnsAndTheChambersVirtualDevices()
        {
            using (var db = new ChartingDatabase("channels"))
            {
                AddProcessData(db);
                string reason;
                List<string> names;
                Dictionary<string, Tuple<string, List<string>>> devices;

                new ChartingBaseViewModel().ReadDbDataNameList(Day1.AddHours(9), "PM1", out reason, out names, out devices);

                // The list is sorted because its order is not asserted; in ordinal order the
                // lower-case "time" comes after every "PM." name.
                Assert.Equal(new[] { A, B, Sum, "time" }, names.OrderBy(n => n, StringComparer.Ordinal));
                // The inputs of the device are the channels its formula reads, in the order they
                // appear in the formula.
                Assert.Equal(new[] { A, B }, devices[Sum].Item2);
            }
        }

        [Fact]
        public void SourceGetsDataAcrossTwoDaysInTheOrderAsked()
        {
            using (var db = new ChartingDatabase("twodays"))
            {
                AddProcessData(db);
                List<DataItem> items;

                // The range from noon to noon holds only the 20:00 point of Day1 and the 10:00
                // point of Day2, so each item gets two values.
                Assert.True(new PostgreSqlDataSource { ChamberName = "PM1" }.GetData(new List<string> { B, A }, Day1.AddHours(12), Day2.AddHours(12), out items));

                // Items come back in the order the names were asked, B before A, not in column
                // order.
                Assert.Equal(new[] { B, A }, items.Select(i => i.DataName));
                Assert.Equal(new[] { Day1.AddHours(20), Day2.AddHours(10) }, items[0].TimeStamp);
                Assert.Equal(new[] { 20f, 30f }, items[0].RawData);
                Assert.Equal(new[] { 2f, 3f }, items[1].RawData);
            }
        }

        [Fact]
        public void VirtualDeviceIsComputedByItsLuaFormula()
        {
            using (var db = new ChartingDatabase("virtualdevice"))
            {
                AddProcessData(db);
                PostgreSqlDataSource source = LoadSource();
                List<DataItem> items;

                Assert.True(source.GetData(new List<string> { Sum }, Day1, Day2.AddHours(23), out items));

                // Each value is (A + B) * 2 at one time: (1 + 10) * 2 = 22, then 44, 66 and 88
                // over the four points of both days.
                Assert.Equal(new[] { 22f, 44f, 66f, 88f }, items[0].RawData);
                Assert.Equal(new[] { Day1.AddHours(10), Day1.AddHours(20), Day2.AddHours(10), Day2.AddHours(20) }, items[0].TimeStamp);
            }
        }

        [Fact]
        public void RecipeStepsAreTheRunsStepStartsInTimeOrderAfterNull()
        {
            using (var db = new ChartingDatabase("steps"))
            {
                string insert = "INSERT INTO \"SusceptorData\" (\"SusceptorId\", \"ItemType\", \"Time\", \"ItemRemark\") VALUES (@p0, @p1, @p2, @p3);";
                // The steps are inserted out of time order. The RecipeEnd row and run2's row must
                // not show up in run1's steps.
                db.Execute(insert, "run1", "RecipeStepStart", Day1.AddHours(8).AddMinutes(10), "工艺运行中：开始Growth");
                db.Execute(insert, "run1", "RecipeStepStart", Day1.AddHours(8).AddMinutes(5), "工艺运行中：开始Heat");
                db.Execute(insert, "run1", "RecipeEnd", Day1.AddHours(9), "end");
                db.Execute(insert, "run2", "RecipeStepStart", Day1.AddHours(9), "工艺运行中：开始Cool");

                var steps = new ChartingBaseViewModel().GetRecipeStepInfo("run1");

                // A "NULL" step at DateTime.MinValue comes first. The fixed remark prefix is
                // dropped, and Heat at 8:05 sorts before Growth at 8:10.
                Assert.Equal(new[] { "NULL", "Heat", "Growth" }, steps.Select(s => s.StepName));
                Assert.Equal(new[] { DateTime.MinValue, Day1.AddHours(8).AddMinutes(5), Day1.AddHours(8).AddMinutes(10) }, steps.Select(s => s.StepTime));
            }
        }

        [Fact]
        public void WaferDisplayIndexIsThatOfTheRunStartedThenInTheChamber()
        {
            using (var db = new ChartingDatabase("wafers"))
            {
                AddRun(db, "run1", "PM1", Day1.AddHours(8));
                AddRun(db, "run2", "PM1", Day1.AddHours(9));
                db.Execute("INSERT INTO \"WaferDisplayIndex\" (\"Id\", \"DisplayIndex\") VALUES (@p0, @p1), (@p2, @p3);", "run1", "03,01,02", "run2", "02,01");

                // At 8:00 in PM1 the run that started is run1, so its index is returned and run2's
                // is not.
                Assert.Equal("03,01,02", new ChartingBaseViewModel().GetWaferDisplayIndex(Day1.AddHours(8), "PM1"));
            }
        }

        [Fact]
        public void ArchiveOfASourceLoadsBackTheSameData()
        {
            using (var db = new ChartingDatabase("archive"))
            {
                AddProcessData(db);
                PostgreSqlDataSource source = new PostgreSqlDataSource { ChamberName = "PM1" };
                DateTime end = Day2.AddHours(20);
                Dictionary<string, DataItem> datas;
                // These are the same channels and range that the archive is written with and read
                // back for below.
                Assert.True(source.GetDbData("PM1", Day1, end, new[] { A, B }, out datas));
                string file = Path.Combine(Path.GetTempPath(), "torrozo_test.arch");
                ObjectSerializer.SerializeObjectToBinaryFile(file, new ArchivedFile
                {
                    ChamId = "PM1",
                    BeginTime = Day1,
                    EndTime = end,
                    Datas = datas,
                    RecipeSteps = new List<KeyValuePair<DateTime, string>>()
                });

                var archive = new ArchievedFileDataSource(file);
                List<DataItem> expected, loaded;
                source.GetData(new List<string> { A, B }, Day1, end, out expected);
                Assert.True(archive.GetData(new List<string> { A, B }, Day1, end, out loaded));
                DataItem last;
                // With begin and end both at Day2 20:00, only the last point of A is left, which
                // is 4.
                archive.GetData(A, end, end, out last);
                // The file is removed before the asserts, since everything they need has already
                // been read.
                File.Delete(file);

                // The chamber name comes from the archive's ChamId and not from the file name.
                Assert.Equal("PM1", archive.ChamberName);
                Assert.Equal(expected.Select(i => i.TimeStamp), loaded.Select(i => i.TimeStamp));
                Assert.Equal(expected.Select(i => i.RawData), loaded.Select(i => i.RawData));
                Assert.Equal(new[] { 4f }, last.RawData);
            }
        }

        [Fact]
        public void FileThatIsNoArchiveGivesNoSource()
        {
            // This test opens no ChartingDatabase; it sets a TestChartingContext itself before the
            // archive source is built.
            CONTEXT.SetContext(new TestChartingContext());
            string file = Path.Combine(Path.GetTempPath(), "torrozo_test_broken.arch");
            File.WriteAllText(file, "no archive");

            // Plain text cannot be deserialized, so the constructor throws instead of giving a
            // source with no data.
            Assert.Throws<SerializationException>(() => new ArchievedFileDataSource(file));
            File.Delete(file);
        }

        private static void AddRun(ChartingDatabase db, string guid, string chamber, DateTime begin)
        {
            // RecipeName is the begin time as yyyyMMddHHmmss followed by "_Growth", and every run
            // ends two hours after it begins.
            db.Execute("INSERT INTO \"RecipeRunHistory\" (\"RecipeRunGuid\", \"ProcessIn\", \"RecipeName\", \"ProcessBeginTime\", \"ProcessEndTime\", \"WafersOnSusceptor\") VALUES (@p0, @p1, @p2, @p3, @p4, @p5);",
                guid, chamber, begin.ToString("yyyyMMddHHmmss") + "_Growth", begin, begin.AddHours(2), "W1+W2");
        }

        /// <summary>
        /// Two days of channels A and B, and the virtual device Sum = (A + B) * 2 of PM1.
        /// </summary>
        private static void AddProcessData(ChartingDatabase db)
        {
            string[] columns = { A, B };
            // Each tuple holds one timestamp and the values of that row, given in column order A
            // then B.
            db.AddDayTable(Day1, columns, Tuple.Create(Day1.AddHours(10), new[] { 1f, 10f }), Tuple.Create(Day1.AddHours(20), new[] { 2f, 20f }));
            db.AddDayTable(Day2, columns, Tuple.Create(Day2.AddHours(10), new[] { 3f, 30f }), Tuple.Create(Day2.AddHours(20), new[] { 4f, 40f }));
            // The formula names the channels by their full column names, and the channel test
            // expects exactly A and B as the device's inputs.
            db.Execute("INSERT INTO \"VirtualDevice\" (\"ChamberID\", \"DeviceName\", \"LastModifyDate\", \"FunctionBlock\") VALUES (@p0, @p1, @p2, @p3);",
                "PM1", "Sum", "2024/03/18 08:00:00", "var1 = PM.PCs.A.Feedback + PM.PCs.B.Feedback; //sum\nreturn var1 * 2;");
        }

        /// <summary>
        /// The source of PM1 with its channels and virtual devices, as the source selection builds it.
        /// </summary>
        private static PostgreSqlDataSource LoadSource()
        {
            string reason;
            List<string> names;
            Dictionary<string, Tuple<string, List<string>>> devices;
            // The device table is read for the day of Day1, which holds the VirtualDevice row
            // written by AddProcessData.
            new ChartingBaseViewModel().ReadDbDataNameList(Day1, "PM1", out reason, out names, out devices);
            return new PostgreSqlDataSource { ChamberName = "PM1", VirtualDeviceTable = devices };
        }
    }
}
