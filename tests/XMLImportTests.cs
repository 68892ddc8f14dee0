/*
 * Imports the sample export and checks the test runs it yields, by count, by name and by dates. It
 * then browses one run's set runs, rep runs, datasets and file mappings by positions relative to
 * each parent. The tests also cover rep properties and rep type, including a rep run without a
 * type, and show that positions past the end raise IndexOutOfRangeException.
 */
using System;
using EW4COM;
using Xunit;

namespace EW4COM.Tests
{
    public class XMLImportTests
    {
        static XMLImportOperation Import()
        {
            XMLImportOperation import = new XMLImportOperation();
            import.PerformXMLImport("samples/export.xml");
            return import;
        }

        [Fact]
        public void ImportCountsAndNamesTheTestRuns()
        {
            XMLImportOperation import = Import();

            // The export holds two test runs, so the valid positions are 0 and 1.
            Assert.Equal(2, import.GetImportedCount());
            Assert.Equal("Knee Flexion Study", import.GetNameAt(0));
            Assert.Equal("Gait Trial", import.GetNameAt(1));
            TestDataAccess run = import.GetTestDataAt(1);
            Assert.Equal("Gait Trial", run.GetTestRunName());
            Assert.Equal(new DateTime(2026, 5, 11, 14, 0, 0), run.GetTestRunDateCreated());
            Assert.Equal(new DateTime(2026, 5, 11, 14, 0, 0), run.GetTestRunDateModified());
        }

        [Fact]
        public void BrowsingTakesIndexesRelativeToTheParent()
        {
            TestDataAccess run = Import().GetTestDataAt(0);

            Assert.Equal(new[] { "Baseline", "Fatigue" }, run.GetSetRuns());
            // Position 1 is the Fatigue set run, and the rep runs listed are only those linked to
            // it.
            Assert.Equal(new[] { "Fatigue Rep 1", "Fatigue Rep 2" }, run.GetRepRunsForSetRun(1));
            // These positions point to the second rep run of the Fatigue set run, which holds
            // three datasets.
            Assert.Equal(new[] { "Raw EMG", "Force", "Decomposed" }, run.GetDatasetsForRepRun(1, 1));
            Assert.Equal(new[] { "Load cell" }, run.GetFileMappingsForDataset(1, 1, 1));
            Assert.Equal(new[] { "Sensor 1", "Sensor 2" }, run.GetFileMappingsForDataset(1, 1, 0));
            // Mapping 1 of dataset 0 is the second sensor, so its path is returned.
            Assert.Equal(@"C:\Data\Knee\F2_sensor2.hpf", run.GetPathForFileMapping(1, 1, 0, 1));
            Assert.Equal("Hold", run.GetRepType(1, 1));
            // The rows come out in the order the export lists the properties; the rep type is the
            // value of the Type row, Hold.
            Assert.Equal(new[,] { { "Type", "Hold" }, { "Load", "50%" } }, run.GetRepProps(1, 1));
        }

        [Fact]
        public void RepTypeIsEmptyForARepRunWithoutType()
        {
            TestDataAccess run = Import().GetTestDataAt(0);

            Assert.Equal(new[,] { { "Side", "Right" } }, run.GetRepProps(0, 1));
            // This rep run has only a Side property, so its type is empty rather than null or an
            // error.
            Assert.Equal("", run.GetRepType(0, 1));
        }

        [Fact]
        public void PositionsOutOfRangeRaise()
        {
            XMLImportOperation import = Import();

            // Position 2 is one past the two runs and raises IndexOutOfRangeException, not an
            // argument exception.
            Assert.Throws<IndexOutOfRangeException>(() => import.GetNameAt(2));
            Assert.Throws<IndexOutOfRangeException>(() => import.GetTestDataAt(2));
        }
    }
}
