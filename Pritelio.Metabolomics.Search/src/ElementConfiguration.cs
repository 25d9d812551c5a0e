/*
 * Describes the allowed count range for one chemical element. It checks the symbol and the bounds
 * on construction and round-trips to an Element XML node carrying Symbol, MinimumCount and
 * MaximumCount attributes.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Waters.Lib.Chemistry.Molecule;

namespace Pritelio.Metabolomics.Search
{
	public class ElementConfiguration
	{
		public string Symbol { get; private set; }
		public int MinimumCount { get; private set; }
		public int MaximumCount { get; private set; }

		public ElementConfiguration(string symbol, int minimumCount, int maximumCount)
		{
			// The symbol must be known both to the isotope table and to Element.FromSymbol.
			if (PeriodicIsotopeTable.Instance.GetElement(symbol) == null || Element.FromSymbol(symbol) == null)
			{
				throw new ArgumentOutOfRangeException("symbol");
			}
			if (minimumCount < 0)
			{
				throw new ArgumentOutOfRangeException("minimumCount");
			}
			// For example, (C, 0, 0) is rejected because the maximum must be at least 1, while (C,
			// 0, 1) is accepted.
			if (maximumCount < minimumCount || maximumCount < 1)
			{
				throw new ArgumentOutOfRangeException("maximumCount");
			}

			Symbol = symbol;
			MinimumCount = minimumCount;
			MaximumCount = maximumCount;
		}

		public XElement ToXElement()
		{
			return new XElement("Element",
				new XAttribute("Symbol", Symbol),
				new XAttribute("MinimumCount", MinimumCount),
				new XAttribute("MaximumCount", MaximumCount));
		}

		/// <summary>
		/// A missing attribute makes Attribute return null, so reading .Value throws. The parsed
		/// values pass through the constructor, which checks them again.
		/// </summary>
		public static ElementConfiguration FromXElement(XElement element)
		{
			if (element.Name != "Element")
			{
				throw new ArgumentOutOfRangeException("element");
			}

			return new ElementConfiguration(
				element.Attribute("Symbol").Value,
				XmlConvert.ToInt32(element.Attribute("MinimumCount").Value),
				XmlConvert.ToInt32(element.Attribute("MaximumCount").Value));
		}
	}
}
