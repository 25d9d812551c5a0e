/*
 * One library/measured fragment pair, given by m/z and intensity and flagged by IsMatched.
 */
namespace Pritelio.Metabolomics.Search
{
    public interface IMsmsFragmentMatch
    {
        double DatabaseMz { get; }

        double DatabaseIntensity { get; }

        double ExperimentMz { get; }

        double ExperimentIntensity { get; }

        bool IsMatched { get; }
    }
}
