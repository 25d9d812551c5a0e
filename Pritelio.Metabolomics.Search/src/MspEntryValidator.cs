/*
 * Checks an MSP entry for basic consistency: exactly one Num Peaks value, parsed as an
 * invariant-culture integer, must equal the number of peaks, and a Name field must be present.
 */
namespace Pritelio.Metabolomics.Search
{
    using System.Globalization;
    using System.Linq;

    public class MspEntryValidator
    {
        private readonly MspCompoundSupplement mspEntry;

        public MspEntryValidator(MspCompoundSupplement mspEntry)
        {
            this.mspEntry = mspEntry;
        }

        public bool IsValid
        {
            get
            {
                var numPeaksResult = this.mspEntry.GetField("Num Peaks").ToArray();
                if (numPeaksResult.Length != 1)
                {
                    return false;
                }

                int numPeaks;
                if (!int.TryParse(numPeaksResult[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out numPeaks))
                {
                    return false;
                }

                // For example, Num Peaks "3" with three peaks and a Name is valid, while two Num
                // Peaks values or a non-numeric value is not.
                return numPeaks == this.mspEntry.Peaks.Count()
                    && this.mspEntry.HasField("Name");
            }
        }
    }
}
