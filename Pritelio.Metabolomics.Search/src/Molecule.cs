/*
 * Models a molecule as a flat list of element atoms, builds it from a formula string, and derives
 * its monoisotopic mass and theoretical isotope pattern. ParseFormula turns the parser's
 * symbol-count pairs into repeated Element entries and returns null on any failure.
 * TheoreticalMolecularIsotopes combines the isotope lists of the atoms one at a time, groups peaks
 * by extra neutron count and prunes weak ones after each atom.
 */
namespace Pritelio.Metabolomics.Search
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a molecule.
    /// </summary>
    public class Molecule
    {
        public IEnumerable<Element> Elements
        {
            get;

            private set;
        }

        public Molecule(IEnumerable<Element> elements)
        {
            // ToList forces the lazy FindElements iterator here, so parse errors are thrown inside
            // ParseFormula's try block rather than later, on enumeration.
            this.Elements = elements.ToList();
        }

        public static Molecule ParseFormula(string value)
        {
            try
            {
                return new Molecule(FindElements(value));
            }
            catch (Exception)
            {
                // Any failure, including an unknown symbol or a zero count, gives null instead of
                // an exception, so callers must check for null.
                return null;
            }
        }

        private static IEnumerable<Element> FindElements(string value)
        {
            foreach (var symbolWithCount in FormulaParser.ParseFormula(value))
            {
                var element = Element.FromSymbol(symbolWithCount.Symbol);
                if (element == null || symbolWithCount.Count == 0)
                {
                    throw new FormatException(Properties.Resources.CouldNotParseElement);
                }

                for (int i = 0; i < symbolWithCount.Count; i++)
                {
                    // Each atom is yielded once per count; for example, a pair H with count 2
                    // becomes two H entries.
                    yield return element;
                }
            }
        }

        public double MonoisotopicMass
        {
            get
            {  
                // Sums over every atom entry, so an empty molecule gives 0.
                return this.Elements.Sum(e => e.MonoIsotopicMass);
            }
        }

        public IList<Isotope> TheoreticalMolecularIsotopes(double abundanceLimit)
        {
            // Maps number of extra neutrons to mass and abundance
            List<Isotope> resultMasses = new List<Isotope> { new Isotope(0, 1, 0) }; // Zero extra neutrons with 100% abundance

            // Keyed by extra neutron count, so all isotope and peak combinations with the same
            // count merge into one peak for the current atom.
            Dictionary<int, Isotope> newMasses = new Dictionary<int, Isotope>();
            foreach (Element element in this.Elements)
            {
                foreach (Isotope isotope in element.Isotopes)
                {
                    foreach (Isotope resultMass in resultMasses)
                    {
                        Isotope newMass = new Isotope(
                            isotope.Mass + resultMass.Mass,
                            isotope.Abundance * resultMass.Abundance,
                            isotope.ExtraNeutronCount + resultMass.ExtraNeutronCount);

                        Isotope oldMass;
                        if (newMasses.TryGetValue(newMass.ExtraNeutronCount, out oldMass))
                        {
                            double abundance = newMass.Abundance + oldMass.Abundance;
                            int neutrons = newMass.ExtraNeutronCount;
                            // Abundance-weighted mean mass: a peak at 10 with abundance 0.2 and a
                            // peak at 12 with abundance 0.6 merge into one at (2 + 7.2) / 0.8 =
                            // 11.5 with abundance 0.8.
                            double mass = (newMass.Mass * newMass.Abundance + oldMass.Mass * oldMass.Abundance) / (newMass.Abundance + oldMass.Abundance);
                            newMass = new Isotope(mass, abundance, neutrons);
                        }

                        newMasses[newMass.ExtraNeutronCount] = newMass;
                    }
                }

                // Discard small abundances to keep from having too many results
                double? maxAbundance = null;
                // Takes the maximum over the peaks just built in newMasses.
                foreach (Isotope newMass in newMasses.Values)
                {
                    if (maxAbundance.HasValue)
                    {
                        if (newMass.Abundance > maxAbundance)
                        {
                            maxAbundance = newMass.Abundance;
                        }
                    }
                    else
                    {
                        maxAbundance = newMass.Abundance;
                    }
                }

                // The cutoff is relative to the largest peak; with abundanceLimit 1 and a largest
                // peak of 0.5, peaks below 0.00005 are dropped. If an element has no isotopes,
                // newMasses is empty and resultMasses stays empty for every remaining atom.
                double? abundanceCutoff = maxAbundance * abundanceLimit / 10000;

                resultMasses.Clear();
                foreach (Isotope isotope in newMasses.Values)
                {
                    if (isotope.Abundance >= abundanceCutoff)
                    {
                        resultMasses.Add(isotope);
                    }
                }

                // Cleared so that the next atom builds only on the pruned resultMasses.
                newMasses.Clear();
            }

            resultMasses.NormalizeInPlace();

            // Ascending neutron count puts the pattern in M, M+1, M+2 order.
            resultMasses.Sort(
                (i1, i2) => i1.ExtraNeutronCount.CompareTo(i2.ExtraNeutronCount));

            var results = new List<Isotope>(resultMasses.Count);
            foreach (Isotope potentialMass in resultMasses)
            {
                // The normalized abundance is compared with abundanceLimit itself here, using
                // strict greater-than, while the pruning cutoff above scales the limit by the
                // largest peak divided by 10000.
                if (potentialMass.Abundance > abundanceLimit)
                {
                    results.Add(potentialMass);
                }
            }

            return results;
        }
    }
}
