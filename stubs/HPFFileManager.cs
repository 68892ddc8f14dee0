// Stand-in for the maker's DF.HPFInterface library, which can't be had. It does not read the maker's HPF
// layout: it reads a plain recording of its own, an HPFRecording as XmlSerializer writes it (see README.md).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Utilities;

namespace DF.HPFInterface
{
    public enum EMMFileType
    {
        EMMFileSocketStreamMonitor
    }

    public class HPFFileManager
    {
        HPFRecording mRecording;

        public HPFFileManager(DFStorageManager storageManager, EMMFileType fileType)
        {
        }

        /// <summary>
        /// The path of the recording.
        /// </summary>
        public string DSN { get; set; }

        public HPFFileHeader FileHeader
        {
            get { return mRecording.Header; }
        }

        public List<HPFChannelInfo> ChannelInfo
        {
            get { return mRecording.Channels; }
        }

        public SampleTime FirstAvailableTime
        {
            get { return new SampleTime(mRecording.FirstTime); }
        }

        /// <summary>
        /// The sample time of the last sample of the longest channel.
        /// </summary>
        public SampleTime LastAvailableTime
        {
            get { return new SampleTime(mRecording.FirstTime + mRecording.Channels.Max(ch => ch.Data.Length) - 1); }
        }

        public void OpenFileForRead()
        {
            using (FileStream stream = File.OpenRead(DSN))
                mRecording = (HPFRecording)new XmlSerializer(typeof(HPFRecording)).Deserialize(stream);

            foreach (HPFChannelInfo ch in mRecording.Channels)
                ch.Data = Array.ConvertAll((ch.Samples ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                    s => float.Parse(s, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Fills entry.Data with the samples of the entry's channel from T1 to T2, both included; fails,
        /// leaving Data as it was, for a channel or a span that the file does not hold.
        /// </summary>
        public void ReadData(SignalCache.CacheEntry entry, out bool failed)
        {
            int chan = entry.Channel.LocalChannelDataSource.FileManagerIndex;
            long from = entry.T1 - mRecording.FirstTime;
            long to = entry.T2 - mRecording.FirstTime;

            failed = chan < 0 || chan >= ChannelInfo.Count || from < 0 || to < from || to >= ChannelInfo[chan].Data.Length;
            if (failed)
                return;

            entry.Data = new float[to - from + 1];
            Array.Copy(ChannelInfo[chan].Data, from, entry.Data, 0, entry.Data.Length);
            entry.IoPending = false;
        }

        /// <summary>
        /// Fails when no file is open.
        /// </summary>
        public void CloseFile()
        {
            if (mRecording == null)
                throw new InvalidOperationException("No HPF file is open.");
            mRecording = null;
        }

        public void ForceCloseFile()
        {
            CloseFile();
        }
    }

    [XmlRoot("HPFRecording")]
    public class HPFRecording
    {
        /// <summary>
        /// The sample time of every channel's first sample.
        /// </summary>
        [XmlAttribute] public long FirstTime { get; set; }
        public HPFFileHeader Header { get; set; }
        [XmlArrayItem("Channel")] public List<HPFChannelInfo> Channels { get; set; } = new List<HPFChannelInfo>();
    }

    public class HPFFileHeader
    {
        [XmlAttribute] public string RecordingDate { get; set; }
        [XmlAttribute] public string TestRunName { get; set; }
        [XmlAttribute] public string SetRunName { get; set; }
        [XmlAttribute] public string RepRunName { get; set; }
        [XmlAttribute] public string TestConfigName { get; set; }
        [XmlAttribute] public string SubjectName { get; set; }
        [XmlAttribute] public string OperatorName { get; set; }
        [XmlAttribute] public string Comments { get; set; }
    }

    /// <summary>
    /// One channel's description; its samples are the element's text, separated by white space.
    /// </summary>
    public class HPFChannelInfo
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Unit { get; set; }
        [XmlAttribute] public double PerChannelSampleRate { get; set; }
        [XmlAttribute] public double RequestedPerChannelSampleRate { get; set; }
        [XmlAttribute] public double ExternalGain { get; set; }
        [XmlAttribute] public double InternalGain { get; set; }
        [XmlAttribute] public double ExternalOffset { get; set; }
        [XmlAttribute] public double InternalOffset { get; set; }
        [XmlAttribute] public int PhysicalChannelNumber { get; set; }
        [XmlAttribute] public int SystemChannelNumber { get; set; }
        [XmlAttribute] public string StartTrigger { get; set; }
        [XmlAttribute] public string StopTrigger { get; set; }
        [XmlAttribute] public long RequestedNumberOfSamples { get; set; }
        [XmlAttribute] public int PerChannelBaseFrequencyDivider { get; set; } = 1;

        /// <summary>
        /// An HTML colour: a name such as Red, or #RRGGBB.
        /// </summary>
        [XmlAttribute("Color")] public string ColorText { get; set; }

        [XmlIgnore]
        public Color Color
        {
            get { return ColorTranslator.FromHtml(ColorText); }
        }

        [XmlText] public string Samples { get; set; }

        internal float[] Data;
    }
}
