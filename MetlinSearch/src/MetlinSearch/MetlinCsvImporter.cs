/*
 * Turns a METLIN results CSV into search results tied to the features that were searched. Columns
 * are found by header name. Each record is then matched to a feature by its input mass through
 * FeatureForSearchHitFinder, and records with no match are dropped. Results are yielded lazily, so
 * records are read only as the caller enumerates, and the CSV reader is disposed when enumeration
 * ends.
 */
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using Pritelio.Atlanta.CsvParse;
using System.Linq;
using System;
using Pritelio.Metabolomics.Search;

namespace MetlinSearch
{
    public static class MetlinCsvImporter
    {
        static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        public static IEnumerable<FeatureSearchResult> ImportResults(TextReader textReader, IEnumerable<ISearchFeatureV2> searchFeatures)
        {
            using(var csvReader = new CsvReader(textReader, true, 16))
            {
                var searchHitFinder = new FeatureForSearchHitFinder(searchFeatures);

                var inputmassIndex = csvReader.GetFieldIndex("inputmass");
                var idIndex = csvReader.GetFieldIndex("molid");
                var adductIndex = csvReader.GetFieldIndex("adduct");
                var massIndex = csvReader.GetFieldIndex("mass");
                var nameIndex = csvReader.GetFieldIndex("name");
                var formulaIndex = csvReader.GetFieldIndex("formula");
                var lnkIndex = csvReader.GetFieldIndex("lnk");

                while(csvReader.ReadNextRecord())
                {
                    var id = csvReader[idIndex];
                    var adduct = csvReader[adductIndex];
                    var formula = csvReader[formulaIndex];
                    var link = csvReader[lnkIndex];
                    var name = csvReader[nameIndex];
                    double mass;
                    double? theoreticalMass = null;
                    // A mass that fails to parse, such as an empty cell, leaves TheoreticalMass
                    // null instead of zero.
                    if(double.TryParse(csvReader[massIndex], NumberStyles.Any, Culture, out mass))
                    {
                        theoreticalMass = mass;
                    }

                    double searchmass;
                    // A failed parse leaves searchmass at 0, since TryParse zeroes its out value,
                    // and that zero is still passed to the hit finder.
                    double.TryParse(csvReader[inputmassIndex], NumberStyles.Any, Culture, out searchmass);
                    // The searched mass doubles as the precursor m/z, so both FindBest arguments
                    // and the result's PrecursorMz carry the same value.
                    double precursorMz = searchmass;

                    var searchHit = searchHitFinder.FindBest(searchmass, precursorMz);
                    if(searchHit == null)
                    {
                        continue;
                    }

                    yield return new FeatureSearchResult
                    {
                        IdentifierValue = searchHit.IdentifierValue,
                        CompoundID = id,
                        Formula = formula,
                        Adduct = adduct,
                        TheoreticalMass = theoreticalMass,
                        URL = link,
                        Description = name,
                        RunNameIfNotReference = String.Empty,
                        PrecursorMz = precursorMz,
                        ReferenceRetentionTime = searchHit.RetentionTime
                    };
                }
            }
        }

    }
}
