/*
 * Builds a SurveyMonkeyDataSet with a respondent id column and one question column. It fills a row
 * from GetNewRow, adds it, then prints each column heading with that row's value.
 */
using System;
using ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core;

namespace Examples
{
    // 013: a survey data set gets its columns, and a new row has a cell for each of them.
    static class Example013
    {
        public static int Run(string[] args)
        {
            var dataSet = new SurveyMonkeyDataSet();
            dataSet.AddColumn(new SurveyMonkeyDatasetColumn { ColumnId = SurveyMonkeyDatasetColumn.RESPONDENT_ID, Heading = "Respondent" });
            dataSet.AddColumn(new SurveyMonkeyDatasetColumn { ColumnId = "Q1", Heading = "How did you hear of us?" });

            // Cells are addressed by each column's ColumnId, not its Heading, and the print loop
            // looks them up the same way.
            SurveyMonkeyDatasetRow row = dataSet.GetNewRow();
            row[SurveyMonkeyDatasetColumn.RESPONDENT_ID] = 1001;
            row["Q1"] = "A friend";
            dataSet.AddRow(row);

            foreach (SurveyMonkeyDatasetColumn column in dataSet.Columns)
            {
                Console.WriteLine("{0}: {1}", column.Heading, dataSet.Rows[0][column.ColumnId]);
            }
            return 0;
        }
    }
}
