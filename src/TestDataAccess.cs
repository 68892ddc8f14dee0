/*
 * Lets COM callers browse one imported test run export by position. The export keeps set runs, rep
 * runs, datasets and file mappings in flat lists, and each child points to its parent by key.
 * Every index a caller passes counts only the children of the selected parent, in collection
 * order. Each call re-walks the chain from the set run down, so no selection is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base;

namespace EW4COM
{    
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ProgId("EW4COM.TestDataAccess")]
    [System.Runtime.InteropServices.Guid("9EBD59E4-E2B8-40d1-8496-5AB338E26F9E")]
    public class TestDataAccess : _TestDataAccess
    {
        /// <summary>
        /// The export collection this object reads, held as given; all lookups walk its flat lists.
        /// </summary>
        TestRunExport mExportCollection;

        public TestDataAccess(TestRunExport inExportCollection)
        {
            mExportCollection = inExportCollection;
        }
        public string GetTestRunName()
        {
            return mExportCollection.TestRun.Name;
        }
        public DateTime GetTestRunDateCreated()
        {
            return mExportCollection.TestRun.DateCreated;
        }
        public DateTime GetTestRunDateModified()
        {
            return mExportCollection.TestRun.DateModified;
        }
        /// <summary>
        /// Set run names in list order; a set run's position here is the setRunIdx used by every
        /// other method.
        /// </summary>
        public string[] GetSetRuns()
        {
            string[] retVal = new string[mExportCollection.SetRuns.Count];

            for (int i = 0; i < retVal.Length; i++)
                retVal[i] = mExportCollection.SetRuns[i].Name;

            return retVal;
        }
        /// <summary>
        /// Rep runs belong to a set run when their ForSetRunLink equals the set run's Key; names
        /// come in collection order, which is the order repRunIdx counts in.
        /// </summary>
        public string[] GetRepRunsForSetRun(int setRunIdx)
        {
            DBSetRun selectedSetRun = mExportCollection.SetRuns[setRunIdx];

            List<string> repruns = new List<string>();

            foreach (DBRepRun repRun in mExportCollection.RepRuns)
            {
                if (repRun.ForSetRunLink == selectedSetRun.Key)
                    repruns.Add(repRun.Name);
            }

            return repruns.ToArray();
        }
        public string[] GetDatasetsForRepRun(int setRunIdx, int repRunIdx)
        {
            DBRepRun selectedRepRun = FindRepRun(setRunIdx, repRunIdx);

            
            List<string> datasets = new List<string>();
            foreach (DBDataset ds in mExportCollection.Datasets)
            {
                if (ds.ForRepRun == selectedRepRun.Key)
                    datasets.Add(ds.Name);
            }

            return datasets.ToArray();
        }
        /// <summary>
        /// Finds the dataset by counting matches the same way FindRepRun counts rep runs, then
        /// lists the names of file mappings whose ForDataset equals that dataset's Key.
        /// </summary>
        public string[] GetFileMappingsForDataset(int setRunIdx, int repRunIdx, int datasetIdx)
        {
            DBRepRun selectedRepRun = FindRepRun(setRunIdx, repRunIdx);

            DBDataset selectedDataset = null;
            int j = -1;
            foreach (DBDataset ds in mExportCollection.Datasets)
            {
                selectedDataset = ds;
                if (ds.ForRepRun == selectedRepRun.Key)
                    j++;
                if (j == datasetIdx)
                    break;
            }

            List<string> filemappings = new List<string>();
            foreach (DBFileMapping fm in mExportCollection.FileMappings)
            {
                if (fm.ForDataset == selectedDataset.Key)
                    filemappings.Add(fm.Name);
            }


            return filemappings.ToArray();
        }
        /// <summary>
        /// Counts down one level further than GetFileMappingsForDataset, stopping at the
        /// filemappingIdx-th mapping of the chosen dataset, and returns that mapping's full path.
        /// </summary>
        public string GetPathForFileMapping(int setRunIdx, int repRunIdx, int datasetIdx, int filemappingIdx)
        {
            DBRepRun selectedRepRun = FindRepRun(setRunIdx, repRunIdx);

            DBDataset selectedDataset = null;
            int j = -1;
            foreach (DBDataset ds in mExportCollection.Datasets)
            {
                selectedDataset = ds;
                if (ds.ForRepRun == selectedRepRun.Key)
                    j++;
                if (j == datasetIdx)
                    break;
            }

            DBFileMapping selectedFileMapping = null;
            j = -1;
            foreach (DBFileMapping fm in mExportCollection.FileMappings)
            {
                selectedFileMapping = fm;
                if (fm.ForDataset == selectedDataset.Key)
                    j++;
                if (j == filemappingIdx)
                    break;
            }

            return selectedFileMapping.FullFilePath;
        }
        /// <summary>
        /// Returns the rep run's Type property, or an empty string when the key is absent.
        /// </summary>
        public string GetRepType(int setRunIdx, int repRunIdx)
        {
            DBRepRun selectedRepRun = FindRepRun(setRunIdx, repRunIdx);

            if (selectedRepRun.Props.ContainsKey("Type"))
                return selectedRepRun.Props["Type"];
            else
                return "";
        }
        /// <summary>
        /// Rows follow the enumeration order of Props; column 0 holds the key and column 1 the
        /// value.
        /// </summary>
        public string[,] GetRepProps(int setRunIdx, int repRunIdx)
        {
            DBRepRun selectedRepRun = FindRepRun(setRunIdx, repRunIdx);

            string[,] retVal = new string[selectedRepRun.Props.Count, 2];

            int i = 0;
            foreach (KeyValuePair<string, string> prop in selectedRepRun.Props)
            {
                retVal[i, 0] = prop.Key;
                retVal[i++, 1] = prop.Value;
            }

            return retVal;
        }
        /// <summary>
        /// repRunIdx counts only rep runs of the chosen set run. With rep runs A (set 1), B (set
        /// 2), C (set 1) and index 1 for set 1, A makes j 0, B leaves it, and C makes j 1 and is
        /// returned. If the count never reaches the index, the loop ends on the collection's last
        /// rep run.
        /// </summary>
        private DBRepRun FindRepRun(int setRunIdx, int repRunIdx)
        {
            DBSetRun selectedSetRun = mExportCollection.SetRuns[setRunIdx];
            DBRepRun selectedRepRun = null;
            int j = -1;
            foreach (DBRepRun rr in mExportCollection.RepRuns)
            {
                selectedRepRun = rr;
                if (rr.ForSetRunLink == selectedSetRun.Key)
                    j++;
                if (j == repRunIdx)
                    break;
            }

            return selectedRepRun;
        }    
    }
}
