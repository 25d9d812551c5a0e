/*
 * Holds a fixed table of chemical elements, each a static Element built once with its isotopes and
 * drawing settings, and finds them by symbol. FromSymbol looks the symbol up in TableofElements,
 * which maps each symbol string to one of those shared instances. Callers then read
 * MonoIsotopicMass, MostAbundantIsotope or AtomicMassNumber, each of which scans that element's
 * Isotopes sequence. MonoIsotopicMass caches its value in a field on the shared instance, so the
 * first call fills it for every later caller. The constructor sets drawing defaults, and each
 * element's object initializer then overrides the ones it names.
 */
namespace Pritelio.Metabolomics.Search {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Media;

  public class Element {
    /// <summary>
    /// Colour given by the constructor to any element whose initializer does not set CPKColoring,
    /// such as D, Si, Mn or Au.
    /// </summary>
    public static readonly Color CPKDefaultColoring = Colors.HotPink;

    /// <summary>
    /// Isotope arguments are mass, abundance and extra neutron count. H is internal, so other code
    /// in this assembly can use it directly; every other element is private and reachable only
    /// through FromSymbol.
    /// </summary>
    internal static readonly Element H = new Element {
      CPKColoring = Colors.CadetBlue,
      Isotopes = new[] { new Isotope(1.00782503207, 0.999885, 0), new Isotope(2.0141017778, 0.000115, 1), }
    };

    /// <summary>
    /// D is a separate entry with a single isotope of abundance 1, so its MonoIsotopicMass is
    /// 2.0141017778, not H's 1.00782503207.
    /// </summary>
    private static readonly Element D = new Element {
      Isotopes = new[] { new Isotope(2.0141017778, 1, 0) }
    };

    private static readonly Element Li = new Element {
      CPKColoring = Colors.DarkViolet,
      Isotopes = new[] { new Isotope(6.015122795, 0.0759, 0), new Isotope(7.01600455, 0.9241, 1) }
    };

    /// <summary>
    /// Object initializers run after the constructor, so C ends with ShowInSkeletalDiagram and
    /// DrawImplicitHydrogen false. Its ImplicitHydrogenBalance of 4 is the highest in the table; N
    /// has 3, O and S have 2, and the rest keep the constructor's 0.
    /// </summary>
    private static readonly Element C = new Element {
      ShowInSkeletalDiagram = false,
      CPKColoring = Colors.Black,
      ImplicitHydrogenBalance = 4,
      DrawImplicitHydrogen = false,

      Isotopes = new[] { new Isotope(12.000000000, 0.9893, 0), new Isotope(13.0033548, 0.0107, 1) }
    };

    private static readonly Element N = new Element {
      CPKColoring = Colors.Blue,
      ImplicitHydrogenBalance = 3,
      Isotopes = new[] { new Isotope(14.0030740048, 0.99636, 0), new Isotope(15.0001088982, 0.00364, 1) }
    };

    private static readonly Element O = new Element {
      CPKColoring = Colors.Red,
      ImplicitHydrogenBalance = 2,
      Isotopes = new[] { new Isotope(15.99491461956, 0.99757, 0), new Isotope(16.9991317, 0.00038, 1), //let's call '16' the most abundant.
                         new Isotope(17.999161, 0.00205, 2) }
    };

    private static readonly Element F = new Element {
      CPKColoring = Colors.LimeGreen,
      Isotopes = new[] { new Isotope(18.99840322, 1, 0) }
    };

    private static readonly Element Na = new Element {
      CPKColoring = Colors.DarkViolet,
      Isotopes = new[] { new Isotope(22.9897692809, 1, 0) }
    };

    private static readonly Element Mg = new Element {
      CPKColoring = Colors.DarkGreen,
      Isotopes = new[] { new Isotope(23.9850417, 0.7899, 0), new Isotope(24.98583692, 0.1, 1), new Isotope(25.982592929, 0.1101, 2) }
    };

    private static readonly Element Si = new Element {
      Isotopes = new[] { new Isotope(27.9769265325, 0.92223, 0), new Isotope(28.9764947, 0.04685, 1), new Isotope(29.97377017, 0.03092, 2) }
    };

    private static readonly Element P = new Element {
      CPKColoring = Colors.DarkOrange,
      Isotopes = new[] { new Isotope(30.97376163, 1, 0) }
    };

