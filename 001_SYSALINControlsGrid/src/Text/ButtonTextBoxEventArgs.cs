using System;

namespace SYSALIN.Controls.Grid.Text
{
  /// <summary>
  /// Carries the descriptor of the button that was clicked, so handlers can tell buttons apart by
  /// its key.
  /// </summary>
  public class ButtonTextBoxEventArgs : EventArgs
  {
    private TextButtonDescriptor descriptor;

    /// <summary>
    /// Gets or sets the descriptor.
    /// </summary>
    /// <value>The descriptor.</value>
    public TextButtonDescriptor Descriptor
    {
      get { return this.descriptor; }
      set { this.descriptor = value; }
    }			
  }
}
