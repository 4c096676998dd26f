// Stand-in for UtilityLibrary.Combos.CustomCombo (third-party controls that no registry serves): a
// ComboBox whose arrow drops down a control of the subclass's own (a tree) instead of the item list,
// and reports DropDownHided when that drop-down closes.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityLibrary.Combos
{
    public class CustomCombo : ComboBox
    {
        /// <summary>Asks a combo to fill its drop-down control for the form that owns it.</summary>
        public class EventArgsBindDropDownControl : EventArgs
        {
            public EventArgsBindDropDownControl(CustomCombo combo, Control owner)
            {
                Combo = combo;
                Owner = owner;
            }

            public CustomCombo Combo { get; }
            public Control Owner { get; }
        }

        readonly ToolStripDropDown popup = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        readonly ToolStripControlHost host;

        public CustomCombo(Control dropDownControl)
        {
            host = new ToolStripControlHost(dropDownControl) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            popup.Items.Add(host);
            popup.Closed += (s, e) => OnDropDownHided(EventArgs.Empty);
        }

        /// <summary>Raised when the drop-down closes, after the user has made the choice in it.</summary>
        public event EventHandler DropDownHided;

        /// <summary>The item list stays shut; the drop-down control opens below the box in its place.</summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke((Action)(() =>
            {
                DroppedDown = false;
                host.Size = new Size(Width, Math.Max(DropDownHeight, 200));
                popup.Show(this, 0, Height);
            }));
        }

        protected virtual void OnDropDownHided(EventArgs e)
        {
            DropDownHided?.Invoke(this, e);
        }
    }
}
