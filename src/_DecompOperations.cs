/*
 * Declares the IDispatch COM interface of DecompOperations; callers load four channels, set the
 * three times, run the check, then read the metrics.
 */
using System;

namespace EW4COM
{
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("915F3AFB-449B-48d7-B8E5-CF9A801D1474")]
    public interface _DecompOperations
    {
        [System.Runtime.InteropServices.DispId(1)]
        void LoadData(int channel, Double[] data, Double Fs);

        [System.Runtime.InteropServices.DispId(2)]
        void SetTimes(Int64 startTime, Int64 quietTime, Int64 endTime);

        [System.Runtime.InteropServices.DispId(3)]
        Boolean RunSignalQualityCheck();

        /// <summary>
        /// The four values come back through out parameters, taken from the state left by the last
        /// check.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        void GetSignalQualityMetrics(out float noiseLevel, out float frequencyLevel, out float SNR, out Boolean emgContamination);
    }
}
