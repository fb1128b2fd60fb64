using System;
using System.Data;
using System.Windows.Forms;

namespace SysFramework.Tools.SysDataGridView
{
    /// <summary>
    /// A grid in virtual mode over the table m_dtCacheSource: text columns show the cache column
    /// named by their DataPropertyName, the check column "Select All" the cache column of its Name.
    /// </summary>
    public class SysDataGridView : DataGridView
    {
        private const string SELECT_ALL = "Select All";

        public DataTable m_dtCacheSource = null;

        public bool AllowSort { get; set; }

        public bool AllowToolTipText
        {
            get { return ShowCellToolTips; }
            set { ShowCellToolTips = value; }
        }

        /// <summary>
        /// Rows per page; 0 shows all rows.
        /// </summary>
        public int PagingSize { get; set; }

        /// <summary>
        /// Makes the row count follow the cache and repaints.
        /// </summary>
        public void UpdateSysGridView()
        {
            int l_count = m_dtCacheSource == null ? 0 : m_dtCacheSource.Rows.Count;
            if (RowCount != l_count)
                RowCount = l_count;
            Invalidate();
        }

        /// <summary>
        /// Removes all rows from the grid and the cache; the cache keeps its columns.
        /// </summary>
        public void ClearSysGridView()
        {
            if (m_dtCacheSource != null)
                m_dtCacheSource.Rows.Clear();
            RowCount = 0;
            Invalidate();
        }

        private string CacheColumn(int p_columnIndex)
        {
            DataGridViewColumn l_col = Columns[p_columnIndex];
            string l_name = string.IsNullOrEmpty(l_col.DataPropertyName) ? l_col.Name : l_col.DataPropertyName;
            return m_dtCacheSource != null && m_dtCacheSource.Columns.Contains(l_name) ? l_name : null;
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            string l_name = CacheColumn(e.ColumnIndex);
            if (l_name != null && e.RowIndex < m_dtCacheSource.Rows.Count)
            {
                object l_value = m_dtCacheSource.Rows[e.RowIndex][l_name];
                e.Value = l_value == DBNull.Value ? null : l_value;
            }
            base.OnCellValueNeeded(e);
        }

        /// <summary>
        /// The grid is read-only, so a click on the check column flips the value in the cache
        /// before the CellClick handlers run.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Name == SELECT_ALL
                && CacheColumn(e.ColumnIndex) != null && e.RowIndex < m_dtCacheSource.Rows.Count)
            {
                DataRow l_row = m_dtCacheSource.Rows[e.RowIndex];
                l_row[SELECT_ALL] = !true.Equals(l_row[SELECT_ALL]);
                InvalidateRow(e.RowIndex);
            }
            base.OnCellClick(e);
        }
    }
}
