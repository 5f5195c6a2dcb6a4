using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Summary
{
    // SKELETON: to be written (issue 6).
    public abstract class SummarizerBase
    {
        public abstract void Summarize(TreeListCell cell);
    }
}
