/*
 * Limits design-time handles for ExCheckBox: while AutoSize is on, the control can only be moved
 * because paint recomputes its size; otherwise the base rules apply.
 */
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace SYSALIN.Controls.Grid.Checkbox
{
    public class ExCheckBoxControlDesigner : ControlDesigner
    {
        public override SelectionRules SelectionRules
        {
            get
            {
                if ((Control as ExCheckBox).AutoSize == true)
                {
                    return  SelectionRules.Moveable |
                            SelectionRules.Visible;
                }
                return base.SelectionRules;

            }
        }
    }
}
