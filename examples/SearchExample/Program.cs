/*
 * Parses the m/z arguments into features and builds an in-memory database of five candidates and
 * two singly charged adducts. It runs a mass-based search with a 10 ppm window and both limits
 * off. It then prints each result's mass score, overall score and per-adduct neutral masses. The
 * exit code is 1 for bad or missing arguments and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pritelio.Metabolomics.Data;
using Pritelio.Metabolomics.Search;

namespace SearchExample
{
    /// <summary>
    /// Searches a small compound database for the m/z values given on the command line, read as
    /// the adducted features of one compound whose neutral mass is unknown.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var features = new List<Feature>();
            foreach (var arg in args)
            {
                double mz;
                // Invariant culture makes "181.0707" parse the same where a comma is the decimal
                // separator. One bad argument stops the run.
                if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out mz))
                {
                    Console.Error.WriteLine("'{0}' is not an m/z value.", arg);
                    return 1;
                }

                features.Add(new Feature(mz));
            }

            if (features.Count == 0)
            {
                Console.Error.WriteLine("Usage: SearchExample.exe MZ [MZ ...]   (for example 181.0707 203.0526)");
                return 1;
            }

            // Caffeine gets a retention time of 4.2 minutes through AdditionalProperties.
            // HMDB0000122 and HMDB0000660 below share formula and mass, so any mass window holding
            // one holds the other.
            var caffeine = new PossibleCompoundIdentification { CompoundId = "HMDB0001847", Formula = "C8H10N4O2", NeutralMass = 194.080376, AdditionalProperties = new AdditionalProperties { RetentionTime = 4.2 } };
            var database = new[]
            {
                new PossibleCompoundIdentification { CompoundId = "HMDB0000122", Formula = "C6H12O6", NeutralMass = 180.063388 },
                new PossibleCompoundIdentification { CompoundId = "HMDB0000660", Formula = "C6H12O6", NeutralMass = 180.063388 },
                new PossibleCompoundIdentification { CompoundId = "HMDB0000094", Formula = "C6H8O7", NeutralMass = 192.027003 },
                new PossibleCompoundIdentification { CompoundId = "HMDB0000929", Formula = "C11H12N2O2", NeutralMass = 204.089878 },
                caffeine
            };
            // Charge is 1, so NeutralMass is m/z minus adduct mass. 181.0707 as [M+H]+ gives
            // 180.063424, and 203.0526 as [M+Na]+ gives 180.063382.
            var adducts = new[] { new Adduct("[M+H]+", 1.007276), new Adduct("[M+Na]+", 22.989218) };
            // Both limits share one tolerance with Enabled false.
            var off = new Tolerance(false, 0, ToleranceType.Percent);
            // The supplement list is empty, so no MS/MS library spectra are available. 10 ppm
            // around 180.063388 is about ±0.0018, which holds both masses above.
            var engine = new MetabolomicsSearchEngine(database, new Lazy<List<ICompoundSupplement>>(() => new List<ICompoundSupplement>()), adducts,
                RelativeRange.PartsPerMillion(10), new RetentionTimeSearchLimit(off), new CcsSearchLimit(off, false));
            var searched = new Compound(features);

            // ToList runs the search once, so the results can be counted and then enumerated.
            var results = engine.PerformMassBasedSearch(searched, new SearchProgressTracker()).ToList();
            // Finding nothing is not an error, so the exit code is 0.
            if (results.Count == 0)
            {
                Console.WriteLine("No candidate found for m/z {0}.", string.Join(", ", args));
                return 0;
            }

            foreach (var result in results)
            {
                // The mass score the search used: the candidate against the mean neutral mass its adducts give.
                var measured = result.AdductSearchResults.Average(a => a.MeasuredNeutralMass.Value);
                // The candidate is found in the local array by id, and a calculator is rebuilt
                // with retention and CCS scores off. For example, the mean of 180.063424 and
                // 180.063382 is 180.063403, which is 0.000015 from 180.063388.
                var massScore = new SearchScoreCalculator(searched, database.First(c => c.CompoundId == result.CompoundId), false, false, measured, result.AdductSearchResults).MassScore();
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: mass score {2:F1}, overall score {3:F1}",
                    result.CompoundId, result.Formula, massScore, result.Score));
                foreach (var adduct in result.AdductSearchResults)
                {
                    // The neutral mass prints to five decimals, for example 180.06342 for m/z
                    // 181.0707 matched as [M+H]+.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  m/z {0}: {1}, neutral mass {2:F5}", adduct.Feature.AdductedMz, adduct.AdductName, adduct.MeasuredNeutralMass));
                }
            }

            return 0;
        }
    }
}
