namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A fragment of a measured MS/MS spectrum.
    /// </summary>
    public class ExperimentMsmsFragment : MsmsFragment
    {
        public ExperimentMsmsFragment(double massOverCharge, double intensity)
            : base(massOverCharge, intensity)
        {
        }
    }

    /// <summary>
    /// A fragment of a library MS/MS spectrum.
    /// </summary>
    public class DatabaseMsmsFragment : MsmsFragment
    {
        public DatabaseMsmsFragment(double massOverCharge, double intensity)
            : base(massOverCharge, intensity)
        {
        }
    }
}
