/*
 * Checks tolerance ranges, the mass score and MS/MS fragment pairing. Also checks the neutral
 * masses searched per adduct, adduct-result cloning, and how import picks between overlapping
 * features.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MetlinSearch;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class LibraryRuleTests
    {
        [Fact]
        public void FragmentToleranceAddsTheAbsoluteMarginAfterThePpmOne()
        {
            // At 100, the 10 ppm margin is 0.001, and the absolute 0.01 is added to it, giving 100
            // ± 0.011.
            var range = new FragmentationSearchParameters(mzAbsolute: 0.01, mzPpm: 10).TheoreticalFragmentationMassRange;
            var absolute = new Tolerance(true, 0.5, ToleranceType.Absolute).Range;

            Assert.Equal(100.011, range.Maximum(100), 9);
            Assert.Equal(99.989, range.Minimum(100), 9);
            // The absolute range includes its bound: 10.5 is within 0.5 of 10, but 10.6 is not.
            Assert.True(absolute.WithinRange(10.5, 10));
            Assert.False(absolute.WithinRange(10.6, 10));
        }

        [Fact]
        public void MassScoreFollowsThePpmErrorAndNeedsAKnownMass()
        {
            var searched = new SearchedCompound(new Feature());
            var known = new PossibleCompoundIdentification { NeutralMass = 500 };
            var unknown = new PossibleCompoundIdentification();

            // 500.001 against 500 is a 2 ppm error, so the score is 100 / (1 + 49 × 2 / 4000) ≈
            // 97.61. With no neutral mass on the compound, the overall score is null.
            Assert.Equal(100 / (1 + 49 * 2.0 / 4000), new SearchScoreCalculator(searched, known, false, false, 500.001, new IAdductSearchResult[0]).MassScore().Value, 6);
            Assert.Null(new SearchScoreCalculator(searched, unknown, false, false, 500.001, new IAdductSearchResult[0]).OverallScore(100));
        }

        [Fact]
        public void FragmentMatcherPairsTheMostIntenseFirstAndListsLeftoverLibraryFragments()
        {
            // Within ± 0.01 either experimental fragment could pair with either close library
            // fragment. The most intense library fragment, 100.003, is expected to take 100.005,
            // leaving 100 for 100.002. 200 is listed unmatched with an experimental m/z of 0 and
            // scores 0.
            var matches = new MsmsFragmentMatcher().MatchFragments(
                new[] { new ExperimentMsmsFragment(100, 10), new ExperimentMsmsFragment(100.005, 50) },
                new[] { new DatabaseMsmsFragment(100.002, 5), new DatabaseMsmsFragment(100.003, 30), new DatabaseMsmsFragment(200, 1) },
                new PlusOrMinus(0.01)).ToList();

            Assert.Equal(new[] { 100.003, 100.002, 200 }, matches.Select(m => m.DatabaseMz));
            Assert.Equal(new[] { 100.005, 100, 0 }, matches.Select(m => m.ExperimentMz));
            Assert.Equal(new[] { true, true, false }, matches.Select(m => m.IsMatched));
            Assert.Equal(0, matches.Skip(2).Score());
        }

        [Fact]
        public void MassesToSearchUseTheKnownMassOrOneMassPerAdductOfTheFeatureCharge()
        {
            var adducts = new ReadOnlyCollection<ISearchAdduct>(new ISearchAdduct[] { Adduct.ProtonAdduct, Adduct.SodiumAdduct, new Adduct { Name = "[M+2H]2+", Charge = 2, AdductMass = 2.014552 } });
            var feature = new Feature { AdductedMz = 181.0707, AdductName = "[M+H]+" };
            var calculator = new MassesToSearchCalculator();

            // When the neutral mass is known, one mass is searched, carrying a result for each
            // feature's adduct name. When it is not, one mass is searched per charge-1 adduct,
            // 181.0707 − 1.007276 and 181.0707 − 22.989218, and the 2+ adduct is left out.
            var known = calculator.MassesToSearch(new SearchedCompound(feature, new Feature { AdductName = "[M+Na]+" }) { NeutralMass = 180.0634 }, adducts).Single();
            var unknown = calculator.MassesToSearch(new SearchedCompound(feature), adducts).ToList();
            var deprotonated = new ReadOnlyCollection<ISearchAdduct>(new ISearchAdduct[] { new Adduct { Name = "[M-H]-", Charge = -1, AdductMass = -1.007276 } });

            Assert.Equal(180.0634, known.Mass);
            Assert.Equal(new[] { "[M+H]+", "[M+Na]+" }, known.AdductResults.Select(a => a.AdductName));
            Assert.Equal(new[] { 181.0707 - 1.007276, 181.0707 - 22.989218 }, unknown.Select(m => m.Mass));
            Assert.Equal(181.0707 - 1.007276, feature.NeutralMass(Adduct.ProtonAdduct), 9);
            // Subtracting the −1.007276 of [M-H]- gives 179.0561 + 1.007276 ≈ 180.0634.
            Assert.Equal(180.0634, calculator.MassesToSearch(new SearchedCompound(new Feature { AdductedMz = 179.0561 }), deprotonated).Single().Mass, 4);
        }

        [Fact]
        public void AdductResultCannotBeClonedOnceMatchesAreAssigned()
        {
            var result = new AdductSearchResult(new Feature { AdductedMz = 181.0707 }, Adduct.ProtonAdduct);
            var clone = result.Clone();
            // Assigning matches, even an empty sequence, makes a later Clone throw. The earlier
            // clone keeps the measured neutral mass 181.0707 − 1.007276 = 180.063424.
            result.MatchedMsms = Enumerable.Empty<IMsmsFragmentMatch>();

            Assert.Equal(180.063424, clone.MeasuredNeutralMass.Value, 6);
            Assert.Throws<InvalidOperationException>(() => result.Clone());
        }
    }

    public class PluginRuleTests
    {
        [Fact]
        public void ImportPicksTheClosestOverlappingFeatureAndLeavesAnUnparsableMassEmpty()
        {
            var wide = new HostFeature { IdentifierValue = 1, Mz = 181.060, StartMz = 181.0, EndMz = 181.2 };
            var close = new HostFeature { IdentifierValue = 2, Mz = 181.071, StartMz = 181.05, EndMz = 181.09 };
            var csv = "inputmass,mass,adduct,name,formula,molid,lnk\n181.0707,n/a,[M+H]+,Glucose,C6H12O6,1,l\n";

            // 181.0707 lies in both features, and close's m/z is 0.0003 away against 0.0107 for
            // wide. The unparsable n/a leaves TheoreticalMass null without stopping the import.
            var result = MetlinCsvImporter.ImportResults(new StringReader(csv), new[] { wide, close }).Single();

            Assert.Equal(2, result.IdentifierValue);
            Assert.Null(result.TheoreticalMass);
        }
    }
}
