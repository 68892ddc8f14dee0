/*
 * Wraps a file manager for reading recorded files and exposes it as a serviced COM component.
 * OpenHPFFile builds a storage manager and a file manager, then opens the named file for reading.
 * Every getter and ReadData then reads through that manager, so the file must be opened first.
 * Channel getters index the manager's channel list, header getters read its file header, and
 * ReadData pulls one channel's samples for a time span into a new float array.
 */
using System;
using DF.HPFInterface;
using DF;
using Base;

namespace EW4COM
{
    [System.EnterpriseServices.MustRunInClientContext(false)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ProgId("EW4COMPlus.HPFAccess")]
    [System.Runtime.InteropServices.Guid("5F469611-93F5-438c-A75B-5E489761BF2F")]
    public class HPFAccess : System.EnterpriseServices.ServicedComponent, _HPFAccess
    {
        /// <summary>
        /// Storage manager created alongside the file manager; ReadData passes both to the channel
        /// data source it builds.
        /// </summary>
        DFStorageManager mStmBlock;
        /// <summary>
        /// Null until OpenHPFFile; every getter and read goes through it, so each needs an open
        /// file.
        /// </summary>
        HPFFileManager mHpfManager;

        public HPFAccess( )
        {
        }

        public void OpenHPFFile(string fileName)
        {
            // A file still open is closed before new storage and file managers replace its own.
            if (mHpfManager != null)
                CloseHPFFile();
            // The old file is closed through CloseHPFFile, which swallows errors, so a failing
            // close does not stop the new file from opening; fresh managers are then built for the
            // new file name.
            mStmBlock = new DFStorageManager();
            mHpfManager = new HPFFileManager(mStmBlock, EMMFileType.EMMFileSocketStreamMonitor);
            mHpfManager.DSN = fileName;
            mHpfManager.OpenFileForRead();
        }

        /// <summary>
        /// Both spellings return the same value, the file's first available time cast to int, each
        /// under its own COM dispatch id.
        /// </summary>
        public int GetFirstAvailibleTime()
        {
            return (int)mHpfManager.FirstAvailableTime;
        }

        public int GetFirstAvailableTime()
        {
            return (int)mHpfManager.FirstAvailableTime;
        }

        /// <summary>
        /// Same pairing as above for the last available time, cast to int.
        /// </summary>
        public int GetLastAvailibleTime()
        {
            return (int)mHpfManager.LastAvailableTime;
        }

        public int GetLastAvailableTime()
        {
            return (int)mHpfManager.LastAvailableTime;
        }

        public int GetChannelCount()
        {
            return mHpfManager.ChannelInfo.Count;
        }

        /// <summary>
        /// chanIdx indexes the file manager's channel list, 0 to GetChannelCount() - 1; the
        /// per-channel getters below all read the same entry.
        /// </summary>
        public string GetChannelName( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].Name;
        }

        public string GetChannelUnit( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].Unit;
        }

        public double GetPerChannelSampleRate( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].PerChannelSampleRate;
        }

        public double GetRequestedPerChannelSampleRate( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].RequestedPerChannelSampleRate;
        }

        public double GetChannelExternalGain( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].ExternalGain;
        }

        public double GetChannelInternalGain( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].InternalGain;
        }

        public double GetChannelExternalOffset( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].ExternalOffset;
        }

        public double GetChannelInternalOffset( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].InternalOffset;
        }

        public int GetChannelPhysicalChannel( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].PhysicalChannelNumber;
        }

        public int GetChannelSystemChannel( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].SystemChannelNumber;
        }

        public string GetStartTrigger( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].StartTrigger;
        }

        public string GetStopTrigger( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].StopTrigger;
        }

        public long GetRequestedNumberOfSamples( int chanIdx )
        {
            return mHpfManager.ChannelInfo[chanIdx].RequestedNumberOfSamples;
        }

        public System.Drawing.Color GetChannelColor(int chanIdx)
        {
            return mHpfManager.ChannelInfo[chanIdx].Color;
        }

        /// <summary>
        /// Builds a cache entry for the span time1 to time2 whose channel source is a
        /// storage-manager data source pointing at file channel chan. It has the file manager fill
        /// that entry, then returns a new array holding a copy of the entry's samples.
        /// </summary>
        public float[] ReadData( int chan, int time1, int time2 )
        {
            float[] retVal;

            SignalCache.CacheEntry entry = new SignalCache.CacheEntry();
            entry.T1 = new Utilities.SampleTime(time1);
            entry.T2 = new Utilities.SampleTime(time2);
            
            entry.Channel = new StorageManagerChannel();
            entry.Channel.SourceChannel = null;
            StorageManagerCDS sm = new StorageManagerCDS(mStmBlock, mHpfManager);
            sm.FileManagerIndex = chan;
            entry.Channel.LocalChannelDataSource = sm;
            // The entry is marked as having I/O pending, with a fresh loaded-span record, before
            // it is handed to the file manager.
            entry.IoPending = true;
            entry.DataLoaded = new SignalCache.TimeSpanLoaded();

            bool retFailed;
            mHpfManager.ReadData(entry, out retFailed);

            retVal = new float[entry.Data.Length];
            Array.Copy(entry.Data, retVal, entry.Data.Length);

            return retVal;
        }

        /// <summary>
        /// Any exception, including one from a file that was never opened, is caught and discarded,
        /// so this call does not throw; ForceCloseHPFFile has no such guard.
        /// </summary>
        public void CloseHPFFile()
        {
            try
            {
                mHpfManager.CloseFile();
            }
            catch { }
        }

        public void ForceCloseHPFFile()
        {
            mHpfManager.ForceCloseFile();
        }

        /// <summary>
        /// Header fields are returned as the open file's header holds them.
        /// </summary>
        public string GetRecordingDate()
        {
            return mHpfManager.FileHeader.RecordingDate;
        }

        public string GetTestRunName()
        {
            return mHpfManager.FileHeader.TestRunName;
        }

        public string GetSetRunName()
        {
            return mHpfManager.FileHeader.SetRunName;
        }

        public string GetRepRunName()
        {
            return mHpfManager.FileHeader.RepRunName;
        }

        public string GetTestConfigName()
        {
            return mHpfManager.FileHeader.TestConfigName;
        }

        public string GetSubjectName()
        {
            return mHpfManager.FileHeader.SubjectName;
        }

        public string GetOperatorName()
        {
            return mHpfManager.FileHeader.OperatorName;
        }

        public string GetComments()
        {
            return mHpfManager.FileHeader.Comments;
        }

        /// <summary>
        /// The file's last available time is multiplied by the channel's base frequency divider
        /// before the cast, so 1000 times 2 gives 2000; both spellings compute the same value.
        /// </summary>
        public int GetChannelLastAvailibleTime(int chanIdx)
        {
            return (int)(mHpfManager.LastAvailableTime * mHpfManager.ChannelInfo[chanIdx].PerChannelBaseFrequencyDivider);
        }

        public int GetChannelLastAvailableTime(int chanIdx)
        {
            return (int)(mHpfManager.LastAvailableTime * mHpfManager.ChannelInfo[chanIdx].PerChannelBaseFrequencyDivider);
        }
    }
}
