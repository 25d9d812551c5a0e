namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A window of a fixed absolute width on each side of the target.
    /// </summary>
    public class PlusOrMinus : IRange
    {
        private readonly double absolute;

        public PlusOrMinus(double absolute)
        {
            this.absolute = absolute;
        }

        public double Maximum(double target)
        {
            return target + this.absolute;
        }

        public double Minimum(double target)
        {
            return target - this.absolute;
        }
    }
}
