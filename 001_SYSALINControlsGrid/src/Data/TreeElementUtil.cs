using System;

namespace SYSALIN.Controls.Grid.Data
{
    // SKELETON: to be written (issue 5).
    internal static class TreeElementUtil
    {
        public static void FindYPosInGroups(TreeListRow row, TreeListGroupCollection groups, int groupHeight, ref int y, ref bool hit) { throw new NotImplementedException(); }
        public static void FindYPosInRows(TreeListRow row, TreeListRowCollection rows, ref int y, ref bool hit) { throw new NotImplementedException(); }
    }
}
