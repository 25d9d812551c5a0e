/*
 * Models a chemical structure drawn in 2D, with atoms carrying coordinates, bonds between them and
 * groups outlined by points, and derives formula strings and masses from it. HillRepresentation
 * counts one symbol per isotope offset and prints it, and its static methods combine those tallies
 * into Hill-ordered formulas. The StructuredCompound constructor runs a fixed sequence: it moves
 * all coordinates so the bounding box starts at the origin, sets aside the atoms that belong to
 * substitute groups, and only then builds the formulas and masses, because those read the
 * ungrouped-atom list. Masses add each atom's isotope mass to its implicit hydrogens, weighted by
 * hydrogen's most abundant isotope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pritelio.Metabolomics.Search;
 
namespace Pritelio.Metabolomics.Search.Compound
{
    /// <summary>
    /// Tallies the atoms of one symbol, keyed by how far each atom's mass number lies from the
    /// element's standard mass number.
    /// </summary>
    public class HillRepresentation
    {
        private readonly string symbol;
        private readonly int massNumber;
        private readonly Pritelio.Metabolomics.Search.Element element;

        /// <summary>
        /// Key is the mass-number offset and value is the atom count; key 0 is the unshifted
        /// isotope.
        /// </summary>
        private readonly Dictionary<int, int> isotopes = new Dictionary<int, int>();

        public HillRepresentation(string symbol)
        {
            this.symbol = symbol;
            this.element = Element.FromSymbol(symbol);
            // When the symbol is not a known element, massNumber stays 0, so an isotope label
            // prints the raw offset.
            this.massNumber = this.element == null ? 0 : this.element.AtomicMassNumber;
        }

        /// <summary>
        /// Writes one bucket as optional mass-number prefix, symbol, then a count only if it
        /// exceeds 1. With carbon at mass number 12, offset 1 and count 2, it writes "13C2". The
        /// offset must already be a key, or the dictionary lookup throws.
        /// </summary>
        private void AddIsotope(StringBuilder str, int difference)
        {
            if (difference != 0)
            {
                str.Append(massNumber + difference);
            }

            str.Append(this.symbol);

            if (this.isotopes[difference] > 1)
            {
                str.Append(this.isotopes[difference]);
            }
        }

        /// <summary>
        /// Adds to an existing bucket or creates it. A count of 0 still creates the key, which
        /// happens for hydrogen when an atom has no implicit hydrogens.
        /// </summary>
        public void Increment(int difference, int count = 1)
        {
            if (this.isotopes.ContainsKey(difference))
            {
                this.isotopes[difference] += count;
            }
            else
            {
                this.isotopes.Add(difference, count);
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Offset 0 is printed first, and only if its count is positive, because the
            // implicit-hydrogen tally can leave it at 0.
            if (this.isotopes.ContainsKey(0) && this.isotopes[0] > 0)
            {
                this.AddIsotope(builder, 0);
            }

            // Other offsets follow in ascending order, so lighter isotopes come first: for carbon
            // with {0:5, -1:1, 2:1}, the output is "C511C14C".
            foreach (int iso in this.isotopes.Keys.Where(iso => iso != 0).OrderBy(iso => iso))
            {
                this.AddIsotope(builder, iso);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sums every bucket, so a symbol counts as present if any isotope of it was seen.
        /// </summary>
        public int Count
        {
            get
            {
                return this.isotopes.Sum(iso => iso.Value);
            }
        }

        /// <summary>
        /// C and H are seeded so they can be tested and removed later without key checks. Explicit
        /// hydrogen atoms land in the H bucket at their own offset, and each atom's implicit
        /// hydrogens are added to H at offset 0.
        /// </summary>
        public static string GetHillFormula(IEnumerable<IStructuredAtomModel> atoms)
        {
            Dictionary<string, HillRepresentation> reps = new Dictionary<string, HillRepresentation>
            {
                { "C", new HillRepresentation("C") },
                { "H", new HillRepresentation("H") }
            };

            bool hasNonElementAtom = false;
            foreach (IStructuredAtomModel atom in atoms)
            {
                if (!atom.IsElement)
                {
                    // A non-element atom adds nothing to the tallies apart from its implicit
                    // hydrogens, which StructuredAtomModel reports as 0 when there is no element.
                    hasNonElementAtom = true;
                }
                else if (reps.ContainsKey(atom.Symbol))
                {
                    reps[atom.Symbol].Increment(atom.MassDifference);

                }
                else
                {
                    reps.Add(atom.Symbol, new HillRepresentation(atom.Symbol));
                    reps[atom.Symbol].Increment(atom.MassDifference);
                }

                reps["H"].Increment(0, atom.ImplicitHydrogen);
            }

            StringBuilder builder = new StringBuilder();
            // Hill order puts C then H first, but only when carbon is present. Without carbon, C
            // and H stay in the dictionary and sort alphabetically with the rest; an empty C
            // prints as "". For example, one O atom and two H atoms give "" + "H2" + "O" = "H2O".
            if (reps["C"].Count > 0)
            {
                builder.Append(reps["C"]);
                builder.Append(reps["H"]);
                reps.Remove("C");
                reps.Remove("H");
            }

            foreach (string key in reps.Keys.OrderBy(e => e))
            {
                builder.Append(reps[key]);
            }

            if (hasNonElementAtom)
            {
                // Marks that at least one atom had no matching element.
                builder.Append("?");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Produces the ungrouped formula followed by ".[formula]subscript" for each group passed
        /// in, for example "C2H4.[CH2]n".
        /// </summary>
        public static string GroupedHillFormula(IEnumerable<IStructuredAtomModel> ungroupedAtoms, IEnumerable<IStructuredGroupModel> groups)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(GetHillFormula(ungroupedAtoms));

            foreach (IStructuredGroupModel group in groups)
            {
                builder.Append(".[");
                builder.Append(GetHillFormula(group.Atoms));
                builder.Append("]").Append(group.Subscript);
            }

            return builder.ToString();
        }
    }


    /// <summary>
    /// One drawn atom. Assigning Symbol looks up Element, which stays null for unknown symbols;
    /// most derived properties treat a null Element as zero or default.
    /// </summary>
    public class StructuredAtomModel : IStructuredAtomModel
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        private string symbol;

        public int OriginalIndex { get; private set; }

        public string Symbol
        {
            get
            {
                return symbol;
            }
            set
            {
                this.symbol = value;
                this.Element = Element.FromSymbol(value);
            }
        }

        public bool IsElement
        {
            get
            {
                return this.Element != null;
            }
        }

        public bool DrawImplicitHydrogen
        {
            get
            {
                return this.IsElement && this.Element.DrawImplicitHydrogen;
            }
        }

        public int AtomicMassNumber
        {
            get
            {
                if (!this.IsElement)
                {
                    return 0;
                }

                return this.Element.AtomicMassNumber;
            }
        }

        public Pritelio.Metabolomics.Search.Element Element { get; set; }

        public double Mass
        {
            get
            {
                return this.CalculateMass();
            }
        }
        /// <summary>
        /// double.MinValue marks "not yet computed". Once a mass is stored, later changes to Symbol
        /// or MassDifference do not recompute it.
        /// </summary>
        private double mass = double.MinValue;

        public int Charge { get; set; }

        public int Radical { get; set; }

        public int MassDifference { get; set; }

        public IList<IStructuredBondModel> Bonds { get; set; }

        public Color Color
        {
            get
            {
                if (this.Element != null)
                {
                    return this.Element.CPKColoring;
                }
                return Element.CPKDefaultColoring;
            }
        }

        public StructuredAtomModel(int index)
        {
            this.Bonds = new List<IStructuredBondModel>();
            this.OriginalIndex = index;
        }

        /// <summary>
        /// With no isotope shift it uses the monoisotopic mass. Otherwise it picks the isotope
        /// whose mass is closest to AtomicMassNumber + MassDifference: carbon at 12 with a
        /// difference of 1 targets 13. Because the comparison is strict, the earlier isotope wins a
        /// tie. A null Element returns 0 without caching.
        /// </summary>
        private double CalculateMass()
        {
            if (this.mass > double.MinValue)
            {
                return this.mass;
            }

            if (this.Element == null)
            {
                return 0;
            }

            if (this.MassDifference == 0)
            {
                this.mass = this.Element.MonoIsotopicMass;
            }
            else
            {
                // Seeds the running minimum above any distance, so the closest isotope's mass is
                // assigned wherever it stands in the list.
                double best = double.MaxValue;
                
                foreach (Isotope iso in this.Element.Isotopes)
                {
                    double distance = Math.Abs(iso.Mass - this.Element.AtomicMassNumber - this.MassDifference);
                    if (distance < best)
                    {
                        this.mass = iso.Mass;
                        best = distance;
                       
                    }
                    
                }
            }

            return this.mass;
        }

        public void Shift(double x, double y)
        {
            this.X += x;
            this.Y += y;
        }
        

        public bool ShowSymbol
        {
            get
            {
                // The symbol is shown for unknown elements, for elements flagged for skeletal
                // display, and for any charged or isotope-shifted atom.
                return this.Element == null
                    || this.Element.ShowInSkeletalDiagram
                    || this.Charge != 0
                    || this.MassDifference != 0;
            }
        }

        public int ImplicitHydrogen
        {
            get
            {
                // Elements with a zero balance never receive implicit hydrogens.
                if (this.Element == null || this.Element.ImplicitHydrogenBalance == 0)
                {
                    return 0;
                }

                // Bond orders are summed and then rounded with Math.Round's default banker's
                // rounding, so one delocalised bond (1.5) counts as 2, and two of them (3.0) count
                // as 3.
                int bonds = (int)Math.Round(this.Bonds.Sum(bond => bond.Strength));

                // Hydrogens fill the remaining balance, with a positive charge adding to it, and
                // the result is clamped at 0. A balance of 4 with single and double bonds (3) and
                // no charge gives 1.
                return Math.Max(0, this.Element.ImplicitHydrogenBalance + this.Charge - bonds);
            }
        }
        // Weight is the mass of corresponding isotopes without electronic weight
        public double Weight
        {
            get
            {
                // Requires a non-null Element with an isotope whose ExtraNeutronCount equals
                // MassDifference; otherwise this throws (First finds no match, or Element is
                // null).
                return this.Element.Isotopes.First(iso=>iso.ExtraNeutronCount==MassDifference).Mass;
                
            }
        }
    }

    public class StructuredBondModel : IStructuredBondModel
    {
        public IStructuredAtomModel Source { get; set; }
        public IStructuredAtomModel Destination { get; set; }

        public BondStereo Stereo { get; set; }

        public BondType Type { get; set; }

        public int? Zze { get; set; }

        /// <summary>
        /// These bond orders are what ImplicitHydrogen subtracts from the element's balance.
        /// </summary>
        public double Strength
        {
            get
            {
                switch (this.Type)
                {
                    case BondType.TripleBond:
                        return 3;
                    case BondType.DoubleBond:
                        return 2;
                    case BondType.DelocalisedBond:
                        return 1.5;
                    default:
                        return 1;
                }
            }
        }
        public bool IsImplicit
        {
            get
            {
                // A bond counts as implicit only if it has no stereo marking and touches a
                // hydrogen at either end.
                return this.Stereo == BondStereo.None
                    && (this.Source.Symbol.Equals("H") || this.Destination.Symbol.Equals("H"));
            }
        }
    }

    /// <summary>
    /// An axis-aligned pair of corner points that can be translated together.
    /// </summary>
    public class StructuredBoundary
    {
        private Point a;
        private Point b;

        public Point A
        {
            get
            {
                return this.a;
            }
        }

        public Point B
        {
            get
            {
                return this.b;
            }
        }

        public StructuredBoundary(Point a, Point b)
        {
            this.a = a;
            this.b = b;
        }

        /// <summary>
        /// Point is a struct, so this works only because a and b are fields modified in place. The
        /// A and B getters return copies, so callers cannot move the corners through them.
        /// </summary>
        public void Shift(double x, double y)
        {
            this.a.X += x;
            this.a.Y += y;
            this.b.X += x;
            this.b.Y += y;
        }
    }

    public class StructuredCompound : PossibleCompoundIdentification
    {
        private IEnumerable<IStructuredAtomModel> ungroupedAtoms;

        public bool Chiral { get; set; }

        public string GroupedMass { get; private set; }

        //for mass and formula from HMDB/METLIN
        public string LoadedMass { get; set; }
        public string LoadedFormula { get; set; }
        public string LoadedFW { get; set; }
        public string FullFormula { get; private set; }
        
        /// <summary>
        /// GroupAtoms must run before the formula and mass lines because they read ungroupedAtoms.
        /// FullFormula and NeutralMass use every atom, counting group atoms once, while Formula and
        /// GroupedMass list substitute groups separately.
        /// </summary>
        public StructuredCompound(IList<IStructuredAtomModel> atoms, IList<IStructuredBondModel> bonds, IList<IStructuredGroupModel> groups)
        {
            this.Atoms = atoms;
            this.Bonds = bonds;
            this.Groups = groups;

            this.ShiftAtoms();
            this.GroupAtoms();

            this.Formula = HillRepresentation.GroupedHillFormula(this.ungroupedAtoms, this.Groups.Where(group=>group.Type==StructuredGroupType.SubstituteGroup));
            this.FullFormula = HillRepresentation.GetHillFormula(atoms);
            this.GroupedMass = this.CalculateGroupedMass();
            this.NeutralMass = this.CalculateMass(atoms);
        }

        public static Rect GetBounds(IList<IStructuredAtomModel> atoms, IList<IStructuredGroupModel> groups)
        {
            // An empty structure gets a 10 by 10 box at the origin.
            if (!atoms.Any() && !groups.Any())
            {
                return new Rect(0, 0, 10, 10);
            }

            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            double minY = Double.MaxValue;
            double maxY = Double.MinValue;
            foreach (IStructuredAtomModel atom in atoms)
            {
                minX = Math.Min(minX, atom.X);
                maxX = Math.Max(maxX, atom.X);
                minY = Math.Min(minY, atom.Y);
                maxY = Math.Max(maxY, atom.Y);
            }

            // Groups with an empty outline are skipped, since Min and Max would throw on an empty
            // sequence.
            foreach (IStructuredGroupModel group in groups.Where(group => group.Boundary.Any()))
            {
                minX = Math.Min(minX, group.Boundary.Min(b => b.X));
                maxX = Math.Max(maxX, group.Boundary.Max(b => b.X));
                minY = Math.Min(minY, group.Boundary.Min(b => b.Y));
                maxY = Math.Max(maxY, group.Boundary.Max(b => b.Y));
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        private void ShiftAtoms()
        {
            // shifting everything so we have a nice view
            Rect bounds = GetBounds(this.Atoms, this.Groups);

            // Subtracting the box's minimum corner moves it to (0,0): atoms spanning x 3 to 7 end
            // up spanning 0 to 4. The casts require the concrete StructuredAtomModel and
            // StructuredGroupModel types.
            foreach (StructuredAtomModel structuredAtomModel in this.Atoms)
            {
                structuredAtomModel.Shift(-bounds.X, -bounds.Y);
            }

            foreach (StructuredGroupModel structuredGroupModel in this.Groups)
            {
                structuredGroupModel.Shift(-bounds.X, -bounds.Y);
            }
        }

        private void GroupAtoms()
        {
            List<IStructuredAtomModel> atoms = this.Atoms.ToList();

            // grouping atoms to their correct places
            foreach (IStructuredAtomModel groupAtom in this.Groups.Where(group => group.Type == StructuredGroupType.SubstituteGroup).SelectMany(group => group.Atoms))
            {
                // List.Remove drops the first Equals match. StructuredAtomModel does not override
                // Equals, so matching is by reference, and atoms in no substitute group remain.
                atoms.Remove(groupAtom);
            }

            this.ungroupedAtoms = atoms;
        }

        public double CalculateMass(IEnumerable<IStructuredAtomModel> atoms)
        {
            const string hydrogen = "H";

            // Every implicit hydrogen is weighted by hydrogen's most abundant isotope, while
            // explicit atoms use their own isotope mass.
            double hMass = Element.FromSymbol(hydrogen).MostAbundantIsotope().Mass;
            return atoms.Sum(a => a.Mass + a.ImplicitHydrogen * hMass);
        }

        /// <summary>
        /// Substitute groups are multiplied by n and the rest of the structure is counted once; for
        /// example, n = 3 adds three copies of each group's mass.
        /// </summary>
        public double CalculateTotalMass(int n)
        {
            // Only substitute groups are multiplied by n; other groups' atoms are already among
            // the ungrouped atoms.
            return CalculateMass(ungroupedAtoms) + Groups.Where(group => group.Type == StructuredGroupType.SubstituteGroup).Sum(group => CalculateMass(group.Atoms) * n);
        }

        public string CalculateGroupedMass()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.CalculateMass(ungroupedAtoms).ToString("0.0000"));

            foreach (IStructuredGroupModel group in Groups.Where(group=>group.Type==StructuredGroupType.SubstituteGroup))
            {
                // Each mass is written with four decimals in the current culture's format, for
                // example "base+[group]n", matching the layout of Formula.
                sb.Append("+[").Append(this.CalculateMass(group.Atoms).ToString("0.0000")).Append("]").Append(group.Subscript);
            }

            return sb.ToString();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", this.Formula, this.NeutralMass);
        }


        /// <summary>
        /// Once ShiftAtoms has run, the combined box starts at 0, so the largest atom coordinates
        /// give the atoms' extent. Group outlines are not included here.
        /// </summary>
        public Size GetBounds()
        {
            if (this.Atoms.Count != 0)
            {
                return new Size(this.Atoms.Max(a => a.X), this.Atoms.Max(a => a.Y));
            }
            return new Size(10, 10);
        }
    }

    /// <summary>
    /// A set of atoms with a drawn outline; only the SubstituteGroup type is treated separately in
    /// formulas and masses.
    /// </summary>
    public class StructuredGroupModel : IStructuredGroupModel
    {
        public StructuredGroupType Type { get; private set; }

        public IList<Point> Boundary { get; private set; }

        public IList<IStructuredAtomModel> Atoms { get; private set; }

        public string Subscript { get; private set; }

        public StructuredGroupModel(StructuredGroupType type, IList<Point> boundary, IList<IStructuredAtomModel> atoms, string subscript)
        {
            this.Type = type;
            this.Boundary = boundary;
            this.Atoms = atoms;
            this.Subscript = subscript;
        }

        public void Shift(double x, double y)
        {
            for (int i = 0; i < this.Boundary.Count; i++)
            {
                // The list indexer returns a copy of the struct, so each point is replaced rather
                // than edited. This changes the caller's list that was passed to the constructor.
                this.Boundary[i] = new Point(this.Boundary[i].X + x, this.Boundary[i].Y + y);
            }
        }
    }
}
