/*
 * Builds one WPF window whose DockPanel holds a result list at the bottom, with the plug-in's UI
 * filling the rest. The plug-in writes into that list through the callback it is given. Everything
 * runs on Main's STA thread, and the process ends when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Pritelio.Metabolomics.Search;
using Forms = System.Windows.Forms;

namespace MetlinSearchHost
{
    /// <summary>
    /// The host's part for the METLIN plug-in: it loads the plug-in through MEF, hands it the
    /// host's features, its window and its callbacks, and shows the plug-in's search UI.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Only MetlinSearch.dll beside the executable is scanned, so the plug-in must be
            // deployed there.
            var catalog = new AssemblyCatalog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MetlinSearch.dll"));
            var container = new CompositionContainer(catalog);
            // GetExportedValue throws unless exactly one IMetabolomicsSearchEngineV2 export is
            // found.
            var plugin = container.GetExportedValue<IMetabolomicsSearchEngineV2>();

            var imported = new ListBox { Height = 150 };
            var panel = new DockPanel();
            // The list is docked to the bottom and added before the plug-in's UI. DockPanel's
            // LastChildFill then makes the UI, the last child added, fill the space above it.
            DockPanel.SetDock(imported, Dock.Bottom);
            panel.Children.Add(imported);
            var window = new Window { Title = plugin.Name, Width = 900, Height = 600, Content = panel };

            // The plug-in expects a Windows Forms owner, so WindowHandle adapts the WPF window.
            plugin.Parent = new WindowHandle(window);
            // Features 1 to 3 are singly charged and included. Feature 4 is doubly charged and has
            // IncludeInSearch false.
            plugin.SearchFeatures = new[]
            {
                new Feature(1, 181.0707, 1, 3.1, true),
                new Feature(2, 203.0526, 1, 3.1, true),
                new Feature(3, 195.0877, 1, 4.2, true),
                new Feature(4, 250.0050, 2, 6.0, false)
            };
            // Each import clears the list before adding, so only the latest batch is shown.
            plugin.SearchResultsImported = results =>
            {
                imported.Items.Clear();
                foreach (var result in results)
                {
                    imported.Items.Add(string.Format("Feature {0}: {1} {2} {3} ({4})", result.IdentifierValue, result.CompoundID, result.Description, result.Formula, result.Adduct));
                }
            };
            // The exception argument is dropped. The message, caption and button settings reach
            // the message box, whose DialogResult goes back to the plug-in.
            plugin.ShowExceptionFeedbackMessageBox = (exception, message, caption, buttons, icon, defaultButton) =>
                Forms.MessageBox.Show(message, caption, buttons, icon, defaultButton);

            panel.Children.Add(plugin.SearchUI);
            // Run blocks until shutdown, and OnMainWindowClose ends the application when this
            // window closes.
            new Application { ShutdownMode = ShutdownMode.OnMainWindowClose }.Run(window);
        }

        class WindowHandle : Forms.IWin32Window
        {
            readonly Window window;

            public WindowHandle(Window window)
            {
                this.window = window;
            }

            public IntPtr Handle
            {
                // Read on each call rather than stored, because the handle is zero until the
                // window has been shown.
                get { return new WindowInteropHelper(window).Handle; }
            }
        }

        /// <summary>
        /// A fixed sample feature with a ±0.005 m/z window, a 0.2-minute retention window and no
        /// MS/MS traces.
        /// </summary>
        class Feature : ISearchFeatureV2
        {
            public Feature(long id, double mz, int charge, double minutes, bool included)
            {
                IdentifierValue = id;
                Mz = mz;
                // For example, 181.0707 gives a window of 181.0657 to 181.0757.
                StartMz = mz - 0.005;
                EndMz = mz + 0.005;
                Charge = charge;
                RetentionTime = TimeSpan.FromMinutes(minutes);
                RetentionTimeWindow = TimeSpan.FromMinutes(0.2);
                IncludeInSearch = included;
            }

            public long IdentifierValue { get; private set; }
            public double Mz { get; private set; }
            public double StartMz { get; private set; }
            public double EndMz { get; private set; }
            public int Charge { get; private set; }
            public TimeSpan RetentionTime { get; private set; }
            public TimeSpan RetentionTimeWindow { get; private set; }
            public bool IncludeInSearch { get; private set; }
            public IEnumerable<IMsmsTraceHitV2> MsmsTraces { get { return Enumerable.Empty<IMsmsTraceHitV2>(); } }
        }
    }
}
