using System.Collections.Generic;
using System.Linq;

namespace ELRALIN.Model
{
    /// <summary>
    /// Pairs a queryable page of grid rows with a total record count. The properties class
    /// describes a grid request by its skip, take, page and page size, a list of sorts and a
    /// filter. A filter can hold nested filters joined by its Logic string.
    /// </summary>
    public class SmartGridResult<T> where T : class
    {
        public IQueryable<T> SmartGridData { get; set; }
        public int TotalRecords { get; set; }

        /// <summary>
        /// Both values are stored as given. The data stays an IQueryable, and the total is not
        /// computed from it.
        /// </summary>
        public SmartGridResult(IQueryable<T> smartGridData, int totalRecords)
        {
            this.SmartGridData = smartGridData;
            this.TotalRecords = totalRecords;
        }
    }

    public class SmartGridProperties
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }

        public IEnumerable<GridSort> Sort { get; set; }
        public GridFilter Filter { get; set; }
    }

    public class GridFilter
    {
        public string Operator { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
        public string Logic { get; set; }

        /// <summary>
        /// Each filter can contain further filters, so a request can describe a tree of conditions.
        /// </summary>
        public IEnumerable<GridFilter> Filters { get; set; }
    }

    public class GridSort
    {
        public string Field { get; set; }
        public string Dir { get; set; }
    }
}