    /// <summary>
    /// Extra neutron counts can skip values: the last sulfur isotope is 35.967 - 31.972, about 4
    /// mass units above the first, so it carries 4, with no entry for 3.
    /// </summary>
    private static readonly Element S = new Element {
      CPKColoring = Color.FromArgb(255, 200, 200, 0),
      ImplicitHydrogenBalance = 2,
      Isotopes = new[] { new Isotope(31.972071, 0.9493, 0), new Isotope(32.97145876, 0.0076, 1), new Isotope(33.9678669, 0.0429, 2), new Isotope(35.96708076, 0.0002, 4) }
    };

    /// <summary>
    /// Cl has two isotopes: 36.9659026 - 34.9688527 is about 2, so the second carries 2. Its
    /// AtomicMassNumber is Round(34.9688527*0.7578 + 36.9659026*0.2422) = Round(26.4994 + 8.9531) =
    /// Round(35.4525) = 35.
    /// </summary>
    private static readonly Element Cl = new Element {
      CPKColoring = Colors.LimeGreen,
      Isotopes = new[] { new Isotope(34.9688527, 0.7578, 0), new Isotope(36.9659026, 0.2422, 2) }
    };

    private static readonly Element K = new Element {
      CPKColoring = Colors.DarkViolet,
      Isotopes = new[] { new Isotope(38.96370668, 0.932581, 0), new Isotope(40.96182576, 0.067302, 2) }
    };

    /// <summary>
    /// For Ca, MostAbundantIsotope picks the first entry (abundance 0.96941), so MonoIsotopicMass
    /// is 39.96259098.
    /// </summary>
    private static readonly Element Ca = new Element {
      CPKColoring = Colors.DarkViolet,
      Isotopes = new[] {
                         new Isotope(39.96259098, 0.96941, 0), new Isotope(41.95861801, 0.00647, 2), new Isotope(42.9587666, 0.00135, 3),
                         new Isotope(43.9554818, 0.02086, 4), new Isotope(45.9536926, 0.00004, 6), new Isotope(47.952534, 0.00187, 8)
                       }
    };

    private static readonly Element Cr = new Element {
      Isotopes = new[] { new Isotope(49.9460442, 0.04345, 0), new Isotope(51.9405075, 0.83789, 2), new Isotope(52.9406494, 0.09501, 3), new Isotope(53.9388804, 0.02365, 4) }
    };

    private static readonly Element Mn = new Element {
      Isotopes = new[] { new Isotope(54.9380451, 1, 0) }
    };

    private static readonly Element Fe = new Element {
      CPKColoring = Colors.DarkGoldenrod,
      Isotopes = new[] { new Isotope(53.9396105, 0.05845, 0), new Isotope(55.9349375, 0.91754, 2), new Isotope(56.935394, 0.02119, 3), new Isotope(57.9332756, 0.00282, 4) }
    };

    private static readonly Element Cu = new Element {
      Isotopes = new[] { new Isotope(62.9295975, 0.6915, 0), new Isotope(64.9277895, 0.3085, 2) }
    };

    private static readonly Element Zn = new Element {
      Isotopes = new[] { new Isotope(63.9291422, 0.48268, 0), new Isotope(65.9260334, 0.27975, 2), new Isotope(66.9271273, 0.04102, 3),
                         new Isotope(67.9248442, 0.19024, 4), new Isotope(69.9253193, 0.00631, 6) }
    };

    private static readonly Element Se = new Element {
      Isotopes = new[] {
                         new Isotope(73.9224764, 0.0089, 0), new Isotope(75.9192136, 0.0937, 2), new Isotope(76.919914, 0.0763, 3),
                         new Isotope(77.9173091, 0.2377, 4), new Isotope(79.9165213, 0.4961, 6), new Isotope(81.9166994, 0.0873, 8)
                       }
    };

    private static readonly Element Br = new Element {
      CPKColoring = Colors.Maroon, // http://en.wikipedia.org/wiki/Bromine
      Isotopes = new[] { new Isotope(78.9183371, 0.5069, 0), new Isotope(80.9162906, 0.4931, 2) }
    };

    private static readonly Element I = new Element {
      CPKColoring = Colors.Purple,
      Isotopes = new[] { new Isotope(126.904473, 1, 0) }
    };

