/*
 * Opens the sample recording through HPFAccess and checks the header and channel values it reads.
 * It also checks that ReadData includes both ends of its span and that a channel's last time
 * scales by its divider. The last tests cover closing twice and reading past the data.
 */
using System;
using System.Drawing;
using EW4COM;
using Xunit;

namespace EW4COM.Tests
{
    public class HPFAccessTests
    {
        static HPFAccess Open()
        {
            HPFAccess hpf = new HPFAccess();
            // The path is relative, so it is resolved against the working directory of the test
            // run.
            hpf.OpenHPFFile("samples/recording.xml");
            return hpf;
        }

        [Fact]
        public void OpensAndReadsTheRecording()
        {
            HPFAccess hpf = Open();

            Assert.Equal("2026-03-02 09:41:17", hpf.GetRecordingDate());
            Assert.Equal("Knee Flexion Study", hpf.GetTestRunName());
            Assert.Equal("Subject 07", hpf.GetSubjectName());
            Assert.Equal(0, hpf.GetFirstAvailableTime());
            // The Availible spelling returns the same last time as Available: the 80 samples from
            // time 0 end at 79.
            Assert.Equal(79, hpf.GetLastAvailibleTime());
            Assert.Equal(4, hpf.GetChannelCount());
            Assert.Equal("EMG 2", hpf.GetChannelName(1));
            Assert.Equal(400, hpf.GetPerChannelSampleRate(1));
            Assert.Equal(1000, hpf.GetChannelExternalGain(1));
            Assert.Equal(2, hpf.GetChannelSystemChannel(1));
            Assert.Equal(80, hpf.GetRequestedNumberOfSamples(1));
            Assert.Equal(Color.Lime.ToArgb(), hpf.GetChannelColor(1).ToArgb());
            // Samples 1 to 3 give three values because both ends are included.
            Assert.Equal(new[] { 4.3e-7f, 1.6e-6f, 6.2e-7f }, hpf.ReadData(1, 1, 3));
            Assert.Equal(80, hpf.ReadData(1, hpf.GetFirstAvailableTime(), hpf.GetLastAvailableTime()).Length);
            hpf.CloseHPFFile();
        }

        [Fact]
        public void ChannelLastTimeScalesByItsDivider()
        {
            HPFAccess hpf = Open();

            Assert.Equal(79, hpf.GetChannelLastAvailableTime(0));
            // Channel 0 ends at 79, while channel 3 reports 158, which is 79 scaled by that
            // channel's divider.
            Assert.Equal(158, hpf.GetChannelLastAvailableTime(3));
            Assert.Equal(158, hpf.GetChannelLastAvailibleTime(3));
        }

        [Fact]
        public void FailingCloseIsSwallowedUnlessForced()
        {
            HPFAccess hpf = Open();
            hpf.CloseHPFFile();

            // The file is already closed, so the underlying close throws
            // InvalidOperationException; this call must swallow it, while the forced close lets it
            // through.
            hpf.CloseHPFFile();
            Assert.Throws<InvalidOperationException>(() => hpf.ForceCloseHPFFile());
        }

        [Fact]
        public void ReadOutsideTheDataFails()
        {
            HPFAccess hpf = Open();

            // Samples 70 to 80 run one past the last sample, 79, so the read fails. The caller
            // then sees a NullReferenceException rather than a range error.
            Assert.Throws<NullReferenceException>(() => hpf.ReadData(0, 70, 80));
        }
    }
}
