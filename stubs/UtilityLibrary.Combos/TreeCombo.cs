// Stand-in for UtilityLibrary.Combos.TreeCombo (third-party controls that no registry serves): a
// CustomCombo whose drop-down is a TreeView, filled by the owner's DataFill handler.
using System;
using System.Windows.Forms;

namespace UtilityLibrary.Combos
{
    public class TreeCombo : CustomCombo
    {
        /// <summary>Hands the tree of the drop-down to the DataFill handler.</summary>
        public class EventArgsTreeDataFill : EventArgs
        {
            public EventArgsTreeDataFill(TreeView tree)
            {
                BindedControl = tree;
            }

            public TreeView BindedControl { get; }
        }

        protected readonly TreeView tree;

        public TreeCombo() : this(new TreeView { BorderStyle = BorderStyle.None })
        {
        }

        TreeCombo(TreeView tree) : base(tree)
        {
            this.tree = tree;
        }

        /// <summary>Raised by OnDataFill: the handler puts the nodes into e.BindedControl.</summary>
        public event EventHandler<EventArgsTreeDataFill> DataFill;

        /// <summary>Has the owner fill the drop-down's tree now.</summary>
        public virtual void OnDataFill(EventArgsBindDropDownControl e)
        {
            DataFill?.Invoke(this, new EventArgsTreeDataFill(tree));
        }
    }
}