    private static readonly Element Te = new Element {
      Isotopes = new[] { new Isotope(119.90402, 0.0009, 0), new Isotope(121.9030439, 0.0255, 2), new Isotope(122.90427, 0.0089, 3), new Isotope(123.9028179, 0.0474, 4),
                         new Isotope(124.9044307, 0.0707, 5), new Isotope(125.9033117, 0.1884, 6), new Isotope(127.9044631, 0.3174, 8), new Isotope(129.9062244, 0.3408, 10) }
    };

    private static readonly Element As = new Element {
      Isotopes = new[] { new Isotope(74.9215965, 1, 0) }
    };

    private static readonly Element Au = new Element {
      Isotopes = new[] { new Isotope(196.9665687, 1, 0) }
    };

    private static readonly Element Ag = new Element {
      Isotopes = new[] { new Isotope(106.905097, 0.51839, 0), new Isotope(108.904752, 0.48161, 2) }
    };

    private static readonly Element Pt = new Element {
      Isotopes = new[] {
                         new Isotope(189.959932, 0.00014, 0), new Isotope(191.961038, 0.00782, 2), new Isotope(193.9626803, 0.32967, 4), 
                         new Isotope(194.9647911, 0.33832, 5), new Isotope(195.9649515, 0.25242, 6), new Isotope(197.967893, 0.07163, 8)
                       }
    };

    private static readonly Element Sn = new Element {
      // http://en.wikipedia.org/wiki/Tin
      Isotopes = new[] {
                         new Isotope(111.904818, 0.0097, 0), new Isotope(113.902779, 0.0066, 2), new Isotope(114.903342, 0.0034, 3),
                         new Isotope(115.901741, 0.1454, 4), new Isotope(116.902952, 0.0768, 5), new Isotope(117.901603, 0.2422, 6),
                         new Isotope(118.903308, 0.0859, 7), new Isotope(119.9021947, 0.3258, 8), new Isotope(121.903439, 0.0463, 10),
                         new Isotope(123.9052739, 0.0579, 12)
                       }
    };

    private static readonly Element Re = new Element {
      Isotopes = new[] { new Isotope(184.952955, 0.374, 0), new Isotope(186.9557531, 0.626, 2) }
    };

    private static readonly Element Ni = new Element {
      Isotopes = new[] { new Isotope(57.9353429, 0.680769, 0), new Isotope(59.9307864, 0.262231, 2), new Isotope(60.931056, 0.011399, 3), new Isotope(61.9283451, 0.036345, 4), new Isotope(63.927966, 0.009256, 6) }
    };

    private static readonly Element Mo = new Element {
      Isotopes = new[] { new Isotope(91.906811, 0.1477, 0), new Isotope(93.9050883, 0.0923, 2), new Isotope(94.9058421, 0.159, 3), new Isotope(95.9046795, 0.1668, 4), new Isotope(96.9060215, 0.0956, 5), new Isotope(97.9054082, 0.2419, 6), new Isotope(99.907477, 0.0967, 8) }
    };

    private static readonly Element Hg = new Element {
      Isotopes = new[] { new Isotope(195.965833, 0.0015, 0), new Isotope(197.966769, 0.0997, 2), new Isotope(198.9682799, 0.1687, 3), new Isotope(199.968326, 0.231, 4), new Isotope(200.9703023, 0.1318, 5), new Isotope(201.970643, 0.2986, 6), new Isotope(203.9734939, 0.0687, 8) }
    };

    private static readonly Element Cs = new Element {
      CPKColoring = Colors.DarkViolet,
      Isotopes = new[] { new Isotope(132.905451933, 1, 0) }
    };

    private static readonly Element Al = new Element {
      Isotopes = new[] { new Isotope(26.98153863, 1, 0) }
    };

    private static readonly Element B = new Element {
      Isotopes = new[] { new Isotope(10.012937, 0.199, 0), new Isotope(11.0093054, 0.801, 1) }
    };

    private static readonly Element Ba = new Element {
      Isotopes = new[] { new Isotope(129.9063208, 0.00106, 0), new Isotope(131.9050613, 0.00101, 2), new Isotope(133.9045084, 0.02417, 4), new Isotope(134.9056886, 0.06592, 5), new Isotope(135.9045759, 0.07854, 6), new Isotope(136.9058274, 0.11232, 7), new Isotope(137.9052472, 0.71698, 8) }
    };

    /// <summary>
    /// For Be, only the middle entry has non-zero abundance, so MostAbundantIsotope returns the
    /// 9.0121822 isotope with extra neutron count 2, not the first one.
    /// </summary>
    private static readonly Element Be = new Element {
      Isotopes = new[] { new Isotope(7.01692983, 0.0, 0), new Isotope(9.0121822, 1.0, 2), new Isotope(10.0135338, 0.0, 3) }
    };

