using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Documents.Excel;
using System.Drawing;
using System.Collections;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>
    /// Helper class which is used as a return value from the UltraGridExcelExporter Class
    /// </summary>
    internal class UltraGridExporterHelper : IUltraGridExporter
    {
        /// <summary>
        /// Marker for an extent that has not been measured yet. All four rectangle fields start at
        /// this value.
        /// </summary>
        private const int UNDEFINED_VALUE = -1;

        private UltraGridExcelExporter excelExporter;

        /// <summary>
        /// Holds the current worksheet object
        /// </summary>
        public Worksheet CurrentWorksheet;

        /// <summary>
        /// Holds the heirarchy level
        /// </summary>
        public int HierarchyLevel;

        /// <summary>
        /// Holds the starting position
        /// </summary>
        public Point gridStartPos;

        /// <summary>
        /// Holds the current position
        /// </summary>
        public Point currentPos;

        /// <summary>
        /// Holds the dimensions of the object
        /// </summary>
        public Rectangle extentOfCurrentGridObject;

        /// <summary>
        /// Holds the column excel formats.
        /// </summary>
        public Hashtable columnExcelFormats;

        /// <summary>
        /// Cached lastBand used to maintain hierarchy
        /// </summary>
        public UltraGridBand lastBand;

        /// <summary>
        /// Indentation level for the current object
        /// </summary>
        int currentIndentationLevel;

        /// <summary>
        /// Holds the summary excel formats.
        /// </summary>
        public Dictionary<SummarySettings, String> summaryExcelFormats;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="excelExporter">Calling object</param>
        /// <param name="currentWorksheet">External Worksheet used for placing exporter Items</param>
        /// <param name="startRow">Row location start of the export</param>
        /// <param name="startColumn">Column starting offset of this worksheet</param>
        public UltraGridExporterHelper(UltraGridExcelExporter excelExporter, Worksheet currentWorksheet, int startRow, int startColumn)
        {
            this.excelExporter = excelExporter;
            this.CurrentWorksheet = currentWorksheet;
            this.HierarchyLevel = 0;
            // Point stores the column as X and the row as Y, so the constructor's row and column
            // arguments appear in swapped order here.
            gridStartPos = new Point(startColumn, startRow);
            // Point is a value type, so currentPos starts as an independent copy of the start
            // position, and moving it leaves gridStartPos unchanged.
            currentPos = gridStartPos;
			extentOfCurrentGridObject = new Rectangle(UltraGridExporterHelper.UNDEFINED_VALUE,
			   UltraGridExporterHelper.UNDEFINED_VALUE, UltraGridExporterHelper.UNDEFINED_VALUE, UltraGridExporterHelper.UNDEFINED_VALUE);
            // Format caches start as null. Code that reads them must handle null until they are
            // filled during export.
            columnExcelFormats = null;
            this.summaryExcelFormats = null;
            lastBand = null;
        }

        #region IUltraGridExporter Implementations

		/// <summary>
		/// Called before starting the exporting of the rows.
		/// </summary>
		/// <param name="exportLayout">The UltraGridLayout being exported.</param>
        /// <param name="rows">The owner collection of the row.</param>
        public void BeginExport(UltraGridLayout exportLayout, RowsCollection rows)
        {
            this.excelExporter.BeginExportInternal(this, exportLayout, rows);
        }

        /// <summary>
        /// Called by the Excel Export to process a particular row.
        /// </summary>
        /// <param name="row">An UltraGridRow object to be processed.</param>
        /// <param name="processRowParams">params controlling the processing of the row such the row's hierarchy, extent</param>
        public void ProcessRow(UltraGridRow row, ProcessRowParams processRowParams)
        {
            this.excelExporter.ProcessGridRowInternal(this, row, processRowParams);
        }

        /// <summary>
        /// Called when the exporting of the Rows are finished.
        /// </summary>
        /// <param name="canceled">False - unless the event is canceled via the cell events in which case this is true.</param>
        public void EndExport(bool canceled)
        {
            this.excelExporter.EndExportInternal(this, canceled);
        }
        #endregion

        /// <summary>
        /// Internal property used to control an objects indentation.  
        /// </summary>
        internal int CurrentIndentationLevel
        {
            get
            {
                return this.currentIndentationLevel;
            }
            set
            {
                this.currentIndentationLevel = value;
            }
        }
    }
}
