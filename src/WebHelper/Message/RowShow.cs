/*
 * Writes a colored status text into one cell of a WinForms DataGridView from any thread. Each Log
 * method passes LogAppend to the grid's Control.Invoke so it runs on the UI thread, and LogAppend
 * replaces the cell's value and sets its fore color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WebHelper.Message
{
    public class RowShow
    {
        public delegate void LogAppendDelegate(Color color, string text, DataGridView grid, int row, int cell);

        public static void LogAppend(Color color, string text, DataGridView grid, int row, int cell)
        {
            // row is 1-based and cell 0-based, so row 1 with cell 0 writes Rows[0].Cells[0]. A row
            // of 0 or above Rows.Count, or a cell outside the columns, is ignored without an
            // error.
            if (row <= 0 || row > grid.Rows.Count)
                return;
            if (cell < 0 || cell >= grid.Columns.Count)
                return;
            grid.Rows[row - 1].Cells[cell].Style.ForeColor = color;
            grid.Rows[row - 1].Cells[cell].Value = text;
        }

        public static void LogError(string text, DataGridView grid, int row, int cell)
        {
            LogAppendDelegate logAppend = LogAppend;
            grid.Invoke(logAppend, Color.Red, text, grid, row, cell);
        }

        public static void LogWarning(string text, DataGridView grid, int row, int cell)
        {
            LogAppendDelegate logAppend = LogAppend;
            grid.Invoke(logAppend, Color.Violet, text, grid, row, cell);
        }

        public static void LogMessage(string text, DataGridView grid, int row, int cell)
        {
            LogAppendDelegate logAppend = LogAppend;
            grid.Invoke(logAppend, Color.Black, text, grid, row, cell);
        }


        public static void LogInfo(string text, DataGridView grid, int row, int cell)
        {
            LogAppendDelegate logAppend = LogAppend;
            grid.Invoke(logAppend, Color.Green, text, grid, row, cell);
        }
    }
}
