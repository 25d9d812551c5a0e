/*
 * Picks, from a fixed set of search features, the one that best corresponds to an observed
 * feature. Both FindBest overloads filter the candidates first. The mass overload divides the mass
 * by each candidate's own charge and checks only its m/z window. The m/z overload also requires
 * the same charge, a retention time inside the candidate's window and, if a scan number is given,
 * an MS/MS trace at that scan. BestHit returns null when nothing matches, otherwise the first
 * candidate, after ordering by closeness to the theoretical mass when one is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
  /// <summary>
  /// Finds the corresponding feature for a match
  /// </summary>
  public class FeatureForSearchHitFinder
  {
    private readonly IEnumerable<ISearchFeatureV2> searchFeatures;
    public FeatureForSearchHitFinder(IEnumerable<ISearchFeatureV2> searchFeatures)
    {
      // ToList takes a snapshot, so a lazy source is enumerated once here, and later changes to
      // the caller's collection are not seen.
      this.searchFeatures = searchFeatures.ToList();
    }

    public ISearchFeatureV2 FindBest(double featureMass, double? theoreticalMassIncludingAdduct)
    {
      var possibleHits = FindPossibleHits(featureMass).ToList();
      return BestHit(possibleHits, theoreticalMassIncludingAdduct);
    }

    private IEnumerable<ISearchFeatureV2> FindPossibleHits(double featureMass)
    {
      // The m/z is computed per candidate, e.g. mass 300.1 at charge 2 tests 150.05 against that
      // feature's window.
      return searchFeatures.Where(feature => MassChargeMatches(feature, featureMass / feature.Charge));
    }

    public ISearchFeatureV2 FindBest(double featureMz, int charge, TimeSpan featureRetentionTime, double? theoreticalMass, int? scanNumber)
    {
      var possibleHits = FindPossibleHits(featureMz, charge, featureRetentionTime, scanNumber).ToList();
      return BestHit(possibleHits, theoreticalMass);
    }

    private static ISearchFeatureV2 BestHit(List<ISearchFeatureV2> possibleHits, double? theoreticalMass)
    {
      if (!possibleHits.Any())
        return null;

      // Sorts by |Mz × Charge − theoretical|, e.g. 300.1 ranks Mz 150.06/charge 2 (delta 0.02)
      // ahead of Mz 300.2/charge 1 (delta 0.1); List.Sort is unstable, so the order of tied
      // candidates is not guaranteed.
      if (theoreticalMass.HasValue)
        possibleHits.Sort((p1, p2) => (DeltaMass(p1.FeatureMass(), theoreticalMass.Value).CompareTo(DeltaMass(p2.FeatureMass(), theoreticalMass.Value))));
      return possibleHits.First();
    }

    private IEnumerable<ISearchFeatureV2> FindPossibleHits(double featureMz, int charge, TimeSpan featureRetentionTime, int? scanNumber)
    {
      // && short-circuits, so a feature with a different charge never reaches the time, m/z or
      // scan checks.
      return searchFeatures.Where(feature => feature.Charge == charge &&
                                TimeMatches(feature, featureRetentionTime) &&
                                MassChargeMatches(feature, featureMz) &&
                                ScanNumberMatches(feature, scanNumber));
    }

    private static bool ScanNumberMatches(ISearchFeatureV2 feature, int? scanNumber)
    {
      if (!scanNumber.HasValue)
        return true;
      return feature.MsmsTraces.Any(ms => ms.ScanNumber == scanNumber.Value);
    }

    private static bool TimeMatches(ISearchFeatureV2 feature, TimeSpan? featureRetentionTime)
    {
      if (!featureRetentionTime.HasValue)
        return true;
      // The window is symmetric and inclusive, e.g. 5:00 ± 0:30 accepts 4:30 through 5:30.
      var startTime = feature.RetentionTime - feature.RetentionTimeWindow;
      var endTime = feature.RetentionTime + feature.RetentionTimeWindow;
      return (startTime <= featureRetentionTime && featureRetentionTime <= endTime);
    }

    private static bool MassChargeMatches(ISearchFeatureV2 feature, double featureMz)
    {
      // Both bounds are inclusive.
      return feature.StartMz <= featureMz && featureMz <= feature.EndMz;
    }

    private static double DeltaMass(double featureMass, double hitMass)
    {
      return Math.Abs(featureMass - hitMass);
    }
  }
}
