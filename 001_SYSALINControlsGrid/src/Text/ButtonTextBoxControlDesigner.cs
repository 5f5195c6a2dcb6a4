using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Collections;

namespace SYSALIN.Controls.Grid.Text
{
  /// <summary>
  /// The designer for the ButtonTextBox Control
  /// </summary>
  public class ButtonTextBoxControlDesigner : ParentControlDesigner
  {
    /// <summary>
    /// Hiding the <code>BackColor</code> and the <code>BorderStyle</code> from the designer because 
    /// it dosn't make much sense to modify them.
    /// </summary>
    /// <param name="properties">The properties.</param>
    protected override void PostFilterProperties(IDictionary properties)
    {
      // These properties are removed from the designer's property grid only; code can still set
      // them.
      properties.Remove("BackColor");
      properties.Remove("BorderStyle");
    }
  }
}
