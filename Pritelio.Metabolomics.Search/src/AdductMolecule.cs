/*
 * Parses an adduct-annotated molecule name such as "[M+H]" or "[M+2Na-H]" into counts of elements
 * gained and lost, and from those derives the net monoisotopic mass and whether a given set of
 * atoms holds enough of each lost element. ParseAdductDescription takes the text after "M",
 * ParseLossGainDescription splits it into gain and loss sections, and ParseSection turns each
 * section into elements via a multiplier and Molecule.ParseFormula. If any section fails to parse,
 * both counts stay null, HasKnownElementalComposition is false, and MonoisotopicNeutralMass and
 * CanAdduct return null.
 */
using Pritelio.Atlanta.Extensions;
using Pritelio.Darlington.Interfaces;
using Pritelio.Metabolomics.Search.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pritelio.Metabolomics.Search
{
    public class AdductMolecule
    {
        private const string groupMatch = "groupMatch";
        private const string sectionMultiplier = "sectionMultiplier";
        private const string sectionAfterMultiplier = "sectionAfterMultiplier";
        private const string adductNameMatch = "adductName";

        /// <summary>
        /// Optional "[", optional digits, "M", then captures the sign and everything up to "]":
        /// "[M+H]+" gives "+H", "[2M-H2O]" gives "-H2O".
        /// </summary>
        private static readonly Regex adductNameTextMatch = new Regex(
            string.Format(CultureInfo.InvariantCulture, @"^\[?[0-9]*M(?<{0}>(\+|-)[^\]]+)", adductNameMatch),
            RegexOptions.Compiled);
        /// <summary>
        /// Sections at the start or after "+", so a leading unsigned section counts as gained; in
        /// "+2Na-H" this yields "2Na".
        /// </summary>
        private static readonly Regex gainMatch = new Regex(
            string.Format(CultureInfo.InvariantCulture, @"(^|\+)(?<{0}>[^\+\-]+)", groupMatch),
            RegexOptions.Compiled);
        /// <summary>
        /// Sections after "-"; in "+2Na-H" this yields "H".
        /// </summary>
        private static readonly Regex lossMatch = new Regex(
            string.Format(CultureInfo.InvariantCulture, @"\-(?<{0}>[^\+\-]+)", groupMatch),
            RegexOptions.Compiled);
        /// <summary>
        /// Splits leading digits from the formula: "2Na" gives multiplier "2" and rest "Na"; "H"
        /// gives an empty multiplier.
        /// </summary>
        private static readonly Regex multiplierMatch = new Regex(
            string.Format(CultureInfo.InvariantCulture, @"(?<{0}>^[0-9]*)(?<{1}>.*)$", sectionMultiplier, sectionAfterMultiplier),
            RegexOptions.Compiled);
        /// <summary>
        /// Empty counts rather than null, so its composition is known and its mass is 0.
        /// </summary>
        public static readonly AdductMolecule NoLossOrGain = new AdductMolecule(string.Empty, Enumerable.Empty<Element>(), Enumerable.Empty<Element>());
        private readonly IDictionary<Element, int> gainedAtomCount;
        private readonly IDictionary<Element, int> lostAtomCount;
        private readonly string lossGainDescription;

        public static AdductMolecule ParseAdductDescription(string adductedMoleculeName)
        {
            var match = adductNameTextMatch.Match(adductedMoleculeName);

            if (!match.Success)
                return new AdductMolecule(Resources.DefaultAdductLossGainDescription);

            return ParseLossGainDescription(match.Groups[adductNameMatch].Value);
        }
        private AdductMolecule(string lossGainDescription, IEnumerable<Element> gained = null, IEnumerable<Element> lost = null)
        {
            this.lossGainDescription = lossGainDescription;
            this.gainedAtomCount = AtomCount(gained);
            this.lostAtomCount = AtomCount(lost);
        }

        /// <summary>
        /// Null passes through to mark unknown composition; otherwise counts occurrences, e.g. [H,
        /// H, O] gives {H: 2, O: 1}. Enumerating here is what runs the lazy ParseSection queries.
        /// </summary>
        private static IDictionary<Element, int> AtomCount(IEnumerable<Element> atoms)
        {
            if (atoms == null)
                return null;

            var eList = atoms.ToList();
            var dict = new Dictionary<Element, int>();
            foreach (var atom in eList.Distinct())
                dict[atom] = eList.Count(a => a == atom);

            return dict;
        }

        public bool HasKnownElementalComposition
        {
            get { return this.gainedAtomCount != null && this.lostAtomCount != null; }
        }
        public double? MonoisotopicNeutralMass
        {
            get
            {
                if (!this.HasKnownElementalComposition)
                    return null;

                // Gained mass minus lost mass; for "+Na-H" this is the Na mass minus the H mass.
                return this.gainedAtomCount.Sum(e => e.Value * e.Key.MonoIsotopicMass) -
                       this.lostAtomCount.Sum(e => e.Value * e.Key.MonoIsotopicMass);
            }
        }
        public string LossGainDescription
        {
            get { return this.lossGainDescription; }
        }

        private static AdductMolecule ParseLossGainDescription(string lossGainDescription)
        {
            try
            {
                // These queries are lazy; a FormatException from ParseSection is only raised when
                // the constructor's AtomCount enumerates them, which still happens inside this
                // try.
                var gained = gainMatch.Matches(lossGainDescription).Cast<Match>().SelectMany(ParseSection);
                var lost = lossMatch.Matches(lossGainDescription).Cast<Match>().SelectMany(ParseSection);
                return new AdductMolecule(lossGainDescription, gained, lost);
            }
            catch (FormatException)
            {
                // Keeps the text but leaves both counts null.
                return new AdductMolecule(lossGainDescription);
            }
        }

        private static IEnumerable<Element> ParseSection(Match formulaMatch)
        {
            var section = formulaMatch.Groups[groupMatch].Value;
            var multiplierSection = multiplierMatch.Match(section);
            var multiplier = multiplierSection.Groups[sectionMultiplier].Value;
            // An empty multiplier means one copy.
            var count = multiplier.IsNullOrEmpty() ? 1 : int.Parse(multiplier);

            var theRest = multiplierSection.Groups[sectionAfterMultiplier].Value;

            var molecule = Molecule.ParseFormula(theRest);
            // The thrown FormatException is caught in ParseLossGainDescription and turns the whole
            // description into an unknown composition.
            if (molecule == null)
                throw new FormatException();

            // Repeats the formula's element list count times: "2H2O" gives H, H, O, H, H, O.
            return Enumerable.Repeat(molecule.Elements, count).SelectMany(e => e);
        }
        /// <summary>
        /// Null when the composition is unknown or any atom is not an element; otherwise true only
        /// if, for each lost element, the atoms (including implicit hydrogens) hold at least that
        /// many. An adduct with no losses always returns true here.
        /// </summary>
        public bool? CanAdduct(IEnumerable<IStructuredAtomModel> atoms)
        {
            if (!this.HasKnownElementalComposition || atoms.Any(a => !a.IsElement))
                return null;
            var atomList = CreateAtomList(atoms).ToList();

            return this.lostAtomCount.All(
                e => atomList.Count(atom => atom == e.Key) >= e.Value);
        }

        private static IEnumerable<Element> CreateAtomList(IEnumerable<IStructuredAtomModel> atoms)
        {
            // Each atom becomes its implicit hydrogens followed by its own element, so an atom
            // with two implicit hydrogens adds two H entries.
            return atoms.SelectMany(atom => Enumerable.Repeat(Element.H, atom.ImplicitHydrogen)
                                                           .Concat(Element.FromSymbol(atom.Symbol)));
        }
    }
}
