// Stand-in for the maker's chemistry library that ElementConfiguration.cs imports for
// PeriodicIsotopeTable, which cannot be had: only the members this project calls.
using System;

namespace Waters.Lib.Chemistry.Molecule
{
    public class PeriodicElement
    {
        public PeriodicElement(string symbol, int atomicNumber)
        {
            Symbol = symbol;
            AtomicNumber = atomicNumber;
        }

        public string Symbol { get; private set; }

        public int AtomicNumber { get; private set; }
    }

    /// <summary>
    /// The elements of the periodic table by symbol.
    /// </summary>
    public class PeriodicIsotopeTable
    {
        private static readonly string[] symbols =
        {
            "H", "He", "Li", "Be", "B", "C", "N", "O", "F", "Ne", "Na", "Mg", "Al", "Si", "P", "S", "Cl", "Ar",
            "K", "Ca", "Sc", "Ti", "V", "Cr", "Mn", "Fe", "Co", "Ni", "Cu", "Zn", "Ga", "Ge", "As", "Se", "Br", "Kr",
            "Rb", "Sr", "Y", "Zr", "Nb", "Mo", "Tc", "Ru", "Rh", "Pd", "Ag", "Cd", "In", "Sn", "Sb", "Te", "I", "Xe",
            "Cs", "Ba", "La", "Ce", "Pr", "Nd", "Pm", "Sm", "Eu", "Gd", "Tb", "Dy", "Ho", "Er", "Tm", "Yb", "Lu",
            "Hf", "Ta", "W", "Re", "Os", "Ir", "Pt", "Au", "Hg", "Tl", "Pb", "Bi", "Po", "At", "Rn",
            "Fr", "Ra", "Ac", "Th", "Pa", "U", "Np", "Pu", "Am", "Cm", "Bk", "Cf", "Es", "Fm", "Md", "No", "Lr",
            "Rf", "Db", "Sg", "Bh", "Hs", "Mt", "Ds", "Rg", "Cn", "Nh", "Fl", "Mc", "Lv", "Ts", "Og"
        };

        public static readonly PeriodicIsotopeTable Instance = new PeriodicIsotopeTable();

        /// <summary>
        /// Null for a symbol that is not an element; the case must match.
        /// </summary>
        public PeriodicElement GetElement(string symbol)
        {
            var index = Array.IndexOf(symbols, symbol);
            return index < 0 ? null : new PeriodicElement(symbol, index + 1);
        }
    }
}
