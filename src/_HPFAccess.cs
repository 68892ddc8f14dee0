/*
 * Declares the IDispatch COM interface implemented by HPFAccess. It covers opening, reading and
 * closing a file, plus getters for channel settings and header text. Dispatch ids 1 through 33 are
 * each used once, but they do not follow the order of the members.
 */
using System;
using System.Drawing;


namespace EW4COM
{
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("6512598B-8A41-4c59-AF38-860F6F0F1F9C")]
    public interface _HPFAccess
    {
        [System.Runtime.InteropServices.DispId(1)]
        void OpenHPFFile(System.String fileName);
        /// <summary>
        /// The Availible and Available spellings have separate dispatch ids, 2 and 31 here, 3 and
        /// 32 below, and 29 and 33 at the end, so either id reaches the same result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        Int32 GetFirstAvailibleTime();
        [System.Runtime.InteropServices.DispId(31)]
        Int32 GetFirstAvailableTime();
        [System.Runtime.InteropServices.DispId(3)]
        Int32 GetLastAvailibleTime();
        [System.Runtime.InteropServices.DispId(32)]
        Int32 GetLastAvailableTime();
        [System.Runtime.InteropServices.DispId(4)]
        Int32 GetChannelCount();
        [System.Runtime.InteropServices.DispId(5)]
        System.String GetChannelName( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(6)]
        string GetChannelUnit( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(7)]
        Double GetPerChannelSampleRate( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(8)]
        Double GetRequestedPerChannelSampleRate( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(9)]
        Double GetChannelExternalGain( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(10)]
        Double GetChannelInternalGain( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(11)]
        Double GetChannelExternalOffset( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(12)]
        Double GetChannelInternalOffset( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(13)]
        Int32 GetChannelPhysicalChannel( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(14)]
        Int32 GetChannelSystemChannel( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(15)]
        System.String GetStartTrigger( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(16)]
        System.String GetStopTrigger( Int32 chanIdx );
        [System.Runtime.InteropServices.DispId(17)]
        Int64 GetRequestedNumberOfSamples( Int32 chanIdx );
        /// <summary>
        /// Returns a System.Drawing.Color value, hence the System.Drawing import.
        /// </summary>
        [System.Runtime.InteropServices.DispId(18)]
        System.Drawing.Color GetChannelColor(int chanIdx);
        /// <summary>
        /// The channel index and both times are Int32 here; the implementation builds sample times
        /// from them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(19)]
        float[] ReadData( Int32 chan, Int32 time1, Int32 time2 );
        [System.Runtime.InteropServices.DispId(20)]
        void CloseHPFFile();
        /// <summary>
        /// Id 30 sits between 20 and 21 in declaration order; unlike CloseHPFFile, the
        /// implementation lets exceptions through.
        /// </summary>
        [System.Runtime.InteropServices.DispId(30)]
        void ForceCloseHPFFile();

        [System.Runtime.InteropServices.DispId(21)]
        String GetRecordingDate();
        [System.Runtime.InteropServices.DispId(22)]
        String GetTestRunName();
        [System.Runtime.InteropServices.DispId(23)]
        String GetSetRunName();
        [System.Runtime.InteropServices.DispId(24)]
        String GetRepRunName();
        [System.Runtime.InteropServices.DispId(25)]
        String GetTestConfigName();
        [System.Runtime.InteropServices.DispId(26)]
        String GetSubjectName();
        [System.Runtime.InteropServices.DispId(27)]
        String GetOperatorName();
        [System.Runtime.InteropServices.DispId(28)]
        String GetComments();
        [System.Runtime.InteropServices.DispId(29)]
        Int32 GetChannelLastAvailibleTime(Int32 chanIdx);
        [System.Runtime.InteropServices.DispId(33)]
        Int32 GetChannelLastAvailableTime(Int32 chanIdx);
    }
}
