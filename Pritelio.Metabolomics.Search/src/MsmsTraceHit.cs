/*
 * Settable data holder implementing IMsmsTraceHitV2 for one MS/MS trace hit: run, scan number,
 * compound annotations, adduct, optional score and theoretical mass.
 */
namespace Pritelio.Metabolomics.Search
{
  public class MsmsTraceHit : IMsmsTraceHitV2
  {
    public string RunName { get; set; }
    public int ScanNumber { get; set; }
    public string Compound { get; set; }
    public double? TheoreticalMass { get; set; }
    public string Formula { get; set; }
    public string URL { get; set; }
    public string Adduct { get; set; }
    public double? Score { get; set; }
  }
}
