using System.Collections.Generic;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Summary
{
    /// <summary>
    /// The summarizers of a grid, kept per column in the order they were added.
    /// </summary>
    public class ColumnSummarizerCollection
    {
        private readonly Dictionary<TreeListColumn, List<SummarizerBase>> summarizers = new Dictionary<TreeListColumn, List<SummarizerBase>>();

        public void AddSummarizer(TreeListColumn column, SummarizerBase summarizer)
        {
            List<SummarizerBase> list;
            if (!summarizers.TryGetValue(column, out list))
            {
                list = new List<SummarizerBase>();
                summarizers.Add(column, list);
            }
            list.Add(summarizer);
        }

        /// <summary>
        /// A column without summarizers gets a new empty list, never null.
        /// </summary>
        public List<SummarizerBase> GetSummarizers(TreeListColumn column)
        {
            List<SummarizerBase> list;
            return summarizers.TryGetValue(column, out list) ? list : new List<SummarizerBase>();
        }

        public void Reset()
        {
            foreach (List<SummarizerBase> list in summarizers.Values)
                foreach (SummarizerBase summarizer in list)
                    summarizer.Reset();
        }

        public void Calculate()
        {
            foreach (List<SummarizerBase> list in summarizers.Values)
                foreach (SummarizerBase summarizer in list)
                    summarizer.Calculate();
        }
    }
}
