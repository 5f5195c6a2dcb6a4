using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// A filter that compares a property of the object bound to a cell with the filter's value.
    /// </summary>
    public class BoundObjectFilter : FilterBase
    {
        //--- field(s) ---
        private string filterField;
        private EnMatchingType matchingType;
        private bool caseSensitiveMatching;

        /// <summary>
        /// The name of the bound object's property whose value is compared.
        /// </summary>
        public string FilterField
        {
            get { return filterField; }
            set { filterField = value; }
        }

        /// <summary>
        /// Specifies how the property value is matched against the filter value.
        /// </summary>
        public EnMatchingType MatchingType
        {
            get { return matchingType; }
            set { matchingType = value; }
        }

        /// <summary>
        /// Specifies whether the comparison is case sensitive.
        /// </summary>
        public bool CaseSensitiveMatching
        {
            get { return caseSensitiveMatching; }
            set { caseSensitiveMatching = value; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="BoundObjectFilter"/> that is associated with the specified <see cref="TreeListView"/>.
        /// </summary>
        /// <param name="treeList">The <see cref="TreeListView"/> that is supposed to use this filter.</param>
        public BoundObjectFilter( TreeListView treeList ) : base( treeList )
        {
        }

        /// <summary>
        /// Evaluates whether the property <see cref="FilterField"/> of the cell's bound object matches the filter value.
        /// </summary>
        /// <param name="cell">The cell that is supposed to be evaluated.</param>
        /// <returns>Returns true if the cell matches the filter, and false otherwise.</returns>
        public override bool Evaluate( TreeListCell cell )
        {
            // The cell value must be non-null and have a public property named FilterField,
            // otherwise this throws.
            object boundObject = cell.Value;
            object fieldValue = boundObject.GetType().GetProperty( FilterField ).GetValue( boundObject, null );

            // A null property value or null filter value becomes an empty string, so an empty
            // filter matches everything.
            string text = fieldValue == null ? "" : fieldValue.ToString();
            string filterText = Value == null ? "" : Value.ToString();

            if (!CaseSensitiveMatching)
            {
                text = text.ToLower();
                filterText = filterText.ToLower();
            }

            // Any matching type other than StartsWith falls back to a substring match.
            if (MatchingType == EnMatchingType.StartsWith)
                return text.StartsWith( filterText );

            return text.Contains( filterText );
        }
    }
}
