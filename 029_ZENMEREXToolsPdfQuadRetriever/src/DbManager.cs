/*
 * Opens a SQL Server connection, optionally as an impersonated Windows account, and reads the data
 * the converter works on: the PDF items, their stored reference ranges, contents and plain text,
 * and their passwords. ConnectDb must succeed before any other method runs, because it sets the
 * shared connection and, only on success, the XML handler that GetPdfPasswords uses. Each query is
 * SQL text built with string.Format around the PDF guid or an IN clause, and its single result set
 * is read row by row. CloseDb closes the shared connection once the caller is finished.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    class DbManager
    {
        /// <summary>
        /// Shared by every query method; created in ConnectDb and closed by CloseDb.
        /// </summary>
        private SqlConnection myConnection;
        /// <summary>
        /// Set only when ConnectDb succeeds; GetPdfPasswords reads passwords through it.
        /// </summary>
        private XmlHandler myXmlHandler;

        private Logger myLogger;

        /// <summary>
        /// Returns an empty string on success. On failure it returns every message logged so far
        /// followed by the exception text, and the caller treats any non-empty result as a failed
        /// connection.
        /// </summary>
        internal string ConnectDb(string aServerName, string aDbName, bool anIsServerProject, string aServerAccountName, string aPassword)
        {
            myLogger = new Logger();
            string msg = string.Empty;

            try
            {
                // By default the server name is placed inside a local named-pipe path, so the
                // connection goes through the pipe of that name on this machine.
                string dsn = string.Format("\\\\.\\pipe\\{0}\\tsql\\query", aServerName);

                // A server project uses the server name as given, as a normal data source.
                if (anIsServerProject)
                {
                    dsn = aServerName;
                }

                // Uses Windows integrated authentication, allows several active result sets on one
                // connection, and sets a connect timeout of 300 seconds.
                string conn = string.Format("Integrated Security=true;MultipleActiveResultSets=true;server={0};Database={1};Connect Timeout={2}", dsn, aDbName, 300);

                LogMessage(ref msg, string.Format("Connection string is: {0}\n", conn));

                myConnection = new SqlConnection();
                myConnection.ConnectionString = conn;

                LogMessage(ref msg, string.Format("Server account name is: {0}\n", aServerAccountName));

                EncodeDecodeHandler encodeDecodeHandler = new EncodeDecodeHandler();

                // With an account name the connection is opened as that account; without one it
                // opens as the process's own identity.
                if (!String.IsNullOrEmpty(aServerAccountName))
                {
                    LogMessage(ref msg, "Dealing with security in db");

                    // Empties every connection pool first, so the Open below creates a new
                    // physical connection instead of reusing a pooled one.
                    SqlConnection.ClearAllPools();

                    // The password arrives encoded and is decoded before logon.
                    string password = encodeDecodeHandler.Decode(aPassword);

                    using (SafeTokenHandle safeTokenHandle = LoginHelper.GetUserToken(aServerAccountName, password))
                    {
                        // Integrated security authenticates as the current Windows identity when
                        // the connection opens, so only Open has to run inside the impersonation;
                        // the identity reverts when the using block ends.
                        using (WindowsIdentity.Impersonate(safeTokenHandle.DangerousGetHandle()))
                        {
                            myConnection.Open();
                        }
                    }
                }
                else
                {
                    myConnection.Open();
                }
            }
            catch (Exception e)
            {
                myLogger.LogException(e);
                // The accumulated log text is kept in front of the exception so the caller sees
                // how far the connection got.
                msg = msg + "Exception occurred: " + e + "\n" + e.Message + "\n" + e.StackTrace;
                return msg;
            }

            myXmlHandler = new XmlHandler();

            return "";
        }

        internal void CloseDb()
        {
            myConnection.Close();
        }

        /// <summary>
        /// Returns one id per Item row with type 34 joined to a Source row, so an item with several
        /// Source rows appears more than once.
        /// </summary>
        internal List<Guid> GetPdfIdInfo()
        {
            List<Guid> idList = new List<Guid>();
                
            using (SqlCommand cmd = myConnection.CreateCommand())
            {
                cmd.CommandText = "select Item.Id from Item, Source where Item.Id = Source.Item_Id"
                    + " and Item.TypeId = 34";

                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        Guid guid = reader.GetGuid(0);
                        idList.Add(guid);
                    }
                }
            }

            return idList;
        }
        
        /// <summary>
        /// Fills aTextRanges with the PDF's reference ranges and returns a document holding the
        /// stored contents and plain text. Each row of the union query becomes a TextRange keyed by
        /// its suffixed id, and Dictionary.Add throws if the key is already present, so the caller
        /// passes a fresh dictionary per PDF.
        /// </summary>
        internal PdfDocument GetReferences(Guid aPdfGuid, Dictionary<string, TextRange> aTextRanges)
        {
            PdfDocument pdfDocument = new PdfDocument();

            pdfDocument.Id = aPdfGuid;

            using (SqlCommand cmd = myConnection.CreateCommand())
            {
                // Every {0} in the statement receives the same guid in its default hyphenated
                // form.
                cmd.CommandText = string.Format(GetReferencesBySourceIdStatement(), aPdfGuid);

                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        string referenceId = reader.GetString(0);
                        // Offset and length are read with GetInt32, so the StartX and LengthX
                        // columns must hold non-null integers.
                        int anOffset = reader.GetInt32(1);
                        int aLength = reader.GetInt32(2);

                        TextRange aTextRange = new TextRange(anOffset, aLength);
                        aTextRanges.Add(referenceId, aTextRange);
                    }
                }
            }

            using (SqlCommand cmd = myConnection.CreateCommand())
            {
                cmd.CommandText = string.Format("select " 
                    + "Object, " 
                    + "PlainText from " 
                    + "Source where " 
                    + "Item_Id = '{0}'",
                    aPdfGuid);

                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    // If several Source rows match, the last one read wins.
                    while (reader.Read())
                    {                        
                        object contentsObject = reader.GetValue(0);
                        // The as cast leaves Content null when the column value is not a byte
                        // array, for example a database NULL.
                        pdfDocument.Content = contentsObject as byte[];

                        pdfDocument.PlainText = reader.GetString(1);
                    }
                }
            }

            return pdfDocument;
        }

        /// <summary>
        /// Logs at Info and also appends the message to the running text that ConnectDb returns on
        /// failure.
        /// </summary>
        private void LogMessage(ref string s, string message)
        {
            myLogger.Log(NLog.LogLevel.Info, message);
            s = s + message + "\n";
        }

        /// <summary>
        /// Builds an SQL IN clause from the ids. For example, a and b with quotes give " IN ('a',
        /// 'b')"; an empty list gives " IN ()".
        /// </summary>
        private string GetConcatenatedIdString(List<string> anIdList, bool anAddQuote)
        {
            StringBuilder sb = new StringBuilder(" IN (");

            bool aFirstElement = true;
            foreach (string id in anIdList)
            {
                if (aFirstElement)
                {
                    aFirstElement = false;
                }
                else
                {
                    sb.Append(", ");
                }
                
                if (anAddQuote)
                {
                    sb.Append("'");
                }

                sb.Append(id);

                if (anAddQuote)
                {
                    sb.Append("'"); 
                }
            }

            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        /// Maps each PDF id, lowercased, to a password read from the item's extended properties
        /// XML; PdfFixer looks passwords up with the same lowercased key. Program calls this only
        /// when at least one id was found.
        /// </summary>
        internal Dictionary<string, string> GetPdfPasswords(List<Guid> aGuids)
        {
            List<string> aStringGuidsList = new List<string>();

            foreach (Guid g in aGuids)
            {
                aStringGuidsList.Add(g.ToString());
            }

            Dictionary<string, string> pdfPasswordsDictionary = new Dictionary<string, string>();

            // The IN clause fills the statement's single placeholder.
            string command = string.Format(GetPdfGetPropertiesStatement(), GetConcatenatedIdString(aStringGuidsList, true)); 

            using (SqlCommand cmd = myConnection.CreateCommand())
            {
                cmd.CommandText = command;

                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        Guid guid = reader.GetGuid(0);
                        string properties = reader.GetString(1);
                        string passwordString = myXmlHandler.GetDecodedEncodedPdfPassword(properties);
                        // Items whose properties yield no password get no entry, so their PDFs are
                        // opened without one.
                        if (!string.IsNullOrEmpty(passwordString)) //password matching when properties don't contain any password info.
                        {
                            // Add throws if the same item id comes back twice.
                            pdfPasswordsDictionary.Add(guid.ToString().ToLower(), passwordString);
                        }                        
                    }
                }
            }

            return pdfPasswordsDictionary;
        }
        
        /// <summary>
        /// Collects text ranges from four kinds of rows with reference type 0 that point at one
        /// PDF: node references, annotations, and each end of a link. Each id gets a suffix from _1
        /// to _4 naming its source, which the ReferenceQuads constructor turns back into a
        /// reference type. Rows come back ordered by start offset.
        /// </summary>
        private string GetReferencesBySourceIdStatement()
        {
            return "select a.Id, a.StartX, a.LengthX" + 
                " from ( " +
                " select convert(nvarchar(50), NodeReference.Id)+'_1' as Id, StartX, LengthX" +
                " from NodeReference " +
                " where NodeReference.ReferenceTypeId = 0 " +
                " and NodeReference.Source_Item_Id = '{0}'" + //Pdf guid placeholder

                " UNION ALL " +
                " select convert(nvarchar(50), Id)+'_2' as Id, StartX, LengthX" +
                " from Annotation " + 
                " where ReferenceTypeId = 0 " +
                " and Item_Id = '{0}'" + //Pdf guid placeholder

                " UNION ALL " +
                " select convert(nvarchar(50), Id)+'_3' as Id, StartX1 as StartX, LengthX1 as LengthX" +
                " from Link " +
                " where ReferenceTypeId1 = 0 " +
                " and Item1_Id = '{0}'" + //Pdf guid placeholder

                " UNION ALL " +
                " select convert(nvarchar(50), Id)+'_4' as Id, StartX2 as StartX, LengthX2 as LengthX" +
                " from Link " +
                " where ReferenceTypeId2 = 0 " +
                " and Item2_Id = '{0}'" + //Pdf guid placeholder

                " ) a " + 

                " ORDER BY StartX";
        }

        /// <summary>
        /// Returns the id and properties of each type 34 item whose id matches the IN clause put in
        /// {0}.
        /// </summary>
        private string GetPdfGetPropertiesStatement()
        {
            return "select ExtendedItem.Item_Id, ExtendedItem.Properties"
              + " from Item, ExtendedItem"
              + " where Item.Id = ExtendedItem.Item_Id"
              + " and Item.TypeId = 34"
              + " and ExtendedItem.Item_Id {0}";
        }
    }
}
