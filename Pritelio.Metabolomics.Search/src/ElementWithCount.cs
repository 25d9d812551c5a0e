/*
 * Holds an element symbol with an integer count as an immutable value compared on both parts.
 * Equals, the hash code and the == and != operators all use Equals(ElementWithCount), so the value
 * can serve as a dictionary or set key.
 */
using System;

namespace Pritelio.Metabolomics.Search
{
    public struct ElementWithCount : IEquatable<ElementWithCount>
    {
        private readonly string symbol;
        private readonly int count;

        public ElementWithCount(string symbol, int count)
        {
            this.symbol = symbol;
            this.count = count;
        }

        public string Symbol
        {
            get { return symbol; }
        }

        public int Count
        {
            get { return count; }
        }

        public bool Equals(ElementWithCount other)
        {
            // The static string.Equals compares ordinally and case-sensitively, so "Cl" and "CL"
            // differ, while two null symbols match.
            return string.Equals(symbol, other.symbol) && count == other.count;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is ElementWithCount && Equals((ElementWithCount) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null symbol hashes as 0, so a default value gives 0. Unchecked lets the
                // multiply by 397 wrap on overflow instead of throwing.
                return ((symbol != null ? symbol.GetHashCode() : 0)*397) ^ count;
            }
        }

        public static bool operator ==(ElementWithCount left, ElementWithCount right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ElementWithCount left, ElementWithCount right)
        {
            return !left.Equals(right);
        }
    }
}
