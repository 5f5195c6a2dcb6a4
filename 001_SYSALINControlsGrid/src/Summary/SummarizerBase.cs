using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Summary
{
    /// <summary>
    /// Base of the summarizers of the summary row. For each refresh the grid calls Reset, then
    /// Summarize for every cell of the column, then Calculate; the summary row shows ToString().
    /// </summary>
    public abstract class SummarizerBase
    {
        /// <summary>
        /// The label shown before the result, e.g. "Sum".
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The computed result; null until one has been computed.
        /// </summary>
        public object Result { get; protected set; }

        public abstract void Summarize(TreeListCell cell);

        /// <summary>
        /// Clears the result before a new run over the cells; subclasses also clear their totals.
        /// </summary>
        public virtual void Reset()
        {
            Result = null;
        }

        /// <summary>
        /// Called once after all cells were summarized; subclasses set Result here if it is not
        /// kept up to date in Summarize.
        /// </summary>
        public virtual void Calculate()
        {
        }

        /// <summary>
        /// "Caption: result", or only the part that is set.
        /// </summary>
        public override string ToString()
        {
            string result = Result == null ? "" : Result.ToString();
            if (string.IsNullOrEmpty(Caption))
                return result;
            return result.Length == 0 ? Caption : Caption + ": " + result;
        }
    }
}
