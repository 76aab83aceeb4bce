using System.Drawing.Printing;
using System.Windows.Forms;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Controls.WithLabel
{
    /// <summary>
    /// Drop-down of the installed printers; the value is the chosen printer's name. The default
    /// printer is chosen at first.
    /// </summary>
    public class DropDownPrintersWithLabel : WithLabelBase<ComboBox, string>
    {
        protected override void Initialize()
        {
            InnerControl.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (string printer in PrinterSettings.InstalledPrinters)
                InnerControl.Items.Add(printer);

            var defaultPrinter = new PrinterSettings().PrinterName;
            if (InnerControl.Items.Contains(defaultPrinter))
                InnerControl.SelectedItem = defaultPrinter;
            else if (InnerControl.Items.Count > 0)
                InnerControl.SelectedIndex = 0;
        }

        protected override string GetValue()
        {
            return InnerControl.SelectedItem as string;
        }

        /// <summary>
        /// A name that is not an installed printer leaves the choice unchanged.
        /// </summary>
        protected override void SetValue(string value)
        {
            if (value != null && InnerControl.Items.Contains(value))
                InnerControl.SelectedItem = value;
        }

        protected override void RegisterValueChangedEvent(System.EventHandler handler)
        {
            InnerControl.SelectedIndexChanged += handler;
        }
    }
}
