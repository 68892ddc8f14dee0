// Stand-in for the maker's DF.SignalUtilities library, which can't be had: the fields EW4COM sets and reads.
namespace DF.SignalUtilities
{
    /// <summary>
    /// Statistics of one stretch of a channel, as Utilities.FastSignalCharacteristics gives them.
    /// </summary>
    public class SignalCharacteristicData
    {
        public float mAC_RMSValue;
        public float mAverage;
        public float mMaxSampleValue;
        public float mMinSampleValue;
        public float mRMSValue;
        public long mSampleCount;
    }
}
