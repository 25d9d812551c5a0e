/*
 * Checks that formulas parse into atom counts per symbol, and that isotope patterns are scaled,
 * compared and filtered as expected, using small inputs whose expected numbers are worked out
 * below.
 */
using System.Linq;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class FormulaAndIsotopeTests
    {
        [Fact]
        public void ParseFormulaCountsGroupsLabelsChargesAndPseudoElements()
        {
            // The counts are grouped and summed because a symbol can come back in several entries.
            // The totals hold only if [13]C counts as one C, (CH2)2 gives two C and four H, and
            // ACN adds two C, three H and one N. The trailing + adds no atoms.
            var counts = FormulaParser.ParseFormula("[13]C(CH2)2ACN+")
                .GroupBy(e => e.Symbol).ToDictionary(g => g.Key, g => g.Sum(e => e.Count));

            Assert.Equal(5, counts["C"]);
            Assert.Equal(7, counts["H"]);
            Assert.Equal(1, counts["N"]);
            Assert.Null(FormulaParser.ParseFormula("c6h12"));

            // A group with no count is taken once, so C is 1 + 1 + 3 = 5 and H is 2 + 6 = 8.
            var repeated = FormulaParser.ParseFormula("(CH2)C(CH2)3")
                .GroupBy(e => e.Symbol).ToDictionary(g => g.Key, g => g.Sum(e => e.Count));
            Assert.Equal(5, repeated["C"]);
            Assert.Equal(8, repeated["H"]);
        }

        [Fact]
        public void ChargedGroupIsRepeatedByItsCount()
        {
            var counts = FormulaParser.ParseFormula("([NH4]+)2SO4")
                .GroupBy(e => e.Symbol).ToDictionary(g => g.Key, g => g.Sum(e => e.Count));

            Assert.Equal(2, counts["N"]);
            Assert.Equal(8, counts["H"]);
            Assert.Equal(4, counts["O"]);
        }

        [Fact]
        public void SimilarityScoresIdenticalPatternsFullyAndPadsAShorterOne()
        {
            var pattern = new IsotopeDistribution(new[] { new Isotope(100, 0.8, 0), new Isotope(101, 0.4, 1) });
            var single = new IsotopeDistribution(new[] { new Isotope(100, 0.5, 0) });

            Assert.Equal(new[] { 100.0, 50.0 }, pattern.NormalisedIntensities);
            Assert.Equal(100, pattern.SimilarityScore(pattern).Value, 6);
            // The single peak is padded to {100, 0}, which leaves a difference of 50 against the
            // pattern's total of 150. That gives about 66.67, which passes the threshold of 60
            // below.
            Assert.Equal(100 * (1 - 50.0 / 150), pattern.SimilarityScore(single).Value, 6);
            Assert.True(new IsotopeSimilarityFilter(60).Matches(pattern, single));
            Assert.False(new IsotopeSimilarityFilter(0).Matches(null, single));
        }

        [Fact]
        public void GapsInNeutronCountsStayZero()
        {
            // Neutron counts 0 and 2 leave a zero at position 1, and 0.25 against 0.75 scales to
            // 33.33.
            var pattern = new IsotopeDistribution(new[] { new Isotope(35, 0.75, 0), new Isotope(37, 0.25, 2) });

            var intensities = pattern.NormalisedIntensities.ToList();
            Assert.Equal(3, intensities.Count);
            Assert.Equal(0, intensities[1]);
            Assert.Equal(100.0 / 3, intensities[2], 6);
        }
    }
}
