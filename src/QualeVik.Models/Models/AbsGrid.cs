/*
 * Carries one grid result: its column definitions, two string lists of columns, row data and a
 * filter parameter string.
 */
using System.Collections.Generic;

namespace QualeVik.Models
{
    public class AbsGrid
    {
        public List<AbsColumn> mAbsColumns { get; set; }
        public IList<string> mColumns { get; set; }
        public IList<string> mColumnNames { get; set; }
        /// <summary>
        /// Each row is a dictionary from a string key to its object value.
        /// </summary>
        public List<Dictionary<string, object>> mData { get; set; }
        public string mFiltersParams { get; set; }
    }

}
