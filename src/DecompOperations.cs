/*
 * Computes a signal quality verdict for four channels of sampled data. The baseline span, from the
 * start time to the quiet time, is split into 25 ms tiles. Tiles whose AC RMS jumps sharply are
 * counted as EMG, and the remaining tiles give the noise level. The span from the quiet time to
 * the end time gives the SNR. Callers must load every channel and set the three times before
 * RunSignalQualityCheck. That call fills the metric fields, which GetSignalQualityMetrics then
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utilities;
using DF;
using SignalCharacteristicData = DF.SignalUtilities.SignalCharacteristicData;

namespace EW4COM
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ProgId("EW4COM.DecompOperations")]
    [System.Runtime.InteropServices.Guid("04FD74CC-60A3-4635-90DD-275846ADF5DA")]
    public class DecompOperations : _DecompOperations
    {
        /// <summary>
        /// Fixed channel count: mData has this many slots, every per-channel loop runs over all of
        /// them and each averaged metric is divided by it, so all four slots must be loaded.
        /// </summary>
        private const int CHANNEL_COUNT = 4;

        // Constructor
        public DecompOperations()
        {
            
        }

        /// <summary>
        /// Stores the sample array in slot channel, which must be 0 to 3; Fs is shared by all
        /// channels, so the rate from the last call is the one used for every channel.
        /// </summary>
        public void LoadData(int channel, double[] data, double Fs)
        {
            mFs = Fs;

            mData[channel] = data;
        }

        /// <summary>
        /// Times are sample indices into each channel's data: start to quiet is the baseline
        /// scanned for noise, quiet to end is the signal measured for SNR.
        /// </summary>
        public void SetTimes(long startTime, long quietTime, long endTime)
        {
            mStartTime = new SampleTime(startTime);
            mQuietTime = new SampleTime(quietTime);
            mEndTime = new SampleTime(endTime);
        }

        /// <summary>
        /// Needs LoadData for all four channels and SetTimes first. Returns true only when none of
        /// the rejection checks below fires; the metrics left in the fields are read back through
        /// GetSignalQualityMetrics.
        /// </summary>
        public Boolean RunSignalQualityCheck()
        {
            mNoiseLevel = float.MaxValue;
            mFrequencyLvl50Hz = -1;
            mFrequencyLvl60Hz = -1;
            mSNR = 0.0f;
            mEmgContamination = false;

            List<SampleTime>[] metricPeriods = new List<SampleTime>[CHANNEL_COUNT];
            // Tile length is 25 ms of samples, truncated toward zero: Fs 1000 gives 25, and Fs
            // 1024 gives 25.6, so 25.
            int increment = (int)(.025 * mFs);


            int totalCount = 0;
            int EMGCount = 0;

            for (int ch = 0; ch < CHANNEL_COUNT; ch++)
            {
                metricPeriods[ch] = new List<SampleTime>();
                SignalCharacteristics(mStartTime, mQuietTime, mData[ch]);
                SignalCharacteristicData currMetric = null;
                // Tiles stop before quietTime: with start 0, quiet 100 and increment 25, dt takes
                // 0, 25 and 50, so three tiles cover samples 0 to 74.
                for (Int64 dt = mStartTime.mInt; dt < (Int64)mQuietTime - increment; dt += increment)
                {
                    SignalCharacteristicData nextMetric = SignalCharacteristics(new SampleTime(dt), new SampleTime(dt + increment), mData[ch]);
                    totalCount++;
                    // Each tile is compared with the last accepted tile, not the previous one;
                    // with an accepted AC RMS of 2.0, a tile of 2.9 is accepted and becomes the
                    // reference, while a tile of 3.1 is rejected and counted toward EMG.
                    if (currMetric == null || nextMetric.mAC_RMSValue < 1.5 * currMetric.mAC_RMSValue)
                    {
                        metricPeriods[ch].Add(new SampleTime(dt));
                        currMetric = nextMetric;
                    }
                    else
                    {
                        EMGCount++;
                    }
                }
            }

            // EMG contamination is flagged when more than 40% of all tiles were rejected
            mEmgContamination = false;
            // Multiplying by 1.0 makes this floating division; with no tiles at all it is 0/0,
            // NaN, which is not greater than 0.4, so no contamination is flagged.
            if (EMGCount / (totalCount * 1.0) > .4)
            {
                mEmgContamination = true;
            }

            mNoiseLevel = 0.0f;
            float[] noiseLevels = new float[CHANNEL_COUNT];

            for (int ch = 0; ch < CHANNEL_COUNT; ch++)
            {
                float noise = 0.0f;
                int i = 0;
                for (int j = 0; j < metricPeriods[ch].Count; j++)
                {
                    SignalCharacteristicData metric = SignalCharacteristics(metricPeriods[ch][j], new SampleTime(metricPeriods[ch][j] + increment), mData[ch]);
                    noise += metric.mAC_RMSValue;
                    i++;
                }

                // Each channel's noise is the mean AC RMS of its accepted tiles, re-measured over
                // the same spans; the overall noise level is the mean of the four channel means.
                noiseLevels[ch] = noise / i;
                mNoiseLevel += noise / i;
            }
            mNoiseLevel /= CHANNEL_COUNT;



            // SNR: AC RMS of (Quiet period -> End) divided by the channel's noise level from the accepted tiles

            mSNR = 0.0f;
            for (int ch = 0; ch < CHANNEL_COUNT; ch++)
            {
                SignalCharacteristicData metricSignal = SignalCharacteristics(mQuietTime, mEndTime, mData[ch]);
                mSNR += metricSignal.mAC_RMSValue / noiseLevels[ch];
            }

            mSNR /= CHANNEL_COUNT;

            // A channel with no accepted tiles has noise 0/0, NaN, which carries into the sum; NaN
            // is reset to 0 so the SNR <= 2 check below rejects the data.
            if (float.IsNaN(mSNR))
                mSNR = 0.0f;

            mFrequencyLvl50Hz = 0.0f;
            mFrequencyLvl60Hz = 0.0f;
            for (int ch = 0; ch < CHANNEL_COUNT; ch++)
            {
                double[] frequencyData = new double[metricPeriods[ch].Count * increment];
                int offset = 0;
                for (int i = 0; i < metricPeriods[ch].Count; i++)
                {
                    Array.Copy(mData[ch], (long)metricPeriods[ch][i], frequencyData, offset, increment);
                    offset += increment;
                }

                float[] frequencyDataFloat = new float[frequencyData.Length];
                for (int i = 0; i < frequencyData.Length; i++)
                {
                    frequencyDataFloat[i] = (float)frequencyData[i];
                }
            }

            mFrequencyLvl50Hz /= CHANNEL_COUNT;
            mFrequencyLvl60Hz /= CHANNEL_COUNT;

         
            // Each check below can only clear the result, so their order does not change the
            // outcome.
            Boolean retValue = true;

            if (mEmgContamination)
                retValue = false;

            // The allowed noise ceiling depends on SNR: above 3 the mean noise may reach 4.8e-6,
            // at 3 or below only 3e-6.
            if ((mNoiseLevel > 0.0000048 && mSNR > 3) || (mNoiseLevel > 0.000003 && mSNR <= 3))
                retValue = false;

            if (Math.Max(mFrequencyLvl50Hz, mFrequencyLvl60Hz) > 0.00000000000018)
                retValue = false;

            if (mSNR <= 2)
                retValue = false;

            return retValue;
        }

        /// <summary>
        /// Reports the fields from the last RunSignalQualityCheck; before any run they hold their
        /// initial values, so noise is float.MaxValue, frequency is Max(-1, -1) = -1, SNR is 0 and
        /// EMG is false.
        /// </summary>
        public void GetSignalQualityMetrics(out float noiseLevel, out float frequencyLevel, out float SNR, out bool emgContamination)
        {
            noiseLevel = mNoiseLevel;
            frequencyLevel = Math.Max(mFrequencyLvl50Hz, mFrequencyLvl60Hz);
            SNR = mSNR;
            emgContamination = mEmgContamination;
        }

        /// <summary>
        /// Measures data over the half-open range [t1, t2): the samples are copied as floats into a
        /// buffer of t2 - t1 entries, so t1 100 and t2 125 give 25 samples, and the library's
        /// results are packed into one metric object.
        /// </summary>
        private SignalCharacteristicData SignalCharacteristics(SampleTime t1, SampleTime t2, double[] data)
        {
            float[] currChannelData = new float[((Int64)(t2 - t1))];
            float rms, average, minValue, maxValue, acRms;
            for (Int64 i = (Int64)t1; i < (Int64)t2; i++)
            {
                currChannelData[i - (Int64)t1] = (float)data[i];
            }

            SignalCharacteristicData metric = new SignalCharacteristicData();
            Utilities.Utilities.FastSignalCharacteristics(currChannelData, currChannelData.Length, false, out rms, out average, 
                out minValue, out maxValue, out acRms);
            metric.mAC_RMSValue = acRms;
            metric.mAverage = average;
            metric.mMaxSampleValue = maxValue;
            metric.mMinSampleValue = minValue;
            metric.mRMSValue = rms;
            metric.mSampleCount = data.Length;

            return metric;
        }
        private double mFs;
        /// <summary>
        /// One array per channel, each null until LoadData fills that slot.
        /// </summary>
        private double[][] mData = new double[CHANNEL_COUNT][];
        private float mNoiseLevel = float.MaxValue;
        private float mFrequencyLvl50Hz = -1;
        private float mFrequencyLvl60Hz = -1;
        private SampleTime mStartTime;
        private SampleTime mQuietTime;
        private SampleTime mEndTime;
        private float mSNR = 0.0f;
        private Boolean mEmgContamination = false;
    }
}
