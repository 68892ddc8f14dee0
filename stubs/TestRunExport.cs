// Stand-in for the maker's Base library, which can't be had: the records of a test-run export and its import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Base
{
    /// <summary>
    /// One exported test run; each child record names its parent's Key.
    /// </summary>
    public class TestRunExport
    {
        public DBTestRun TestRun { get; set; }
        public List<DBSetRun> SetRuns { get; set; } = new List<DBSetRun>();
        public List<DBRepRun> RepRuns { get; set; } = new List<DBRepRun>();
        public List<DBDataset> Datasets { get; set; } = new List<DBDataset>();
        public List<DBFileMapping> FileMappings { get; set; } = new List<DBFileMapping>();
    }

    public class DBTestRun
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public DateTime DateCreated { get; set; }
        [XmlAttribute] public DateTime DateModified { get; set; }
    }

    public class DBSetRun
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public int Key { get; set; }
    }

    public class DBRepRun
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public int Key { get; set; }
        [XmlAttribute] public int ForSetRunLink { get; set; }
        public SerializableDictionary<string, string> Props { get; set; } = new SerializableDictionary<string, string>();
    }

    public class DBDataset
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public int Key { get; set; }
        [XmlAttribute] public int ForRepRun { get; set; }
    }

    public class DBFileMapping
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public int ForDataset { get; set; }
        [XmlAttribute] public string FullFilePath { get; set; }
    }

    /// <summary>
    /// Reads an export file, as XmlSerializer writes the dictionary of test runs by name.
    /// </summary>
    public class XMLImportCmd
    {
        readonly string mPath;

        public XMLImportCmd(string path)
        {
            mPath = path;
        }

        public SerializableDictionary<string, TestRunExport> ExportCollection { get; private set; }

        public void Do()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SerializableDictionary<string, TestRunExport>));
            using (FileStream stream = File.OpenRead(mPath))
                ExportCollection = (SerializableDictionary<string, TestRunExport>)serializer.Deserialize(stream);
        }
    }
}
