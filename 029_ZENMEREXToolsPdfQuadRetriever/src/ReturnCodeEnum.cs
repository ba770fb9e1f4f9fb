/*
 * Names the return codes, valued by declaration order: zero for success up to three.
 */
using NLog;
using pdftron.PDF;
using Xceed.Zip;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Return/error codes.
	/// </summary>
	enum ReturnCodeEnum
	{
		Successful,							// 0
		InvalidNumberOfParameters,			// 1
		CannotConnectToDb,					// 2
		ExceptionOccured					// 3
	}
}
