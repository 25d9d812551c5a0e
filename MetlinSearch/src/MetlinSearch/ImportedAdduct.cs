namespace MetlinSearch
{
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Pritelio.Metabolomics.Search;

    /// <summary>
    /// Value object representing an imported IDIOM adduct.
    /// </summary>
    public class ImportedAdduct
    {
        /// <summary>
        /// A monoisotopic electron.
        /// </summary>
        private const double electronMass = 0.0005486;

        /// <summary>
        /// Prevents a default instance of the <see cref="ImportedAdduct"/> class from being created.
        /// </summary>
        private ImportedAdduct()
        {
        }

        /// <summary>
        /// Parses a text into an IDIOM adduct, if it has one. If it hasn't, <see cref="Name"/> will represent the whole string.
        /// </summary>
        /// <param name="text">Text to parse, something like "[M+H]+".</param>
        /// <returns>The parsed adduct, if it has one.</returns>
        public static ImportedAdduct Parse(string text)
        {
            // Only the leading bracketed part is taken; text not starting with "[M" keeps the
            // whole string as the name and gets no charge or mass.
            var adductRegex = new Regex(@"^\[M[a-zA-Z0-9\+\-]*\]");
            Match match = adductRegex.Match(text);
            string adduct = match.Success ? match.Value.Replace("[", string.Empty).Replace("]", string.Empty) : text;

            int? charge = null;
            double? mass = null;
            if (match.Success)
            {
                // Charge is read from the full text, since the suffix after "]" is not in the
                // stripped adduct name.
                int signedCharge = CalculateSignedCharge(text);
                if (signedCharge != 0)
                {
                    // Stored without sign; zero or a missing suffix leaves Charge null while mass
                    // is still computed.
                    charge = System.Math.Abs(signedCharge);
                }

                mass = CalculateMass(adduct, signedCharge);
            }

            return new ImportedAdduct { Name = adduct, Charge = charge, Mass = mass };
        }

        /// <summary>
        /// Calculates the signed charge of this adduct.
        /// </summary>
        /// <param name="fullFormula">Formula to parse.</param>
        /// <returns>The signed charge of the adduct.</returns>
        private static int CalculateSignedCharge(string fullFormula)
        {
            // Suffix must sit at the very end: "]+" gives +1, "]2-" gives -2.
            var chargeRegex = new Regex(@"\]([0-9]+)?([\+\-])$");
            Match chargeMatch = chargeRegex.Match(fullFormula);
            if (chargeMatch.Success)
            {
                Group chargeNumberGroup = chargeMatch.Groups[1];
                string chargeNumberText = chargeNumberGroup.Success ? chargeNumberGroup.Value : "1";
                string chargeSignText = chargeMatch.Groups[2].Value;
                return int.Parse(string.Concat(chargeSignText, chargeNumberText), CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Calculates the mass of this adduct.
        /// </summary>
        /// <param name="formula">Formula to parse.</param>
        /// <param name="signedCharge">The signed charge of this adduct.</param>
        /// <returns>The monoisotopic mass, or <c>null</c> if could not be parsed.</returns>
        private static double? CalculateMass(string formula, int signedCharge)
        {
            formula = FormulaParser.ReplacePseudoElements(formula);

            // Whole formula must be M followed by signed terms, so "M+H" passes and "M" alone or
            // "2M+H" returns null.
            var baseFormula = new Regex(@"^M([\+\-][0-9]*([A-Z][a-z]?[0-9]*)+)+$");
            Match baseMatch = baseFormula.Match(formula);
            if (!baseMatch.Success)
            {
                return null;
            }

            double monoisotopicMass = 0;
            var formulaElement = new Regex(@"[\+\-][0-9]*([A-Z][a-z]?[0-9]*)+");
            for (Match match = formulaElement.Match(formula); match.Success; match = match.NextMatch())
            {
                string element = match.Value;

                var quantityRegex = new Regex(@"[\+\-][0-9]*");
                Match quantityMatch = quantityRegex.Match(element);
                // A bare sign means one, e.g. "+H" becomes "+1" and "-2H" stays "-2".
                string quantityText = quantityMatch.Length > 1 ? quantityMatch.Value : quantityMatch.Value + "1";
                int quantity = int.Parse(quantityText);
                // An explicit zero count such as "+0H" makes the whole mass null.
                if (quantity == 0)
                {
                    return null;
                }

                element = element.Substring(quantityMatch.Length, element.Length - quantityMatch.Length);

                var molecule = Molecule.ParseFormula(element);
                if (molecule == null)
                {
                    return null;
                }

                // Only the added and removed groups are summed; M itself contributes nothing.
                monoisotopicMass += quantity * molecule.MonoisotopicMass;
            }

            // Positive charge means electrons lost, e.g. [M+H]+ gives H mass minus 0.0005486.
            monoisotopicMass -= signedCharge * electronMass;
            return monoisotopicMass;
        }

        /// <summary>
        /// Gets the name of the adduct.
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// Gets the charge of this adduct—a negative value represents a minus charge—.
        /// </summary>
        public int? Charge { get; private set; }

        /// <summary>
        /// Gets the monoisotopic mass of this adduct.
        /// </summary>
        public double? Mass { get; private set; }        
    }
}