    /// <summary>
    /// Bi lists five zero-abundance isotopes. MostAbundantIsotope only switches on a strictly
    /// greater abundance, so these never replace the 208.9803987 entry. They add 0 to the
    /// AtomicMassNumber sum.
    /// </summary>
    private static readonly Element Bi = new Element {
      Isotopes = new[] { new Isotope(208.9803987, 1.0, 0), new Isotope(209.9841204, 0.0, 1), new Isotope(210.987269, 0.0, 2), new Isotope(211.9912857, 0.0, 3), new Isotope(213.9987120, 0.0, 5), new Isotope(215.00177, 0.0, 6) }
    };

    private static readonly Element Co = new Element {
      Isotopes = new[] { new Isotope(58.933195, 1.0, 0) }
    };

    private static readonly Element Ga = new Element {
      Isotopes = new[] { new Isotope(68.9255736, 0.60108, 0), new Isotope(70.9247013, 0.39892, 2) }
    };

    private static readonly Element Gd = new Element {
      Isotopes = new[] { new Isotope(151.919791, 0.002, 0), new Isotope(153.9208656, 0.0218, 2), new Isotope(154.922622, 0.148, 3),
                         new Isotope(155.9221227, 0.2047, 4), new Isotope(156.9239601, 0.1565, 5), new Isotope(157.9241039, 0.2484, 6),
                         new Isotope(159.9270541, 0.2186, 8) }
    };

    private static readonly Element Lu = new Element {
      Isotopes = new[] { new Isotope(174.9407718, 0.9741, 0), new Isotope(175.9426863, 0.0259, 1) }
    };

    private static readonly Element Os = new Element {
      Isotopes = new[] { new Isotope(183.9524891, 0.00021, 0), new Isotope(185.9538382, 0.0159, 2), new Isotope(186.9557505, 0.0196, 3),
                         new Isotope(187.9558382, 0.1324, 4), new Isotope(188.9581475, 0.1615, 5), new Isotope(189.958447, 0.2626, 6),
                         new Isotope(191.9614807, 0.4078, 8) }
    };

    private static readonly Element Ru = new Element {
      Isotopes = new[] { new Isotope(95.907598, 0.0554, 0), new Isotope(97.905287, 0.0187, 2), new Isotope(98.9059393, 0.1276, 3),
                         new Isotope(99.9042195, 0.1260, 4), new Isotope(100.9055821, 0.1706, 5), new Isotope(101.9043493, 0.3155, 6),
                         new Isotope(103.905433, 0.1862, 8) }
    };

    private static readonly Element Sb = new Element {
      Isotopes = new[] { new Isotope(120.9038157, 0.5721, 0), new Isotope(122.904214, 0.4279, 2) }
    };

    private static readonly Element Ta = new Element {
      Isotopes = new[] { new Isotope(179.9474648, 0.00012, 0), new Isotope(180.9479958, 0.99988, 1) }
    };

    private static readonly Element V = new Element {
      Isotopes = new[] { new Isotope(49.9471585, 0.00250, 0), new Isotope(50.9439595, 0.99750, 1) }
    };

    /// <summary>
    /// Static field initializers run in source order, so this dictionary must stay below every
    /// element field. If it were moved above them, it would be filled with nulls.
    /// StringComparer.InvariantCulture is case-sensitive, so "Cl" matches but "cl" or "CL" does
    /// not.
    /// </summary>
    private static readonly Dictionary<string, Element> TableofElements = new Dictionary<string, Element>(StringComparer.InvariantCulture) {
                                                                          { "H", H },
                                                                          { "D", D },
                                                                          { "Li", Li },
                                                                          { "C", C },
                                                                          { "Cl", Cl },
                                                                          { "F", F },
                                                                          { "I", I },
                                                                          { "K", K },
                                                                          { "Mg", Mg },
                                                                          { "N", N },
                                                                          { "Na", Na },
                                                                          { "O", O },
                                                                          { "P", P },
                                                                          { "S", S },
                                                                          { "Se", Se },
                                                                          { "Si", Si },
                                                                          { "Ca", Ca },
                                                                          { "Fe", Fe },
                                                                          { "Cu", Cu },
                                                                          { "Zn", Zn },
                                                                          { "Br", Br },
                                                                          { "Te", Te },
                                                                          { "Mn", Mn },
                                                                          { "Cr", Cr },
                                                                          { "Pt", Pt },
                                                                          { "As", As },
                                                                          { "Au", Au },
                                                                          { "Ag", Ag },
                                                                          { "Sn", Sn },
                                                                          { "Re", Re },
                                                                          { "Ni", Ni },
                                                                          { "Mo", Mo },
                                                                          { "Hg", Hg },
                                                                          { "Cs", Cs },
                                                                          { "Al", Al },
                                                                          { "B", B },
                                                                          { "Ba", Ba },
                                                                          { "Be", Be },
                                                                          { "Bi", Bi },
                                                                          { "Co", Co },
                                                                          { "Ga", Ga },
                                                                          { "Gd", Gd },
                                                                          { "Lu", Lu },
                                                                          { "Os", Os },
                                                                          { "Ru", Ru },
                                                                          { "Sb", Sb },
                                                                          { "Ta", Ta },
                                                                          { "V", V },
                                                                        };

