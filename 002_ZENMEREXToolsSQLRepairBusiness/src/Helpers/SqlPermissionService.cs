using System;
using System.Runtime.ConstrainedExecution;
using System.Security.Principal;
using NLog;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    /// <summary>
    /// Source https://msdn.microsoft.com/en-us/library/windows/desktop/aa375202(v=vs.85).aspx
    /// </summary>
    public delegate void PrivilegedCallback(object state);

    /// <summary>
    /// Source https://msdn.microsoft.com/en-us/library/windows/desktop/aa375202(v=vs.85).aspx
    /// </summary>
    internal enum SecurityImpersonationLevel
    {
        /// <summary>
        /// These values match the Windows SECURITY_IMPERSONATION_LEVEL order, so they must stay in
        /// sequence.
        /// </summary>
        Anonymous = 0,
        Identification = 1,
        Impersonation = 2,
        Delegation = 3,
    }

    /// <summary>
    /// Source https://msdn.microsoft.com/en-us/library/windows/desktop/aa374905(v=vs.85).aspx
    /// </summary>
    [Flags()]
    internal enum TokenAccessLevels
    {
        AssignPrimary = 0x00000001,
        Duplicate = 0x00000002,
        Impersonate = 0x00000004,
        Query = 0x00000008,
        QuerySource = 0x00000010,
        AdjustPrivileges = 0x00000020,
        AdjustGroups = 0x00000040,
        AdjustDefault = 0x00000080,
        AdjustSessionId = 0x00000100,
        /// <summary>
        /// The combined rights add the standard read or write access bits to the token-specific
        /// flags.
        /// </summary>
        Read = 0x00020000 | Query,
        Write = 0x00020000 | AdjustPrivileges | AdjustGroups | AdjustDefault,
        AllAccess = 0x000F0000 | AssignPrimary | Duplicate | Impersonate | Query | QuerySource | AdjustPrivileges | AdjustGroups | AdjustDefault | AdjustSessionId,
        /// <summary>
        /// Requests the highest access the caller is allowed rather than a fixed set of rights.
        /// </summary>
        MaximumAllowed = 0x02000000
    }

    /// <summary>
    /// Source https://msdn.microsoft.com/en-us/library/windows/desktop/aa374905(v=vs.85).aspx
    /// </summary>
    internal enum TokenType
    {
        /// <summary>
        /// The token is a primary token.
        /// Equivalent to the Win32 API's TokenPrimary value.
        /// </summary>
        Primary = 0x1,

        /// <summary>
        /// The token is an impersonation token.
        /// Equivalent to the Win32 API's TokenImpersonation value.
        /// </summary>
        Impersonation = 0x2
    }
}
