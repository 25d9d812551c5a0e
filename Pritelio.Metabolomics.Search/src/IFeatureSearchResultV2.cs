/*
 * Result types a V2 engine reports. Each feature result has its candidate compound, score and
 * reference retention time, plus MS/MS trace hits that each carry their own run, scan, compound,
 * adduct and score.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public interface IFeatureSearchResultV2
    {
        long IdentifierValue { get; }
        double? Score { get; }
        string RunNameIfNotReference { get; }
        double PrecursorMz { get; }
        TimeSpan ReferenceRetentionTime { get; }
        double? TheoreticalMass { get; }
        string CompoundID { get; }
        string Description { get; }
        string Formula { get; }
        string URL { get; }
        IEnumerable<IMsmsTraceHitV2> TraceHits { get; }
        string Adduct { get; }
    }

    public interface IMsmsTraceHitV2
    {
        string RunName { get; }
        int ScanNumber { get; }
        string Compound { get; }
        double? TheoreticalMass { get; }
        string Formula { get; }
        string URL { get; }
        string Adduct { get; }
        double? Score { get; }
    }
}
