namespace Pritelio.Metabolomics.Search
{
    public enum ToleranceType
    {
        Absolute,
        Percent,
        PartsPerMillion
    }

    /// <summary>
    /// A search tolerance: whether it applies, its size and what the size means.
    /// </summary>
    public class Tolerance
    {
        public Tolerance(bool enabled, double value, ToleranceType type)
        {
            this.Enabled = enabled;
            this.Value = value;
            this.Type = type;
        }

        public bool Enabled { get; private set; }

        public double Value { get; private set; }

        public ToleranceType Type { get; private set; }

        /// <summary>
        /// The window this tolerance gives around a target value.
        /// </summary>
        public IRange Range
        {
            get
            {
                switch (this.Type)
                {
                    case ToleranceType.Percent:
                        return RelativeRange.Percent(this.Value);
                    case ToleranceType.PartsPerMillion:
                        return RelativeRange.PartsPerMillion(this.Value);
                    default:
                        return new PlusOrMinus(this.Value);
                }
            }
        }
    }
}
