// Stand-in for the rest of the maker's Extensions.SharedComponents library, which cannot be had:
// only the members this project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Extensions.SharedComponents
{
    /// <summary>
    /// Shows an exception through the host's feedback message box.
    /// </summary>
    public class ExceptionShower
    {
        private readonly Func<Exception, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> showMessageBox;

        public ExceptionShower(Func<Exception, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> showMessageBox)
        {
            this.showMessageBox = showMessageBox;
        }

        /// <summary>
        /// The message is that of the innermost exception, so a task's wrapping is not shown.
        /// </summary>
        public DialogResult Show(Exception exception, string caption)
        {
            return showMessageBox(exception, exception.GetBaseException().Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Records what a user does in a plug-in; the host hands it in.
    /// </summary>
    public interface IRecordPluginUsageData
    {
        void RecordAction(RecordPluginUserAction action);
    }

    public class RecordPluginUserAction
    {
        public RecordPluginUserAction(string action, string details, params XAttribute[] attributes)
        {
            Action = action;
            Details = details;
            Attributes = attributes;
        }

        public string Action { get; private set; }

        public string Details { get; private set; }

        public IEnumerable<XAttribute> Attributes { get; private set; }
    }
}
