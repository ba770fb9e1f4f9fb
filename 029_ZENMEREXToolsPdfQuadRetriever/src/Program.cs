/*
 * Command-line entry point that reads connection settings from its arguments and connects through
 * DbManager. For each PDF item it turns the stored reference ranges into page quads with PdfFixer.
 * Results for all PDFs are written to standard output as one JSON object keyed by PDF id. The exit
 * code reports success, bad arguments, connection failure or an unhandled exception. A failure on
 * one PDF is recorded in that PDF's entry and the loop goes on.
 */
using System.Web.Script.Serialization;
using System.Linq;
using System.Collections.Generic;
using System;

using pdftron.PDF;
using pdftron;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    class Program
    {
        /// <summary>
        /// Main entry point for the app
        /// </summary>
        /// <param name="args">
        ///   Command line arguments in order:
        ///   - Database server
        ///   - Database name
        ///   - {boolean} whether the project is a server project
        ///   - account name
        ///   - password
        /// </param>

        static int Main(string[] args)
        {
            Logger logger = new Logger();
            logger.Log(NLog.LogLevel.Info, "In main");

            // Fewer than three arguments end the run with exit code 1, before the PDF library is
            // initialized.
            if (args.Length < 3)
            {
                return EXITCODE_BAD_ARGS;
            }

            PDFNet.Initialize("PDFNET-LICENSE-KEY-PLACEHOLDER");

            string serverName = args[0];
            string dbName = args[1];
            string isServerProjectStr = args[2];
            string accountName = string.Empty;
            string password = string.Empty;

            // Account and password are read only when exactly five arguments are given. With four,
            // the fourth is ignored and the connection uses the process identity.
            if (args.Length == 5)
            {
                accountName = args[3];
                password = args[4];
            }

            logger.Log(NLog.LogLevel.Info, String.Format("Server name: {0} ", serverName));
            logger.Log(NLog.LogLevel.Info, String.Format("db name: {0} ", dbName));
            logger.Log(NLog.LogLevel.Info, String.Format("account name : {0} ", accountName));
            logger.Log(NLog.LogLevel.Info, String.Format("password : {0} ", string.IsNullOrEmpty(password) ? string.Empty : "******"));

            // Only "true", in any case, marks a server project; anything else counts as false.
            bool isServerProject = isServerProjectStr.ToLower().Equals("true");

            DbManager dbManager = new DbManager();
            string msg = dbManager.ConnectDb(serverName, dbName, isServerProject, accountName, password);

            // ConnectDb returns the collected log text on failure; the text is printed and the run
            // ends with exit code 2.
            if (msg != string.Empty)
            {
                Console.WriteLine(msg);
                return EXITCODE_DB_FAIL;
            }
            
            try
            {
                List<Guid> guids = dbManager.GetPdfIdInfo();
                // With no PDF items nothing is written to standard output, and the exit code is
                // still 0.
                if (guids.Count > 0)
                {
                    List <PdfReferences> conversions = new List<PdfReferences>();

                    // Passwords for all PDFs are fetched in one query before the loop.
                    Dictionary<string, string> pdfPasswordsList = dbManager.GetPdfPasswords(guids);

                    foreach (var guid in guids)
                    {
                        try
	                    {
                            var offsetList = new Dictionary<string, TextRange>();

                            PdfDocument pdfDocument  = dbManager.GetReferences(guid, offsetList);
                            
                            // The constructor loads the contents and unlocks an encrypted file
                            // when a password is known for its id.
                            var fixer = new PdfFixer(pdfDocument, pdfPasswordsList);

                            ReferenceQuads[] quads;
	                        try
	                        {
	                            quads = fixer.RangesToQuads(offsetList);
	                            conversions.Add(new PdfReferences(guid, quads));
	                        }
	                        finally	
	                        {
	                            // Disposes the loaded document whether or not conversion
	                            // succeeded.
	                            fixer.Cleanup();	
	                        }
	                    }
	                    catch (System.Exception ex)
	                    {
                            // The PDF still gets an entry, with no references and the exception
                            // text.
                            conversions.Add(new PdfReferences(guid, new ReferenceQuads[0]) {ErrorMessage = ex.Message + "\n" + ex.StackTrace});
	                    }
                    }

                    OutputConvertedToCommandLine(conversions.ToArray());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.ToString());
                return EXITCODE_EXCEPTION;
            }
            finally
            {
                // Runs on every path after a successful connection, including the exception path
                // that returns 3.
                dbManager.CloseDb();
            }

            return EXITCODE_OK;
        }

        /// <summary>
        /// Each page becomes a positional array: first-line start quad, line quads, last-line end
        /// quad, then page number.
        /// </summary>
        private static object [][] SerializeQuads(PageQuads[] quads)
        {
            return quads.Select(quad => new object[]
            {
                quad.FirstLineStartQuad,
                quad.LineQuads,
                quad.LastLineEndQuad,
                quad.PageNumber,
            }).ToArray();
        }

        /// <summary>
        /// Each reference becomes a positional array: its type as a number, its guid string, its
        /// page quads, and the old start and end.
        /// </summary>
        private static object[][] SerializeReferences(ReferenceQuads[] references)
        {
                return references.Select(
                    r =>
                    new object[]
                    {
                        (int) r.TypeId,
                        r.ReferenceId.ToString(),
                        SerializeQuads(r.Quads),
                        r.OldRangeStart,
                        r.OldRangeEnd
                    }).ToArray();
        }

        /// <summary>
        /// ToDictionary throws if two entries share a PdfId.
        /// </summary>
        private static Dictionary<string, object[]> SerializeReferences(PdfReferences[] pdfReferencesList)
        {
            return pdfReferencesList.ToDictionary(
                pdfReference => pdfReference.PdfId.ToString(),
                pdfReference => new object[]
                {
                    SerializeReferences(pdfReference.References),
                    pdfReference.ErrorMessage
                });
        }
        private static void OutputConvertedToCommandLine(PdfReferences[] converted)
        {
            // Raises the serializer's length cap to the largest int so that large outputs are not
            // rejected.
            var  serializer = new JavaScriptSerializer{MaxJsonLength = Int32.MaxValue};
            
            var json = serializer.Serialize(SerializeReferences(converted));

            System.Console.Write(json); 
        }

        const int EXITCODE_OK = 0;
        const int EXITCODE_BAD_ARGS = 1;
        const int EXITCODE_DB_FAIL = 2;
        const int EXITCODE_EXCEPTION = 3;
    }
}
