using System;
using EW4COM;
using Xunit;

namespace EW4COM.Tests
{
    /// <summary>
    /// Four channels at 2000 Hz, so a tile is 50 samples: samples 0 to 299 are the quiet stretch (its
    /// first five tiles are graded), 300 to 599 the signal. Samples alternate in sign, so a stretch of
    /// amplitude a has an AC RMS of a.
    /// </summary>
    public class DecompOperationsTests
    {
        const int Fs = 2000, Tile = 50, Quiet = 300, End = 600;

        static DecompOperations Grade(Func<int, double> amplitude, out bool passed)
        {
            DecompOperations decomp = new DecompOperations();
            for (int ch = 0; ch < 4; ch++)
            {
                double[] data = new double[End];
                for (int i = 0; i < End; i++)
                    data[i] = (i % 2 == 0 ? 1 : -1) * amplitude(i);
                decomp.LoadData(ch, data, Fs);
            }
            decomp.SetTimes(0, Quiet, End);
            passed = decomp.RunSignalQualityCheck();
            return decomp;
        }

        static DecompOperations Grade(double noise, double signal, out bool passed)
        {
            return Grade(i => i < Quiet ? noise : signal, out passed);
        }

        [Fact]
        public void CleanChannelsPass()
        {
            bool passed;
            float noiseLevel, frequencyLevel, snr;
            bool emgContamination;
            Grade(1e-6, 1e-5, out passed).GetSignalQualityMetrics(out noiseLevel, out frequencyLevel, out snr, out emgContamination);

            Assert.True(passed);
            Assert.Equal(1e-6, noiseLevel, 9);
            Assert.Equal(10, snr, 3);
            Assert.Equal(0, frequencyLevel);
            Assert.False(emgContamination);
        }

        [Theory]
        [InlineData(2, false)]
        [InlineData(3, true)]
        public void MoreThanFortyPercentRejectedTilesIsEmgContamination(int rejectedTiles, bool contaminated)
        {
            // The last tiles of the graded five are twice the first, so each of them is rejected.
            bool passed;
            float noiseLevel, frequencyLevel, snr;
            bool emgContamination;
            Grade(i => i >= Quiet ? 1e-5 : i / Tile >= 5 - rejectedTiles ? 2e-6 : 1e-6, out passed)
                .GetSignalQualityMetrics(out noiseLevel, out frequencyLevel, out snr, out emgContamination);

            Assert.Equal(contaminated, emgContamination);
            Assert.Equal(!contaminated, passed);
            Assert.Equal(1e-6, noiseLevel, 9);
        }

        [Theory]
        [InlineData(4e-6, 10, true)]
        [InlineData(5e-6, 10, false)]
        [InlineData(4e-6, 2.8, false)]
        [InlineData(2.5e-6, 2.5, true)]
        [InlineData(1e-6, 1.5, false)]
        public void NoiseLimitTightensAtLowSnrAndLowSnrFails(double noise, double snr, bool expected)
        {
            bool passed;
            Grade(noise, noise * snr, out passed);

            Assert.Equal(expected, passed);
        }
    }
}
