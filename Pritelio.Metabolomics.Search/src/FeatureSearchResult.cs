/*
 * Settable data holder implementing IFeatureSearchResultV2 for one search result: identifier,
 * optional score and theoretical mass, precursor m/z, reference retention time, compound
 * annotations, adduct and its MS/MS trace hits.
 */
using System;
using System.Collections.Generic;
using Pritelio.Metabolomics.Search;

namespace Pritelio.Metabolomics.Search
{
  public class FeatureSearchResult : IFeatureSearchResultV2
  {
    public long IdentifierValue { get; set; }
    public double? Score { get; set; }
    public string RunNameIfNotReference { get; set; }
    public double PrecursorMz { get; set; }
    public TimeSpan ReferenceRetentionTime { get; set; }
    public double? TheoreticalMass { get; set; }
    public string CompoundID { get; set; }
    public string Description { get; set; }
    public string Formula { get; set; }
    public string URL { get; set; }
    public IEnumerable<IMsmsTraceHitV2> TraceHits { get; set; }
    public string Adduct { get; set; }
  }
}
