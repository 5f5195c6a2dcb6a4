namespace SYSALIN.Controls.Grid
{
    internal class LicenseCheck
    {
        static LicenseCheck()
        {
        }

        internal static void Check()
        {
        }
    }
}
