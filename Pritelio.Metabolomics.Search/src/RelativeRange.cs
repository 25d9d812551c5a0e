namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A window whose width on each side is a fraction of the target.
    /// </summary>
    public class RelativeRange : IRange
    {
        private readonly double fraction;

        public RelativeRange(double fraction)
        {
            this.fraction = fraction;
        }

        public double Maximum(double target)
        {
            return target + target * this.fraction;
        }

        public double Minimum(double target)
        {
            return target - target * this.fraction;
        }

        /// <summary>
        /// For example, 10 ppm around 500 gives 499.995 to 500.005.
        /// </summary>
        public static RelativeRange PartsPerMillion(double ppm)
        {
            return new RelativeRange(ppm / 1e6);
        }

        public static RelativeRange Percent(double percent)
        {
            return new RelativeRange(percent / 100);
        }
    }
}
