/*
 * Builds and fills a hidden helper worksheet that gives each grid column a contiguous block of
 * cells in exported row order, so formulas can address a column's values as one range. A column's
 * block is built lazily the first time GetHiddenWorksheetCell or GetHiddenWorksheetCells asks for
 * it, and it takes the next free hidden-sheet column. Cells of visible columns hold a reference
 * formula to the exported cell and are looked up by that real cell. Cells of hidden columns get
 * the export value copied in and are looked up by CellInfo. The hidden sheet itself is created on
 * the first column build.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport.FormulaExporting
{
    internal class HiddenWorksheetManager
    {
        /// <summary>
        /// Per-column lookup from either a real exported cell or a grid CellInfo to that row's
        /// hidden-sheet cell; each dictionary is created on first access.
        /// </summary>
        private class HiddenWorksheetColumnInfo
        {
            Dictionary<WorksheetCell, WorksheetCell> realWorksheetCellToHiddenWorksheetCell;
            Dictionary<CellInfo, WorksheetCell> gridCellToHiddenWorksheetCell;

            Dictionary<CellInfo, WorksheetCell> GridCellToHiddenWorksheetCell
            {
                get 
                {
                    if (gridCellToHiddenWorksheetCell == null)
                        gridCellToHiddenWorksheetCell = new Dictionary<CellInfo, WorksheetCell>();
                    return gridCellToHiddenWorksheetCell;
                }
            }

            private Dictionary<WorksheetCell, WorksheetCell> RealWorksheetCellToHiddenWorksheetCell
            {
                get 
                {
                    if (realWorksheetCellToHiddenWorksheetCell == null)
                        realWorksheetCellToHiddenWorksheetCell = new Dictionary<WorksheetCell, WorksheetCell>();
                    return realWorksheetCellToHiddenWorksheetCell;
                }
            }

            /// <summary>
            /// Returns null when the grid cell was never mapped, for example when its column is
            /// visible and so was mapped by real cell instead.
            /// </summary>
            public WorksheetCell GetHiddenWorksheetCell(CellInfo cellInfo)
            {
                WorksheetCell hiddenWorksheetCell;
                if (!GridCellToHiddenWorksheetCell.TryGetValue(cellInfo, out hiddenWorksheetCell))
                    return null;
                return hiddenWorksheetCell;
            }

            /// <summary>
            /// Returns null when no mapping exists, which is the case for every cell of a hidden
            /// column, since those are mapped only by CellInfo.
            /// </summary>
            public WorksheetCell GetHiddenWorksheetCell(WorksheetCell realWorksheetCell)
            {
                WorksheetCell hiddenWorksheetCell;
                if (!RealWorksheetCellToHiddenWorksheetCell.TryGetValue(realWorksheetCell, out hiddenWorksheetCell))
                    return null;
                return hiddenWorksheetCell;
            }

            /// <summary>
            /// Uses indexer assignment, so mapping the same real cell again replaces the earlier
            /// hidden cell instead of throwing.
            /// </summary>
            public void MapWorkSheetCell(WorksheetCell realWorksheetCell, WorksheetCell hiddenWorkSheetCell)
            {
                this.RealWorksheetCellToHiddenWorksheetCell[realWorksheetCell] = hiddenWorkSheetCell;
            }

            internal void MapWorkSheetCell(CellInfo cellInfo, WorksheetCell hiddenworkSheetCell)
            {
                this.GridCellToHiddenWorksheetCell[cellInfo] = hiddenworkSheetCell;
            }
        }

        private const string ROUND_TRIP_HELPER_WORKSHEET_NAME = "Calc_Helper";

        Workbook workbook;
        Worksheet hiddenWorkSheet;
        Dictionary<UltraGridColumn, HiddenWorksheetColumnInfo> columnToHiddenWorksheetInfo;
        private MappingManager mappingManager;
        /// <summary>
        /// Index of the last hidden-sheet column handed out; starting at -1 makes the first built
        /// column use column 0.
        /// </summary>
        private int lastUsedColumn = -1;
        private GridRowComparer gridRowComparer;

        public HiddenWorksheetManager(MappingManager mappingManager, Workbook workbook)
        {
            this.mappingManager = mappingManager;
            this.workbook = workbook;
        }

        /// <summary>
        /// Dictionary associating columns to their corresponding HiddenWorksheetColumnInfo objects.
        /// </summary>
        private Dictionary<UltraGridColumn, HiddenWorksheetColumnInfo> ColumnToHiddenWorksheetInfo
        {
            get
            {
                if (columnToHiddenWorksheetInfo == null)
                    columnToHiddenWorksheetInfo = new Dictionary<UltraGridColumn, HiddenWorksheetColumnInfo>();
                return columnToHiddenWorksheetInfo;
            }
        }


        private GridRowComparer GridRowComparer
        {
            get 
            {
                if (this.gridRowComparer == null)
                {
                    this.gridRowComparer = new GridRowComparer();
                }
                return gridRowComparer;
            }
        }

        private Worksheet HiddenWorkSheet
        {
            get
            {
                return this.hiddenWorkSheet;
            }
        }

        /// <summary>
        /// This method will return the HiddenWorksheetColumnInfo object for the provided column. If it does
        /// not exist, it builds it and caches it.
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private HiddenWorksheetColumnInfo GetHiddenWorksheetColumnInfo(UltraGridColumn column)
        {
            HiddenWorksheetColumnInfo hiddenWorksheetColumnInfo;
            if (this.ColumnToHiddenWorksheetInfo.TryGetValue(column, out hiddenWorksheetColumnInfo))
                return hiddenWorksheetColumnInfo;

            hiddenWorksheetColumnInfo = this.BuildHiddenWorksheetColumnInfo(column);
            this.ColumnToHiddenWorksheetInfo[column] = hiddenWorksheetColumnInfo;

            return hiddenWorksheetColumnInfo;
        }

        /// <summary>
        /// Creates the hidden sheet on first use, then fills one new hidden column with the
        /// column's exported rows. For a root band, all exported non-group-by rows form one sorted
        /// list starting at row 0. For a child band, each parent's exported children are sorted
        /// separately and stacked after the previous parent's block.
        /// </summary>
        private HiddenWorksheetColumnInfo BuildHiddenWorksheetColumnInfo(UltraGridColumn column)
        {
            if (hiddenWorkSheet == null)
            {
                hiddenWorkSheet = this.workbook.Worksheets.Add(this.GetHiddenWorkSheetName());
                this.HiddenWorkSheet.DisplayOptions.Visibility = WorksheetVisibility.Hidden;
            }

            UltraGridBand band = column.Band;

            // The comparer is shared by all column builds, so its row-index source must be set
            // from this band before any sort below.
            this.GridRowComparer.FormulaRowIndexSource = band.FormulaRowIndexSourceResolved;

            UltraGridLayout layout = band.Layout;

            // Advanced before any row is written, so every column build, even one with no exported
            // rows, claims its own hidden column.
            this.lastUsedColumn++;

            HiddenWorksheetColumnInfo hiddenWorksheetColumnInfo = new HiddenWorksheetColumnInfo();

            List<UltraGridRow> gridRows = new List<UltraGridRow>();

            UltraGridBand parentBand = band.ParentBand;
            if (parentBand == null)
            {
                foreach (UltraGridRow gridRow in layout.Rows.GetAllNonGroupByRows())
                {
                    if (this.mappingManager.WasRowExported(gridRow))
                    {
                        gridRows.Add(gridRow);
                    }
                }

                gridRows.Sort(this.GridRowComparer);

                BuildHiddenWorksheetColumnInfo(column, hiddenWorksheetColumnInfo, gridRows, 0);


            }
            else
            {
                // Running row offset across parents; for example, parents with 2 and then 3
                // exported children fill hidden rows 0-1 and then 2-4, leaving startRow at 5.
                int startRow = 0;

                foreach (UltraGridRow parentRow in layout.Rows.GetRowEnumerator(GridRowType.DataRow, parentBand, parentBand))
                {
                    gridRows = new List<UltraGridRow>();
                    foreach (UltraGridRow row in parentRow.ChildBands[band.Key].Rows)
                    {
                        if (this.mappingManager.WasRowExported(row))
                        {
                            gridRows.Add(row);
                        }
                    }

                    gridRows.Sort(this.GridRowComparer);

                    startRow = BuildHiddenWorksheetColumnInfo(column, hiddenWorksheetColumnInfo, gridRows, startRow);
                }
            }

            return hiddenWorksheetColumnInfo;

        }

        /// <summary>
        /// Writes rows into hidden rows startRow through startRow + rows.Count - 1 and returns the
        /// next free row; for example, startRow 3 with 2 rows fills rows 3 and 4 and returns 5. An
        /// empty list writes nothing and returns startRow unchanged.
        /// </summary>
        private int BuildHiddenWorksheetColumnInfo(UltraGridColumn column, HiddenWorksheetColumnInfo hiddenWorksheetColumnInfo, List<UltraGridRow> rows, int startRow)
        {
            int nextFreeRow = startRow + rows.Count;

            for (int i = startRow; i < nextFreeRow; i++)
            {
                UltraGridRow gridRow = rows[i - startRow];

                WorksheetCell roundtripWorksheetCellCopy = this.hiddenWorkSheet.Rows[i].Cells[this.lastUsedColumn];

                // A visible column was exported, so its hidden cell holds an A1 reference formula
                // to the real cell and follows that cell's value. A hidden column has no real
                // cell, so its value is copied in directly.
                if (column.Hidden == false)
                {
                    UltraGridCell gridCell = gridRow.Cells[column];
                   
                    WorksheetCell targetWorkSheetCell = this.mappingManager.GetWorksheetCell(gridCell);
                    string workSheetCellReference = string.Format("={0}", targetWorkSheetCell.ToString (CellReferenceMode.A1, true));

                    Formula roundTripFormula = Formula.Parse(workSheetCellReference, CellReferenceMode.A1);
                    roundTripFormula.ApplyTo(roundtripWorksheetCellCopy);
                    
                    hiddenWorksheetColumnInfo.MapWorkSheetCell(targetWorkSheetCell, roundtripWorksheetCellCopy);

                }
                else
                {
                    CellInfo cellInfo = new CellInfo(column, gridRow);

                    // Hidden columns with a non-empty formula are recorded as formula targets with
                    // the mapping manager.
                    if (column.Formula != null && column.Formula.Length > 0)
                    {
                        this.mappingManager.FormulaTargetCells.Add(cellInfo);
                    }
                    roundtripWorksheetCellCopy.Value = gridRow.GetExportValue(column);

                    hiddenWorksheetColumnInfo.MapWorkSheetCell(cellInfo, roundtripWorksheetCellCopy);
                }                    
            }
            return nextFreeRow;            
        }

        /// <summary>
        /// Tries the base name first, then appends _1, _2 and so on until no worksheet in the
        /// workbook has that name.
        /// </summary>
        private string GetHiddenWorkSheetName()
        {
            string hiddenWorkSheetName = HiddenWorksheetManager.ROUND_TRIP_HELPER_WORKSHEET_NAME;
            int count = 0;
            while (this.workbook.Worksheets.Exists(hiddenWorkSheetName))
            {
                count++;
                hiddenWorkSheetName = string.Format("{0}_{1}", HiddenWorksheetManager.ROUND_TRIP_HELPER_WORKSHEET_NAME, count.ToString());
            }

            return hiddenWorkSheetName;
        }

        /// <summary>
        /// Builds the column's hidden block if needed; returns null for cells of visible columns
        /// and for rows that were not exported.
        /// </summary>
        internal WorksheetCell GetHiddenWorksheetCell(CellInfo cellInfo)
        {
            HiddenWorksheetColumnInfo hiddenworkSheetColumnInfo = this.GetHiddenWorksheetColumnInfo(cellInfo.GridColumn);
            return hiddenworkSheetColumnInfo.GetHiddenWorksheetCell(cellInfo);
        }

        /// <summary>
        /// Maps each real cell, in input order, to its hidden counterpart and collects the results
        /// into a range info sized to the input count; a real cell without a mapping contributes
        /// null.
        /// </summary>
        public WorksheetCellRangeInfo GetHiddenWorksheetCells(UltraGridColumn column, List<WorksheetCell> realworkSheetCells)
        {
            Worksheet realworkSheet = realworkSheetCells[0].Worksheet;
            HiddenWorksheetColumnInfo hiddenworkSheetColumnInfo = this.GetHiddenWorksheetColumnInfo(column);
            WorksheetCellRangeInfo worksheetCellRangeInfo = new WorksheetCellRangeInfo(realworkSheetCells.Count);

            foreach (WorksheetCell realworkSheetCell in realworkSheetCells)
            {
                WorksheetCell hiddenworkSheetCell = hiddenworkSheetColumnInfo.GetHiddenWorksheetCell(realworkSheetCell);
                worksheetCellRangeInfo.AddWorksheetCell (hiddenworkSheetCell); 
                
            }

            return worksheetCellRangeInfo;
        }
    }
}
