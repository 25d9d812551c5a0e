/*
 * Reads additional-property CSV files through a resettable reader, and imports METLIN CSV rows
 * onto host features. The cases cover different separators, a byte-order mark, missing columns and
 * rows that match no feature.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using MetlinSearch;
using Pritelio.Atlanta.Readers;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// The text is wrapped as UTF-8 bytes in a reader that can start again from the beginning,
        /// which is the reader type the file reader takes.
        /// </summary>
        static CompoundAdditionalProperties Read(string text)
        {
            using (var reader = new ResettableTextReader(new MemoryStream(Encoding.UTF8.GetBytes(text))))
            {
                return new AdditionalPropertiesFileReader(reader).Read(CancellationToken.None);
            }
        }

        /// <summary>
        /// The three files hold the same data: plain commas, the same with a leading byte-order
        /// mark, and semicolons with comma decimals. Each case therefore expects the same values.
        /// </summary>
        [Theory]
        [InlineData("Compound ID,Adduct,Retention time (min),CCS (angstrom^2)\nHMDB1,[M+H]+,2.5,150.25\nHMDB1,[M+Na]+,2.5,160.5\nHMDB2,,3.75,\n")]
        [InlineData("\uFEFFCompound ID,Adduct,Retention time (min),CCS (angstrom^2)\nHMDB1,[M+H]+,2.5,150.25\nHMDB1,[M+Na]+,2.5,160.5\nHMDB2,,3.75,\n")]
        [InlineData("Compound ID;Adduct;Retention time (min);CCS (angstrom^2)\nHMDB1;[M+H]+;2,5;150,25\nHMDB1;[M+Na]+;2,5;160,5\nHMDB2;;3,75;\n")]
        public void AdditionalPropertiesAreReadWhateverTheSeparators(string file)
        {
            var properties = Read(file);

            Assert.True(properties.HasRetentionTimeColumn && properties.HasCcsColumn && properties.HasAdductColumn);
            Assert.Equal(2.5, properties.ForCompound("HMDB1").RetentionTime);
            Assert.Equal(150.25, properties.ForCompound("HMDB1").Ccs["[M+H]+"]);
            Assert.Equal(160.5, properties.ForCompound("HMDB1").Ccs["[M+Na]+"]);
            Assert.Equal(3.75, properties.ForCompound("HMDB2").RetentionTime);
            // HMDB2's empty adduct and CCS fields leave its CCS map empty.
            Assert.Empty(properties.ForCompound("HMDB2").Ccs);
        }

        [Fact]
        public void MissingColumnLeavesItsFlagFalseAndUnknownCompoundsEmpty()
        {
            var properties = Read("Compound ID,Retention time (min)\nHMDB1,1.5\n");

            Assert.True(properties.HasRetentionTimeColumn);
            Assert.False(properties.HasCcsColumn);
            Assert.False(properties.HasAdductColumn);
            // An unknown compound gives back an entry with no retention time rather than null.
            Assert.Null(properties.ForCompound("HMDB9").RetentionTime);
        }

        [Fact]
        public void MetlinCsvRowsBecomeResultsOfTheFeatureTheirMassFalls()
        {
            var singly = new HostFeature { IdentifierValue = 7, Mz = 181.0707, StartMz = 181.07, EndMz = 181.072, RetentionTime = TimeSpan.FromMinutes(3) };
            var doubly = new HostFeature { IdentifierValue = 8, Mz = 250.005, StartMz = 250.0, EndMz = 250.01, Charge = 2, RetentionTime = TimeSpan.FromMinutes(5) };
            var csv = "inputmass,mass,adduct,name,formula,molid,lnk\n" +
                      "181.0711,180.0634,[M+H]+,\"D-Glucose, anhydrous\",C6H12O6,1234,http://example.org/1234\n" +
                      "500.01,499.0,[M+2H]2+,Other,C20H30,99,http://example.org/99\n" +
                      "900.5,899.5,[M+H]+,Nothing,C50H80,5,http://example.org/5\n";

            // 181.0711 lies in the charge-1 feature's range, and 500.01 / 2 = 250.005 lies in the
            // charge-2 feature's range. 900.5 matches neither, so only two results come back.
            var results = MetlinCsvImporter.ImportResults(new StringReader(csv), new[] { singly, doubly }).ToList();

            Assert.Equal(new long[] { 7, 8 }, results.Select(r => r.IdentifierValue));
            // The quoted name holds a comma and is expected back whole.
            Assert.Equal("D-Glucose, anhydrous", results[0].Description);
            Assert.Equal("1234", results[0].CompoundID);
            Assert.Equal("C6H12O6", results[0].Formula);
            Assert.Equal("[M+H]+", results[0].Adduct);
            // TheoreticalMass comes from the mass column and PrecursorMz from inputmass. The
            // reference retention time is taken from the matched feature.
            Assert.Equal(180.0634, results[0].TheoreticalMass);
            Assert.Equal(181.0711, results[0].PrecursorMz);
            Assert.Equal(TimeSpan.FromMinutes(3), results[0].ReferenceRetentionTime);
            Assert.Equal(TimeSpan.FromMinutes(5), results[1].ReferenceRetentionTime);
        }
    }
}
