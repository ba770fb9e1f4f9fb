/*
 * Holds tabular survey results as an ordered list of column definitions, a list of rows keyed by
 * column id, and optional date and time format lists. Add columns before creating rows, because
 * GetNewRow shapes each row from the columns present at that moment.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public class SurveyMonkeyDataSet
    {
        private List<SurveyMonkeyDatasetColumn> myColumns = new List<SurveyMonkeyDatasetColumn>();
        private List<SurveyMonkeyDatasetRow> myRows = new List<SurveyMonkeyDatasetRow>();
        
        /// <summary>
        /// Returns the live list, so changes made through it take effect just as AddColumn would.
        /// </summary>
        public List<SurveyMonkeyDatasetColumn> Columns
        {
            get
            {
                return myColumns;
            }
        }
        public List<SurveyMonkeyDatasetRow> Rows
        {
            get
            {
                return myRows;
            }
        }
        public IEnumerable<string> DateFormats { get; set; }
        public IEnumerable<string> TimeFormats { get; set; }
        
        public void AddColumn(SurveyMonkeyDatasetColumn aColumn)
        {
            this.myColumns.Add(aColumn);
        }

        public void AddRow(SurveyMonkeyDatasetRow aRow)
        {
            this.myRows.Add(aRow);
        }

        /// <summary>
        /// Seeds a row with every current ColumnId mapped to null: columns RespondentId and
        /// StartDate give {RespondentId: null, StartDate: null}. Two columns with the same ColumnId
        /// make Dictionary.Add throw ArgumentException. The row is not in Rows until AddRow is
        /// called.
        /// </summary>
        public SurveyMonkeyDatasetRow GetNewRow()
        {
            SurveyMonkeyDatasetRow nextRow = new SurveyMonkeyDatasetRow();
            for (int i = 0; i < this.myColumns.Count; i++)
            {
                SurveyMonkeyDatasetColumn column = this.myColumns[i];
                nextRow.Add(column.ColumnId, null);
            }
            return nextRow;
        }
    }
}
