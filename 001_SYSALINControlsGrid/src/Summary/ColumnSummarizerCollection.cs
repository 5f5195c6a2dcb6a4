using System;
using System.Collections.Generic;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Summary
{
    // SKELETON: to be written (issue 6).
    public class ColumnSummarizerCollection
    {
        public void AddSummarizer(TreeListColumn column, SummarizerBase summarizer) { throw new NotImplementedException(); }
        public List<SummarizerBase> GetSummarizers(TreeListColumn column) { throw new NotImplementedException(); }
        public void Reset() { throw new NotImplementedException(); }
        public void Calculate() { throw new NotImplementedException(); }
    }
}
