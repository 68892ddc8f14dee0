// Stand-in for the maker's Utilities library, which can't be had: only the members EW4COM calls.
using System;

namespace Utilities
{
    /// <summary>
    /// A position in a recording, counted in samples; it converts to that sample index.
    /// </summary>
    public struct SampleTime
    {
        public Int64 mInt;

        public SampleTime(Int64 sample)
        {
            mInt = sample;
        }

        public static implicit operator Int64(SampleTime time)
        {
            return time.mInt;
        }
    }

    public static class Utilities
    {
        /// <summary>
        /// Statistics of the first count samples; acRms is the RMS about the mean. The flag asks
        /// for nothing here.
        /// </summary>
        public static void FastSignalCharacteristics(float[] data, int count, bool flag, out float rms, out float average,
            out float minValue, out float maxValue, out float acRms)
        {
            double sum = 0, sumOfSquares = 0;
            minValue = float.MaxValue;
            maxValue = float.MinValue;
            for (int i = 0; i < count; i++)
            {
                sum += data[i];
                sumOfSquares += (double)data[i] * data[i];
                minValue = Math.Min(minValue, data[i]);
                maxValue = Math.Max(maxValue, data[i]);
            }
            double mean = sum / count;

            double deviations = 0;
            for (int i = 0; i < count; i++)
                deviations += (data[i] - mean) * (data[i] - mean);

            average = (float)mean;
            rms = (float)Math.Sqrt(sumOfSquares / count);
            acRms = (float)Math.Sqrt(deviations / count);
        }
    }
}
