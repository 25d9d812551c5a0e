/*
 * Implements IShowDialogs by passing the dialog and its parent to ShowDialog and returning that
 * result unchanged.
 */
using System.Windows;

namespace Pritelio.Metabolomics.Search
{
	public class DialogShower : IShowDialogs
	{
		public bool? Show(Window dialog, Window parent)
		{
			return dialog.ShowDialog(parent);
		}
	}
}
