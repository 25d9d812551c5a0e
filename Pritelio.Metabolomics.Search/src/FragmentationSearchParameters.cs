/*
 * Immutable settings for a fragmentation search. The constructor derives the theoretical
 * fragmentation mass range once from the ppm and absolute m/z tolerances. Changing either
 * tolerance means building a new instance.
 */
namespace Pritelio.Metabolomics.Search
{
    public class FragmentationSearchParameters
    {
        private readonly bool doFragmentationSearch;
        private readonly double mzAbsolute;
        private readonly double mzPpm;
        private readonly int ionizationMode;
        private readonly bool doSupplementDatabaseSearch;
        private readonly IRange supplementDatabaseMassRange;
        private readonly IRange theoreticalFragmentationMassRange;

        public FragmentationSearchParameters(bool doFragmentationSearch = false, double mzAbsolute = 0.01, double mzPpm = 10, int ionizationMode = 0, bool doSupplementDatabaseSearch = false, IRange supplementDatabaseMassRange = null)
        {
            this.doFragmentationSearch = doFragmentationSearch;
            this.mzAbsolute = mzAbsolute;
            this.mzPpm = mzPpm;
            this.ionizationMode = ionizationMode;
            this.doSupplementDatabaseSearch = doSupplementDatabaseSearch;
            // This defaults to null when no supplement range is given.
            this.supplementDatabaseMassRange = supplementDatabaseMassRange;
            // Built once from both tolerances, so this range always reflects the values passed to
            // this constructor.
            this.theoreticalFragmentationMassRange = CompositeRange.RelativeAndAbsolute(RelativeRange.PartsPerMillion(mzPpm), mzAbsolute);
        }

		public bool DoFragmentationSearch
        {
            get { return doFragmentationSearch; }
        }

        public double MzAbsolute
        {
            get { return mzAbsolute; }
        }

        public double MzPpm
        {
            get { return mzPpm; }
        }

        public int IonizationMode
        {
            get { return ionizationMode; }
        }

        public bool DoSupplementDatabaseSearch
        {
            get { return doSupplementDatabaseSearch; }
        }

        public IRange SupplementDatabaseMassRange
        {
            get { return supplementDatabaseMassRange; }
        }

        public IRange TheoreticalFragmentationMassRange
        {
            get { return theoreticalFragmentationMassRange; }
        }

        /// <summary>
        /// Gives the absolute tolerance that equals the given ppm at m/z 200. For example, 10 ppm
        /// gives 10 × 200 / 1e6 = 0.002. The constructor does not use it.
        /// </summary>
        public static double MzAbsoluteForMzPpmInTheoreticalFragmentation(double mzPpm)
        {
			return mzPpm * 200.0 / 1e6;
        }
    }
}
