/*
 * Immutable value holding one isotope's mass, natural abundance and extra neutron count, used by
 * Element tables and rescaled by IsotopeExtensions.
 */
namespace Pritelio.Metabolomics.Search {
  using System.Diagnostics;

  [DebuggerDisplay("{Mass}, {Abundance}")]
  public class Isotope {
    private readonly double mass;
    private readonly double abundance;
    private readonly int extraNeutronCount;

    public Isotope(double mass, double abundance, int extraNeutronCount) {
      this.mass = mass;
      this.abundance = abundance;
      this.extraNeutronCount = extraNeutronCount;
    }

    /// <summary>
    /// Returns a new Isotope with the abundance multiplied by factor. The receiver is unchanged, so
    /// shared static isotopes are never altered.
    /// </summary>
    public Isotope NormalizeAbundace(double factor) {
      return new Isotope(this.Mass, this.Abundance*factor, this.ExtraNeutronCount);
    }

    public double Mass { get { return this.mass; } }

    public double Abundance { get { return this.abundance; } }

    public int ExtraNeutronCount { get { return this.extraNeutronCount; } }
  }
}
