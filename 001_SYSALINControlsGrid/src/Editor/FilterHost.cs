/*
 * Panel that holds one filter control at a time through the Filter property, docking it to fill
 * the panel and replacing whatever it held before.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SYSALIN.Controls.Grid.Filter;
using System.ComponentModel;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class FilterHost : Panel
    {
        public IFilterControl Filter
        {
            get
            {
                // Reads the first child only, so a filter must have been set before this is read.
                return Controls[0] as IFilterControl;
            }
            set
            {
                if (value == null)
                {
                    return;   
                }
                // The old children are cleared before the type check, so a value that is not a
                // Control throws after the host is already empty.
                Controls.Clear();
                var control = value as Control;
                if (control == null)
                {
                    throw new ArgumentException("The Filter-control is not a Control-instance");
                }

                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }

        public FilterHost()
        {
            BorderStyle = BorderStyle.None;
            BackColor = SystemColors.Control;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }
    }
}
