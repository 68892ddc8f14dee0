/*
 * Takes an export file, a recording and three sample times from the command line and prints
 * everything the library reads from them. First it imports the export and walks each test run's
 * nested set runs, rep runs, datasets and file mappings. Then it opens the recording and prints
 * its header and each channel's settings along with its first five samples. Last, it loads
 * channels 0 to 3 over the whole recording into a DecompOperations, sets the three times, runs the
 * signal quality check and prints its metrics, then closes the recording.
 */
using System;
using System.Linq;
using EW4COM;

namespace EW4COM.Example
{
    /// <summary>
    /// Does what a script client does through COM, creating the classes directly:
    /// Example EXPORT.xml RECORDING START QUIET END
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exit code 2 marks wrong usage, apart from 0 for a finished run.
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Example EXPORT.xml RECORDING START QUIET END");
                return 2;
            }

            XMLImportOperation import = new XMLImportOperation();
            import.PerformXMLImport(args[0]);
            Console.WriteLine("Imported test runs: {0}", import.GetImportedCount());
            for (int t = 0; t < import.GetImportedCount(); t++)
                PrintTestRun(import.GetNameAt(t), import.GetTestDataAt(t));

            HPFAccess hpf = new HPFAccess();
            hpf.OpenHPFFile(args[1]);
            Console.WriteLine();
            Console.WriteLine("Recording {0}", args[1]);
            Console.WriteLine("  Recorded {0}; test run {1}, set run {2}, rep run {3}", hpf.GetRecordingDate(), hpf.GetTestRunName(), hpf.GetSetRunName(), hpf.GetRepRunName());
            Console.WriteLine("  Test config {0}; subject {1}; operator {2}", hpf.GetTestConfigName(), hpf.GetSubjectName(), hpf.GetOperatorName());
            Console.WriteLine("  Comments: {0}", hpf.GetComments());
            // Each time is printed by both spellings of its accessor; the tests expect the
            // Availible spelling to give the same value as Available.
            Console.WriteLine("  First available time {0} ({1}), last {2} ({3})", hpf.GetFirstAvailableTime(), hpf.GetFirstAvailibleTime(), hpf.GetLastAvailableTime(), hpf.GetLastAvailibleTime());
            // These are sample times, not indexes into one channel. In the file manager, last is
            // the first time plus the longest channel's sample count minus one, so 80 samples from
            // time 0 give a last time of 79.
            int first = hpf.GetFirstAvailableTime(), last = hpf.GetLastAvailableTime();
            for (int ch = 0; ch < hpf.GetChannelCount(); ch++)
            {
                Console.WriteLine("  Channel {0}: {1} [{2}], {3} Hz (requested {4} Hz), gain {5} external x {6} internal, offset {7} external + {8} internal",
                    ch, hpf.GetChannelName(ch), hpf.GetChannelUnit(ch), hpf.GetPerChannelSampleRate(ch), hpf.GetRequestedPerChannelSampleRate(ch),
                    hpf.GetChannelExternalGain(ch), hpf.GetChannelInternalGain(ch), hpf.GetChannelExternalOffset(ch), hpf.GetChannelInternalOffset(ch));
                Console.WriteLine("    physical {0}, system {1}; triggers {2} to {3}; {4} samples requested; colour {5}; last available time {6} ({7})",
                    hpf.GetChannelPhysicalChannel(ch), hpf.GetChannelSystemChannel(ch), hpf.GetStartTrigger(ch), hpf.GetStopTrigger(ch),
                    hpf.GetRequestedNumberOfSamples(ch), hpf.GetChannelColor(ch), hpf.GetChannelLastAvailableTime(ch), hpf.GetChannelLastAvailibleTime(ch));
                // ReadData includes both ends, so first to first + 4 returns five samples. A span
                // that runs past a channel's data raises a NullReferenceException.
                Console.WriteLine("    samples {0} to {1}: {2}", first, first + 4, string.Join(" ", hpf.ReadData(ch, first, first + 4)));
            }

            DecompOperations decomp = new DecompOperations();
            // The channel count is fixed at four, so the recording must hold at least four
            // channels. Each of them must also hold samples through last, because the read fails
            // for a span that a shorter channel doesn't reach.
            for (int ch = 0; ch < 4; ch++)
                decomp.LoadData(ch, hpf.ReadData(ch, first, last).Select(v => (double)v).ToArray(), hpf.GetPerChannelSampleRate(ch));
            // START, QUIET and END are sample positions. The tests pass 0, 300, 600 for a quiet
            // stretch over samples 0 to 299 and a signal over 300 to 599.
            decomp.SetTimes(long.Parse(args[2]), long.Parse(args[3]), long.Parse(args[4]));
            bool passed = decomp.RunSignalQualityCheck();
            float noiseLevel, frequencyLevel, snr;
            bool emgContamination;
            // The metrics come back through out parameters after the check has run. In the tests,
            // a quiet stretch of amplitude 1e-6 and a signal of 1e-5 give a noise level of 1e-6
            // and an SNR of 10.
            decomp.GetSignalQualityMetrics(out noiseLevel, out frequencyLevel, out snr, out emgContamination);
            Console.WriteLine();
            Console.WriteLine("Signal quality of channels 0 to 3: {0}", passed ? "passed" : "failed");
            Console.WriteLine("  noise level {0} V, mains level {1}, SNR {2}, EMG contamination {3}", noiseLevel, frequencyLevel, snr, emgContamination);

            // Closing again would find no open file; CloseHPFFile swallows that failure, but
            // ForceCloseHPFFile raises it.
            hpf.CloseHPFFile();
            return 0;
        }

        /// <summary>
        /// Every level is addressed by positions relative to its parent, so each call repeats the
        /// set run, rep run and dataset indexes that lead down to it.
        /// </summary>
        static void PrintTestRun(string name, TestDataAccess run)
        {
            Console.WriteLine("{0}: {1}, created {2:yyyy-MM-dd HH:mm}, modified {3:yyyy-MM-dd HH:mm}", name, run.GetTestRunName(), run.GetTestRunDateCreated(), run.GetTestRunDateModified());
            string[] setRuns = run.GetSetRuns();
            for (int s = 0; s < setRuns.Length; s++)
            {
                Console.WriteLine("  Set run {0}", setRuns[s]);
                string[] repRuns = run.GetRepRunsForSetRun(s);
                for (int r = 0; r < repRuns.Length; r++)
                {
                    // Each row holds one property: column 0 is its name and column 1 its value.
                    string[,] props = run.GetRepProps(s, r);
                    // GetRepType gives an empty string, not null, for a rep run without a Type
                    // property.
                    Console.WriteLine("    Rep run {0}, type \"{1}\", properties: {2}", repRuns[r], run.GetRepType(s, r),
                        string.Join(", ", Enumerable.Range(0, props.GetLength(0)).Select(p => props[p, 0] + "=" + props[p, 1])));
                    string[] datasets = run.GetDatasetsForRepRun(s, r);
                    for (int d = 0; d < datasets.Length; d++)
                    {
                        Console.WriteLine("      Dataset {0}", datasets[d]);
                        string[] mappings = run.GetFileMappingsForDataset(s, r, d);
                        for (int m = 0; m < mappings.Length; m++)
                            Console.WriteLine("        File mapping {0}: {1}", mappings[m], run.GetPathForFileMapping(s, r, d, m));
                    }
                }
            }
        }
    }
}
