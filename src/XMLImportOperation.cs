/*
 * Runs an XML import over a path and exposes the resulting named test run exports to COM callers
 * by position. PerformXMLImport must be called first; the other methods read the collection it
 * stores and walk it in enumeration order.
 */
using System;
using System.Collections.Generic;
using Base;

namespace EW4COM
{    
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ProgId("EW4COM.XMLImportOperation")]
    [System.Runtime.InteropServices.Guid("AA69D567-4F56-4869-B3F6-28F7D8CF6564")]
    public class XMLImportOperation : _XMLImportOperation
    {
        SerializableDictionary<String, TestRunExport> mImported;

        public XMLImportOperation()
        { 
        }

        public void PerformXMLImport(string inPath)
        {
            XMLImportCmd cmd = new XMLImportCmd(inPath);
            cmd.Do();
            mImported = cmd.ExportCollection;
        }

        public int GetImportedCount()
        {
            return mImported.Count;
        }
        /// <summary>
        /// Linear walk to the idx-th key; a negative idx, or one at or beyond the count, matches
        /// nothing and throws IndexOutOfRangeException.
        /// </summary>
        public string GetNameAt(int idx)
        {
            int i = 0;
            foreach (KeyValuePair<string, TestRunExport> kvp in mImported)
            {
                if (i == idx)
                    return kvp.Key;
                i++;
            }

            throw new IndexOutOfRangeException();
        }
        /// <summary>
        /// Same walk as GetNameAt, but wraps the export at that position in a new TestDataAccess on
        /// each call.
        /// </summary>
        public TestDataAccess GetTestDataAt(int idx)
        {
            int i = 0;
            foreach (KeyValuePair<string, TestRunExport> kvp in mImported)
            {
                if (i == idx)
                    return new TestDataAccess(kvp.Value);
                i++;
            }

            throw new IndexOutOfRangeException();
        }

    }
}
