// Stand-in for the maker's DF library, which can't be had: the storage and cache types that HPFAccess hands
// to the file manager.
using Utilities;
using DF.HPFInterface;

namespace DF
{
    public class DFStorageManager
    {
    }

    public class SignalCache
    {
        /// <summary>
        /// One read request: the samples of Channel from T1 to T2, both included, land in Data.
        /// </summary>
        public class CacheEntry
        {
            public SampleTime T1 { get; set; }
            public SampleTime T2 { get; set; }
            public StorageManagerChannel Channel { get; set; }
            public bool IoPending { get; set; }
            public TimeSpanLoaded DataLoaded { get; set; }
            public float[] Data { get; set; }
        }

        public class TimeSpanLoaded
        {
        }
    }

    public class StorageManagerChannel
    {
        public StorageManagerChannel SourceChannel { get; set; }
        public StorageManagerCDS LocalChannelDataSource { get; set; }
    }

    /// <summary>
    /// A channel's data source in an open file: the channel at FileManagerIndex.
    /// </summary>
    public class StorageManagerCDS
    {
        public StorageManagerCDS(DFStorageManager storageManager, HPFFileManager fileManager)
        {
        }

        public int FileManagerIndex { get; set; }
    }
}
