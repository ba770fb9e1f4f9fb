using System;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;
using NLog;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
	/// <summary>
	/// Safe token handle class.
	/// </summary>
	public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>
		/// Close the handle.
		/// </summary>
		/// <param name="handle">Handle to be closed.</param>
		/// <returns><b>True</b> if successful; <b>false</b> otherwise.</returns>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// Initializes a new instance of the <see cref="SafeTokenHandle"/> class.
		/// </summary>
		private SafeTokenHandle()
			: base(true)
		{
		}

		/// <summary>
		/// Release the handle.
		/// </summary>
		/// <returns><b>True</b> if successful; <b>false</b> otherwise.</returns>
		protected override bool ReleaseHandle()
		{
			// The base class treats 0 and -1 as invalid and calls this at most once per owned
			// handle, so CloseHandle never sees those values; a false result tells the runtime the
			// release failed.
			return CloseHandle(handle);
		}
	}
}
