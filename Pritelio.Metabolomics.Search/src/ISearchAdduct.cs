namespace Pritelio.Metabolomics.Search
{
    public interface ISearchAdduct
    {
        string Name { get; }

        int Charge { get; }

        double AdductMass { get; }

        /// <summary>
        /// The neutral mass of a molecule seen through this adduct at the given m/z.
        /// </summary>
        double NeutralMass(double adductedMz);
    }
}
