namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// Represents a detected fragment from an MS/MS run.
    /// </summary>
    public class MsmsFragment
    {
        /// <summary>
        /// Mass to charge ratio.
        /// </summary>
        private readonly double massOverCharge;

        /// <summary>
        /// The intensity of this fragment.
        /// </summary>
        private readonly double intensity;

        /// <summary>
        /// Protected, so fragments are only created through derived types.
        /// </summary>
        protected MsmsFragment(double massOverCharge, double intensity)
        {
            this.massOverCharge = massOverCharge;
            this.intensity = intensity;
        }

        /// <summary>
        /// Mass-to-charge ratio as given to the constructor; no units or range are enforced here.
        /// </summary>
        public double MassOverCharge
        {
            get
            {
                return this.massOverCharge;
            }
        }

        /// <summary>
        /// Stored as given; nothing here scales it or checks its sign.
        /// </summary>
        public double Intensity
        { 
            get 
            { 
                return this.intensity; 
            } 
        }
    }
}
