namespace SYSALIN.Controls.Grid.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The images of Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("SYSALIN.Controls.Grid.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap BusyWait { get { return (Bitmap)ResourceManager.GetObject("BusyWait", Culture); } }
        internal static Bitmap Checked_Metro { get { return (Bitmap)ResourceManager.GetObject("Checked_Metro", Culture); } }
        internal static Bitmap Checked_Metro_Disabled { get { return (Bitmap)ResourceManager.GetObject("Checked_Metro_Disabled", Culture); } }
        internal static Bitmap Checked_Metro_Hover { get { return (Bitmap)ResourceManager.GetObject("Checked_Metro_Hover", Culture); } }
        internal static Bitmap Checked_Metro_Pressed { get { return (Bitmap)ResourceManager.GetObject("Checked_Metro_Pressed", Culture); } }
        internal static Bitmap Checked_XP { get { return (Bitmap)ResourceManager.GetObject("Checked_XP", Culture); } }
        internal static Bitmap Checked_XP_Disabled { get { return (Bitmap)ResourceManager.GetObject("Checked_XP_Disabled", Culture); } }
        internal static Bitmap Checked_XP_Hover { get { return (Bitmap)ResourceManager.GetObject("Checked_XP_Hover", Culture); } }
        internal static Bitmap Checked_XP_Pressed { get { return (Bitmap)ResourceManager.GetObject("Checked_XP_Pressed", Culture); } }
        internal static Bitmap Collapsed { get { return (Bitmap)ResourceManager.GetObject("Collapsed", Culture); } }
        internal static Icon DropDownArrow_Office2007 { get { return (Icon)ResourceManager.GetObject("DropDownArrow_Office2007", Culture); } }
        internal static Bitmap Expanded { get { return (Bitmap)ResourceManager.GetObject("Expanded", Culture); } }
        internal static Bitmap False_Office_Hover { get { return (Bitmap)ResourceManager.GetObject("False_Office_Hover", Culture); } }
        internal static Bitmap False_Office_Pressed { get { return (Bitmap)ResourceManager.GetObject("False_Office_Pressed", Culture); } }
        internal static Bitmap False_Vista { get { return (Bitmap)ResourceManager.GetObject("False_Vista", Culture); } }
        internal static Bitmap False_Vista_Disabled { get { return (Bitmap)ResourceManager.GetObject("False_Vista_Disabled", Culture); } }
        internal static Bitmap False_Vista_Hover { get { return (Bitmap)ResourceManager.GetObject("False_Vista_Hover", Culture); } }
        internal static Bitmap False_Vista_Pressed { get { return (Bitmap)ResourceManager.GetObject("False_Vista_Pressed", Culture); } }
        internal static Bitmap Intermediate_Metro { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Metro", Culture); } }
        internal static Bitmap Intermediate_Metro_Disabled { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Metro_Disabled", Culture); } }
        internal static Bitmap Intermediate_Metro_Hover { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Metro_Hover", Culture); } }
        internal static Bitmap Intermediate_Metro_Pressed { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Metro_Pressed", Culture); } }
        internal static Bitmap Intermediate_Office { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Office", Culture); } }
        internal static Bitmap Intermediate_Office_Disabled { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Office_Disabled", Culture); } }
        internal static Bitmap Intermediate_Office_Hover { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Office_Hover", Culture); } }
        internal static Bitmap Intermediate_Office_Pressed { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Office_Pressed", Culture); } }
        internal static Bitmap Intermediate_Vista { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Vista", Culture); } }
        internal static Bitmap Intermediate_Vista_Disabled { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Vista_Disabled", Culture); } }
        internal static Bitmap Intermediate_Vista_Hover { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Vista_Hover", Culture); } }
        internal static Bitmap Intermediate_Vista_Pressed { get { return (Bitmap)ResourceManager.GetObject("Intermediate_Vista_Pressed", Culture); } }
        internal static Bitmap Intermediate_XP { get { return (Bitmap)ResourceManager.GetObject("Intermediate_XP", Culture); } }
        internal static Bitmap Intermediate_XP_Disabled { get { return (Bitmap)ResourceManager.GetObject("Intermediate_XP_Disabled", Culture); } }
        internal static Bitmap Intermediate_XP_Hover { get { return (Bitmap)ResourceManager.GetObject("Intermediate_XP_Hover", Culture); } }
        internal static Bitmap Intermediate_XP_Pressed { get { return (Bitmap)ResourceManager.GetObject("Intermediate_XP_Pressed", Culture); } }
        internal static Bitmap SearchBox_Finished { get { return (Bitmap)ResourceManager.GetObject("SearchBox_Finished", Culture); } }
        internal static Bitmap SearchBox_Glass { get { return (Bitmap)ResourceManager.GetObject("SearchBox_Glass", Culture); } }
        internal static Bitmap True_Office_Hover { get { return (Bitmap)ResourceManager.GetObject("True_Office_Hover", Culture); } }
        internal static Bitmap True_Office_Pressed { get { return (Bitmap)ResourceManager.GetObject("True_Office_Pressed", Culture); } }
        internal static Bitmap True_Vista { get { return (Bitmap)ResourceManager.GetObject("True_Vista", Culture); } }
        internal static Bitmap True_Vista_Disabled { get { return (Bitmap)ResourceManager.GetObject("True_Vista_Disabled", Culture); } }
        internal static Bitmap True_Vista_Hover { get { return (Bitmap)ResourceManager.GetObject("True_Vista_Hover", Culture); } }
        internal static Bitmap True_Vista_Pressed { get { return (Bitmap)ResourceManager.GetObject("True_Vista_Pressed", Culture); } }
        internal static Bitmap Unchecked_Metro { get { return (Bitmap)ResourceManager.GetObject("Unchecked_Metro", Culture); } }
        internal static Bitmap Unchecked_Metro_Disabled { get { return (Bitmap)ResourceManager.GetObject("Unchecked_Metro_Disabled", Culture); } }
        internal static Bitmap Unchecked_Metro_Hover { get { return (Bitmap)ResourceManager.GetObject("Unchecked_Metro_Hover", Culture); } }
        internal static Bitmap Unchecked_Metro_Pressed { get { return (Bitmap)ResourceManager.GetObject("Unchecked_Metro_Pressed", Culture); } }
        internal static Bitmap Unchecked_XP { get { return (Bitmap)ResourceManager.GetObject("Unchecked_XP", Culture); } }
        internal static Bitmap Unchecked_XP_Disabled { get { return (Bitmap)ResourceManager.GetObject("Unchecked_XP_Disabled", Culture); } }
        internal static Bitmap Unchecked_XP_Hover { get { return (Bitmap)ResourceManager.GetObject("Unchecked_XP_Hover", Culture); } }
        internal static Bitmap Unchecked_XP_Pressed { get { return (Bitmap)ResourceManager.GetObject("Unchecked_XP_Pressed", Culture); } }
    }
}