    //these four properties are only for skeletal drawing of aliphatic rings and implicit hydrogens
    public Element() {
      // These defaults apply to every element, and each static initializer then overrides only the
      // properties it names. Isotopes is not set here, so an Element made by a caller with this
      // public constructor has null Isotopes, and the private setters give it no other way to get
      // them.
      ShowInSkeletalDiagram = true;
      DrawImplicitHydrogen = true;
      CPKColoring = CPKDefaultColoring;
      ImplicitHydrogenBalance = 0;
    }

    /// <summary>
    /// Entries in the initializers list the lightest mass first with extra neutron count 0. Each
    /// later entry's count is its mass difference from that first entry, rounded.
    /// </summary>
    public IEnumerable<Isotope> Isotopes { get; private set; }

    /// <summary>
    /// Only C (4), N (3), O (2) and S (2) set this. For every other element it keeps the
    /// constructor's 0.
    /// </summary>
    public int ImplicitHydrogenBalance { get; private set; }

    public bool DrawImplicitHydrogen { get; private set; }

    public bool ShowInSkeletalDiagram { get; private set; }

    public Color CPKColoring { get; private set; }


    /// <summary>
    /// 0 means not yet computed. The value lives on the shared static instance, so one computation
    /// serves every caller that gets this element from FromSymbol.
    /// </summary>
    private double monoisotopicMass = 0;
    public double MonoIsotopicMass {
      get {
        // The guard is <= 0 rather than a separate flag. If MostAbundantIsotope yields mass 0
        // (empty Isotopes), the cache never fills and the scan repeats on every read.
        if (this.monoisotopicMass <= 0)
          this.monoisotopicMass = MostAbundantIsotope().Mass;
        return this.monoisotopicMass;
      }
    }

    /// <summary>
    /// Linear scan for the entry with the greatest abundance. On a tie the earlier entry wins
    /// because the comparison is strict. For O this returns the 15.99491461956 isotope (0.99757).
    /// </summary>
    public Isotope MostAbundantIsotope() {
      // Seed with abundance 0 so any positive abundance replaces it. If Isotopes is empty or all
      // zero, the seed itself is returned, with mass 0 and extra neutron count 0.
      Isotope topIsotope = new Isotope(0, 0, 0);
      foreach(Isotope iso in this.Isotopes) {
        if (iso.Abundance > topIsotope.Abundance)
          topIsotope = iso;
      }
      return topIsotope;
    }


    /// <summary>
    /// Abundance-weighted sum of isotope masses, rounded to an int. For H: 1.00782503207*0.999885 +
    /// 2.0141017778*0.000115 ≈ 1.0079, which rounds to 1. The sum is not divided by total
    /// abundance, so it relies on each element's abundances adding to about 1.
    /// </summary>
    public int AtomicMassNumber {
      get {
        return (int)Math.Round( this.Isotopes.Sum(iso => iso.Abundance * iso.Mass) );
      }
    }

    /// <summary>
    /// Returns null for an unknown or wrongly cased symbol instead of throwing, because TryGetValue
    /// leaves el at its default. A null symbol makes the Dictionary lookup throw
    /// ArgumentNullException.
    /// </summary>
    public static Element FromSymbol(string symbol) {
      Element el;
      TableofElements.TryGetValue(symbol, out el);
      return el;
    }
  }
}
