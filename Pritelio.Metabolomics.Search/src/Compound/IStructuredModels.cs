/*
 * Interfaces and enums that describe a compound's drawn structure. Atoms have 2D coordinates, a
 * symbol and mass details, bonds have a numeric order, and groups collect atoms inside a boundary
 * polygon under a subscript. They carry data only, and IPossibleCompoundIdentification exposes a
 * list of each.
 */
using System.Collections.Generic;
using System.Windows;

namespace Pritelio.Metabolomics.Search
{
    public interface IStructuredAtomModel
    {
        double X { get; }

        double Y { get; }

        string Symbol { get; }

        bool IsElement { get; }

        int ImplicitHydrogen { get; }

        int MassDifference { get; }

        double Mass { get; }
    }

    public interface IStructuredBondModel
    {
        /// <summary>
        /// The bond order, 1.5 for a delocalised bond.
        /// </summary>
        double Strength { get; }
    }

    public interface IStructuredGroupModel
    {
        StructuredGroupType Type { get; }

        IList<Point> Boundary { get; }

        IList<IStructuredAtomModel> Atoms { get; }

        string Subscript { get; }
    }

    public enum StructuredGroupType
    {
        SubstituteGroup
    }

    public enum BondType
    {
        SingleBond,
        DoubleBond,
        TripleBond,
        DelocalisedBond
    }

    public enum BondStereo
    {
        None
    }
}
