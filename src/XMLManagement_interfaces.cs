/*
 * Declares the IDispatch-only COM interfaces implemented by XMLImportOperation and TestDataAccess,
 * so late-bound callers reach their methods by dispatch id. Callers import a file, pick an export
 * by index, then drill down with the index chain set run, rep run, dataset, file mapping.
 */
using System;

namespace EW4COM
{
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("EF546848-A570-4421-B44D-FE35DBC3B2C6")]
    public interface _XMLImportOperation
    {
        /// <summary>
        /// Late-bound callers bind to these dispatch ids, so changing one breaks callers that hold
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void PerformXMLImport(String inPath);

        [System.Runtime.InteropServices.DispId(2)]
        Int32 GetImportedCount();

        [System.Runtime.InteropServices.DispId(3)]
        System.String GetNameAt(System.Int32 idx);

        /// <summary>
        /// Declared with the class type, so the caller receives a new TestDataAccess object for the
        /// chosen export.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        TestDataAccess GetTestDataAt(System.Int32 idx);
    }

    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("77074C58-04FC-479f-BEDE-0B04C39616F1")]
    public interface _TestDataAccess
    {
        [System.Runtime.InteropServices.DispId(1)]
        System.String GetTestRunName();
        [System.Runtime.InteropServices.DispId(2)]
        DateTime GetTestRunDateCreated();
        [System.Runtime.InteropServices.DispId(3)]
        DateTime GetTestRunDateModified();

        [System.Runtime.InteropServices.DispId(4)]
        System.String[] GetSetRuns();
        [System.Runtime.InteropServices.DispId(5)]
        System.String[] GetRepRunsForSetRun(System.Int32 setRunIdx);
        [System.Runtime.InteropServices.DispId(6)]
        System.String[] GetDatasetsForRepRun(System.Int32 setRunIdx, System.Int32 repRunIdx);
        /// <summary>
        /// Each deeper call repeats the indices of every level above it, since TestDataAccess keeps
        /// no selection between calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        System.String[] GetFileMappingsForDataset(System.Int32 setRunIdx, System.Int32 repRunIdx, System.Int32 datasetIdx);
        [System.Runtime.InteropServices.DispId(8)]
        System.String GetPathForFileMapping(System.Int32 setRunIdx, System.Int32 repRunIdx, System.Int32 datasetIdx, System.Int32 filemappingIdx);

        [System.Runtime.InteropServices.DispId(9)]
        System.String GetRepType(System.Int32 setRunIdx, System.Int32 repRunIdx);
        /// <summary>
        /// Returns an n-by-2 array, one row per property, with the key in column 0 and the value in
        /// column 1.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        System.String[,] GetRepProps(System.Int32 setRunIdx, System.Int32 repRunIdx);
    }
}
