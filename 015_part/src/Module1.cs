/*
 * Declares process-wide native state and the native entry points that managed code in this
 * assembly calls directly. Every static field carries FixedAddressValueType, so the runtime keeps
 * it at one address for its lifetime and native code can hold a pointer to it. No field is read or
 * written in this class. The extern methods bind C runtime, Win32 and C++ runtime routines that
 * take and return raw pointers and handles. The caller therefore manages buffer sizes, zero
 * terminators and handle lifetimes according to each routine's native contract, since no
 * marshaling layer checks them.
 */
using h.Progress;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Holds only static members, so it is never instantiated and callers reach everything as
/// Module1.Name.
/// </summary>
internal class Module1
{
    /// <summary>
    /// Starts at the default value of State until other code assigns it. The fixed address keeps a
    /// native pointer to this field valid.
    /// </summary>
    [FixedAddressValueType]
    internal static State CurrentProgressState;

    /// <summary>
    /// Starts false. Because its address is fixed, native code holding a pointer can set or poll
    /// the flag without marshaling.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ExitRequested;

    /// <summary>
    /// A second State slot, also starting at the type's default value and kept at a fixed address.
    /// </summary>
    [FixedAddressValueType]
    internal static State PreviousProgressState;

    /// <summary>
    /// A third State slot. Its relation to the other State fields is set by the code that writes
    /// them, not here.
    /// </summary>
    [FixedAddressValueType]
    internal static State PendingProgressState;

    /// <summary>
    /// Starts at 0. It is an int, so it wraps to negative values after 2,147,483,647 increments.
    /// </summary>
    [FixedAddressValueType]
    internal static int ProgressCounter;

    /// <summary>
    /// Starts at 0 and is kept at a fixed address like the other fields.
    /// </summary>
    [FixedAddressValueType]
    internal static int ProgressIndex;

    /// <summary>
    /// A fourth State slot, starting at the type's default value.
    /// </summary>
    [FixedAddressValueType]
    internal static State LastProgressState;

    /// <summary>
    /// An unsigned 64-bit size that starts at 0. Nothing in this class links it to the two pointer
    /// fields below.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Its type is a pointer to parameterless function pointers, so it can address the first slot
    /// of a contiguous table of them. It starts null.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Same pointer type as the field above and also starts null. Reading through either field
    /// requires a table that other code has allocated.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// An int that starts at 0. Its bits or values are defined only by the code that sets it.
    /// </summary>
    [FixedAddressValueType]
    internal static int StartupFlags;

    /// <summary>
    /// An untyped native pointer that starts null. Code that reads it must know what it was set to.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* SavedPointer;

    /// <summary>
    /// Reverses EncodePointer within the same process. The reliability contract lets constrained
    /// execution regions call it, and suppressing the unmanaged-code security check skips the
    /// runtime's stack walk on each call.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* DecodePointer(void* Ptr);

    /// <summary>
    /// Returns the C runtime's encoded form of a null pointer. Comparing a stored encoded pointer
    /// against it tests for null without decoding.
    /// </summary>
    [DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public unsafe static extern void* _encoded_null();

    /// <summary>
    /// The result is not a usable address. It must pass back through DecodePointer in the same
    /// process before it is called or dereferenced.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* EncodePointer(void* Ptr);

    /// <summary>
    /// Returns a narrow character pointer for the native exception object, with no length, so it is
    /// read up to its zero terminator. Like the declarations after it, this one uses Cdecl and
    /// SetLastError, so the runtime saves the native error code after the call for
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* ExceptionMessage(std.exception* exception);

    /// <summary>
    /// Reads at most maxCount minus one characters and appends a terminator. For example, with
    /// maxCount 10 and the line "abcdefghijklmno" it stores "abcdefghi" and leaves the rest in the
    /// stream. It returns null at end of file with nothing read.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* fgets(sbyte* buffer, int maxCount, _iobuf* stream);

    /// <summary>
    /// Passes the command to the command interpreter and returns the interpreter's result. With a
    /// null command it reports only whether an interpreter is available.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int system(sbyte* command);

    /// <summary>
    /// Writes buffered data for the handle to the device and returns nonzero on success. The handle
    /// needs write access.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FlushFileBuffers(void* file);

    /// <summary>
    /// Changes only the flag bits selected by mask to the matching bits of flags. For example, mask
    /// 1 with flags 0 clears handle inheritance and leaves other flags alone.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int SetHandleInformation(void* handle, uint mask, uint flags);

    /// <summary>
    /// Like the other character-class functions, the argument must be EOF or a value from 0 to 255.
    /// An sbyte character is widened through byte first, so -1 does not become EOF.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int isalnum(int character);

    /// <summary>
    /// Returns 0 for infinities and NaN, and nonzero for every other double. For example, 1.0/0.0
    /// gives 0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int _finite(double value);

    /// <summary>
    /// Returns nonzero only for NaN. Infinities give 0, so both this and _finite are needed to
    /// separate the three cases.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int _isnan(double value);

    /// <summary>
    /// Removes a directory only when it is empty and returns nonzero on success.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RemoveDirectoryA(sbyte* pathName);

    /// <summary>
    /// On failure it returns INVALID_HANDLE_VALUE ((void*)-1), not null. A successful handle must
    /// be released with FindClose, not CloseHandle. Directory listings include the "." and ".."
    /// entries.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* FindFirstFileA(sbyte* fileName, _WIN32_FIND_DATAA* findData);

    /// <summary>
    /// Returns 0 at the end of the listing, with GetLastError giving ERROR_NO_MORE_FILES (18). Any
    /// other error code signals a real failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FindNextFileA(void* findFile, _WIN32_FIND_DATAA* findData);

    /// <summary>
    /// Releases a search handle from FindFirstFileA. The handle cannot be used after this call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FindClose(void* findFile);

    /// <summary>
    /// Returns a pointer into the C runtime's environment copy, or null if the variable is not
    /// defined. A later putenv can invalidate that pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* getenv(sbyte* name);

    /// <summary>
    /// Takes a "NAME=value" string and returns 0 on success. In this runtime "NAME=" with an empty
    /// value removes the variable.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int putenv(sbyte* environmentString);

    /// <summary>
    /// With a null overlapped pointer the call is synchronous. bytesRead can be less than
    /// bytesToRead, and nonzero success with 0 bytes read on a file means end of file.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int ReadFile(void* file, void* buffer, uint bytesToRead, uint* bytesRead, _OVERLAPPED* overlapped);

    /// <summary>
    /// bytesWritten can be smaller than bytesToWrite, so callers loop until the whole buffer is
    /// written.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int WriteFile(void* file, void* buffer, uint bytesToWrite, uint* bytesWritten, _OVERLAPPED* overlapped);

    /// <summary>
    /// The options bits are DUPLICATE_CLOSE_SOURCE (1) and DUPLICATE_SAME_ACCESS (2). With the
    /// second bit set, desiredAccess is ignored.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int DuplicateHandle(void* sourceProcess, void* sourceHandle, void* targetProcess, void** targetHandle, uint desiredAccess, int inheritHandle, uint options);

    /// <summary>
    /// A size of 0 selects the system default buffer. Both returned handles must be closed, and the
    /// read end reports broken pipe once every write handle is closed.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CreatePipe(void** readPipe, void** writePipe, _SECURITY_ATTRIBUTES* pipeAttributes, uint size);

    /// <summary>
    /// Like the other registry calls, it returns the error code directly, not through GetLastError,
    /// with 0 meaning success. It returns ERROR_NO_MORE_ITEMS (259) past the last index and
    /// ERROR_MORE_DATA (234) when a buffer is too small. The length arguments are in-out.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RegEnumValueA(HKEY__* key, uint index, sbyte* valueName, uint* valueNameLength, uint* reserved, uint* type, byte* data, uint* dataLength);

    /// <summary>
    /// Enumerates subkeys by index from 0 upward until it returns 259. nameLength goes in as the
    /// buffer size in characters and comes back as the count without the terminator.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RegEnumKeyExA(HKEY__* key, uint index, sbyte* name, uint* nameLength, uint* reserved, sbyte* className, uint* classNameLength, _FILETIME* lastWriteTime);

    /// <summary>
    /// The maximum name and value lengths it reports exclude the terminator, so buffers sized for
    /// the RegEnum calls need one extra character.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RegQueryInfoKeyA(HKEY__* key, sbyte* className, uint* classNameLength, uint* reserved, uint* subKeyCount, uint* maxSubKeyLength, uint* maxClassNameLength, uint* valueCount, uint* maxValueNameLength, uint* maxValueLength, uint* securityDescriptorLength, _FILETIME* lastWriteTime);

    /// <summary>
    /// options must be 0. A key written to result must later be closed with RegCloseKey.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RegOpenKeyExA(HKEY__* key, sbyte* subKey, uint options, uint desiredAccess, HKEY__** result);

    /// <summary>
    /// Returns null on success and gives back the handle on failure. Buffers that FormatMessageA
    /// allocates are released here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* LocalFree(void* memory);

    /// <summary>
    /// The returned string belongs to the process and is never freed by the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* GetCommandLineA();

    /// <summary>
    /// Elapsed seconds equal the counter difference divided by the frequency. For example,
    /// 5,000,000 to 8,000,000 at 10,000,000 Hz is 0.3 seconds.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int QueryPerformanceCounter(_LARGE_INTEGER* count);

    /// <summary>
    /// The frequency is fixed at boot, so it can be read once and reused.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int QueryPerformanceFrequency(_LARGE_INTEGER* frequency);

    /// <summary>
    /// Kernel and user times come back as 100-nanosecond counts of CPU time, not wall-clock points.
    /// 10,000,000 units equal one second.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetProcessTimes(void* process, _FILETIME* creationTime, _FILETIME* exitTime, _FILETIME* kernelTime, _FILETIME* userTime);

    /// <summary>
    /// A null timeZone converts with the time zone that is currently active.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int SystemTimeToTzSpecificLocalTime(_TIME_ZONE_INFORMATION* timeZone, _SYSTEMTIME* universalTime, _SYSTEMTIME* localTime);

    /// <summary>
    /// Returns 0 (unknown), 1 (standard) or 2 (daylight), or 0xFFFFFFFF on failure. Bias is in
    /// minutes, with UTC equal to local time plus bias.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetTimeZoneInformation(_TIME_ZONE_INFORMATION* timeZone);

    /// <summary>
    /// Milliseconds since boot, wrapping after about 49.7 days. Unsigned subtraction survives one
    /// wrap: 300 minus 4294967000 gives 596.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static uint GetTickCount();

    /// <summary>
    /// A FILETIME counts 100-nanosecond intervals from a fixed epoch. The call returns 0 when the
    /// value is too large for a SYSTEMTIME.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int FileTimeToSystemTime(_FILETIME* fileTime, _SYSTEMTIME* systemTime);

    /// <summary>
    /// Returns 0 for out-of-range fields, for example month 13.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int SystemTimeToFileTime(_SYSTEMTIME* systemTime, _FILETIME* fileTime);

    /// <summary>
    /// Fills the structure with local time and cannot fail. GetSystemTime is the UTC counterpart.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void GetLocalTime(_SYSTEMTIME* systemTime);

    /// <summary>
    /// Fills the structure with UTC.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void GetSystemTime(_SYSTEMTIME* systemTime);

    /// <summary>
    /// Works only on a console handle. When output is redirected to a file or pipe it fails,
    /// whereas WriteFile handles both.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int WriteConsoleA(void* consoleOutput, void* buffer, uint charsToWrite, uint* charsWritten, void* reserved);

    /// <summary>
    /// Detaches the process from its console. Standard handles kept from before no longer refer to
    /// a console after this call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int FreeConsole();

    /// <summary>
    /// The standard handles are selected by (uint)-10 for input, -11 for output and -12 for error.
    /// It returns INVALID_HANDLE_VALUE on failure and null if no such handle exists.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* GetStdHandle(uint standardHandle);

    /// <summary>
    /// A process has at most one console, so this fails while one is attached.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int AllocConsole();

    /// <summary>
    /// Returns 0 when the handle is signaled, 258 on timeout and 0xFFFFFFFF on failure. A timeout
    /// of 0xFFFFFFFF waits without limit, and 0 tests without waiting.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint WaitForSingleObject(void* handle, uint milliseconds);

    /// <summary>
    /// commandLine must point to writable memory, because the call may modify it. A null
    /// applicationName takes the program from the first token. The process and thread handles
    /// returned in processInformation must both be closed.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CreateProcessA(sbyte* applicationName, sbyte* commandLine, _SECURITY_ATTRIBUTES* processAttributes, _SECURITY_ATTRIBUTES* threadAttributes, int inheritHandles, uint creationFlags, void* environment, sbyte* currentDirectory, _STARTUPINFOA* startupInfo, _PROCESS_INFORMATION* processInformation);

    /// <summary>
    /// Returns the pseudo-handle (void*)-1, which refers to the calling process and needs no
    /// CloseHandle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* GetCurrentProcess();

    /// <summary>
    /// Returns nonzero on success.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int SetPriorityClass(void* process, uint priorityClass);

    /// <summary>
    /// Returns 0 after the full interval. If alertable is nonzero it can return 192
    /// (WAIT_IO_COMPLETION) early when a queued callback runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static uint SleepEx(uint milliseconds, int alertable);

    /// <summary>
    /// Reports no errors. "12ab" gives 12, "abc" gives 0, and out-of-range input is undefined.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int atoi(sbyte* text);

    /// <summary>
    /// A null memory pointer behaves like malloc. On failure it returns null and the old block
    /// stays valid and owned, so the result is checked before it replaces the old pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* realloc(void* memory, ulong size);

    /// <summary>
    /// Same argument rule as isalnum: EOF or 0 to 255.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int isalpha(int character);

    /// <summary>
    /// Reports no errors. "3.5e2" gives 350.0, and non-numeric text gives 0.0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe double atof(sbyte* text);

    /// <summary>
    /// Compares at most count characters, stopping at a terminator. "abcd" and "abcx" with count 3
    /// compare equal (0).
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int strncmp(sbyte* first, sbyte* second, ulong count);

    /// <summary>
    /// Characters without an uppercase form come back unchanged: 97 ('a') gives 65, and 49 ('1')
    /// gives 49.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int toupper(int character);

    /// <summary>
    /// Characters without a lowercase form come back unchanged.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int tolower(int character);

    /// <summary>
    /// Any of the three time pointers can be null to skip that value. The handle needs
    /// read-attribute access.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetFileTime(void* file, _FILETIME* creationTime, _FILETIME* lastAccessTime, _FILETIME* lastWriteTime);

    /// <summary>
    /// Returns nonzero on success. The handle value must not be used after this call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CloseHandle(void* handle);

    /// <summary>
    /// Reports the full 64-bit size, so files over 4 GB are measured correctly.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetFileSizeEx(void* file, _LARGE_INTEGER* fileSize);

    /// <summary>
    /// Returns INVALID_HANDLE_VALUE ((void*)-1) on failure, not null, so callers test against -1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* CreateFileA(sbyte* fileName, uint desiredAccess, uint shareMode, _SECURITY_ATTRIBUTES* securityAttributes, uint creationDisposition, uint flagsAndAttributes, void* templateFile);

    /// <summary>
    /// Returns 0 on success and nonzero on failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int rename(sbyte* oldName, sbyte* newName);

    /// <summary>
    /// Deletes a file and returns 0 on success. It does not remove directories.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int remove(sbyte* fileName);

    /// <summary>
    /// Returns the number of whole items written, not bytes. With size 4 and count 10 it returns 10
    /// on success, or 5 if only 22 bytes fit.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe ulong fwrite(void* buffer, ulong size, ulong count, _iobuf* stream);

    /// <summary>
    /// The __Cxx declarations here that take pointers receive them as void*, so the caller must
    /// pass exactly the native structures each expects.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int result);

    /// <summary>
    /// Takes no arguments and returns an int size.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);

    /// <summary>
    /// Like fwrite, it counts whole items. A short count needs feof or the stream error state to
    /// tell end of file from failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe ulong fread(void* buffer, ulong size, ulong count, _iobuf* stream);

    /// <summary>
    /// Ends the process at once, without running exit handlers or flushing streams.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void abort();

    /// <summary>
    /// A null module names the executable. It returns characters copied without the terminator, and
    /// a result equal to size means the name was truncated.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetModuleFileNameA(HINSTANCE__* module, sbyte* fileName, uint size);

    /// <summary>
    /// abs(int.MinValue) has no representable result.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int abs(int value);

    /// <summary>
    /// Closes a key opened with RegOpenKeyExA and returns a registry error code, 0 on success.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int RegCloseKey(HKEY__* key);

    /// <summary>
    /// Declared with SetLastError, so the saved error code can also be read through
    /// Marshal.GetLastWin32Error after any call here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static uint GetLastError();

    /// <summary>
    /// Elapsed time is the difference divided by CLOCKS_PER_SEC. It returns -1 when the value is
    /// unavailable.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int clock();

    /// <summary>
    /// Same argument rule as isalnum. Space, tab, newline, vertical tab, form feed and carriage
    /// return count as space.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int isspace(int character);

    /// <summary>
    /// Returns null on failure. Mode "w" truncates, "a" appends and "b" suppresses newline
    /// translation.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe _iobuf* fopen(sbyte* fileName, sbyte* mode);

    /// <summary>
    /// Raises a native C++ exception described by throwInfo and does not return normally.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    /// <summary>
    /// Returns null when memory runs out. Blocks from malloc or realloc are released with free.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* malloc(ulong size);

    /// <summary>
    /// Returns a negative, zero or positive int by the first differing byte, not necessarily -1 or
    /// 1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int strcmp(sbyte* first, sbyte* second);

    /// <summary>
    /// Writes no terminator when the source is at least count long: "hello" with count 3 gives
    /// "hel". A shorter source is padded with zeros: "hi" with count 5 gives 'h','i',0,0,0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* strncpy(sbyte* destination, sbyte* source, ulong count);

    /// <summary>
    /// Returns -1 on error. The int result cannot represent offsets past 2,147,483,647.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int ftell(_iobuf* stream);

    /// <summary>
    /// origin 0 counts from the start, 1 from the current position and 2 from the end. It returns 0
    /// on success.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fseek(_iobuf* stream, int offset, int origin);

    /// <summary>
    /// Returns an int so that EOF (-1) stays distinct from byte 255.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fgetc(_iobuf* stream);

    /// <summary>
    /// The stream pointer is invalid after this call, even when the call fails.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fclose(_iobuf* stream);

    /// <summary>
    /// Acts like seeking to offset 0 from the start, but also clears the error indicator and
    /// returns nothing.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void rewind(_iobuf* stream);

    /// <summary>
    /// A null stream flushes every open output stream.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int fflush(_iobuf* stream);

    /// <summary>
    /// Returns the character written, or EOF on failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int putchar(int character);

    /// <summary>
    /// One character of pushback is guaranteed. Pushing EOF fails and leaves the stream unchanged.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int ungetc(int character, _iobuf* stream);

    /// <summary>
    /// Returns EOF at end of input, as an int for the same reason as fgetc.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int getchar();

    /// <summary>
    /// Becomes nonzero only after a read has already hit end of file, so a read's own result is
    /// checked first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int feof(_iobuf* stream);

    /// <summary>
    /// Written with @ because new is a C# keyword. It takes a byte count and returns a block
    /// pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* @new(ulong size);

    /// <summary>
    /// The destination must hold strlen(source)+1 bytes, and the two regions must not overlap.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* strcpy(sbyte* destination, sbyte* source);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* AllocateBlock(ulong size);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ReleaseLock(std._Lockit* lockit);

    /// <summary>
    /// Takes a _Lockit pointer and an int kind and returns a _Lockit pointer of the same type that
    /// ReleaseLock accepts.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std._Lockit* AcquireLock(std._Lockit* lockit, int kind);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void FreeBlock(void* block);

    /// <summary>
    /// Handles overlapping regions by copying as if through a temporary buffer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* memmove(void* destination, void* source, ulong count);

    /// <summary>
    /// The regions must not overlap. For overlap, memmove is the choice.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* memcpy(void* destination, void* source, ulong count);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __ExceptionPtrCopy(void* destination, void* source);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void* memory);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ReleaseException(std.exception* exception);

    /// <summary>
    /// Releases blocks from malloc or realloc. Passing null does nothing.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void free(void* memory);

    /// <summary>
    /// Counts bytes before the terminator: "abc" gives 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe ulong strlen(sbyte* text);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* GetTypeNameFromInfo(type_info* typeInfo, __type_info_node* typeInfoNode);

    /// <summary>
    /// Returns seconds since the runtime's epoch and, when time is non-null, also stores the value
    /// there.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe long _time64(long* time);

    /// <summary>
    /// Returns a pointer into a buffer that the runtime reuses, so the tm is copied before the next
    /// such call. tm_year counts from 1900 and tm_mon from 0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe tm* _localtime64(long* time);

    /// <summary>
    /// Writes into the caller's tm. It returns 0 on success or an error number on failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int _gmtime64_s(tm* result, long* time);

    /// <summary>
    /// Returns a 26-byte string that ends in a newline and terminator, in a reused buffer, or null
    /// for an invalid time.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* _ctime64(long* time);

    /// <summary>
    /// Returns endTime minus startTime in seconds as a double: (130, 100) gives 30.0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double _difftime64(long endTime, long startTime);

    /// <summary>
    /// Returns the runtime's standard stream array, in which index 0 is stdin, 1 stdout and 2
    /// stderr.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe _iobuf* __iob_func();

    /// <summary>
    /// Float version of the natural logarithm: 0 gives negative infinity, and negative input gives
    /// NaN.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static float logf(float value);

    /// <summary>
    /// Works in radians, and values near pi/2 give very large results.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double tan(double value);

    /// <summary>
    /// Negative input gives NaN.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double sqrt(double value);

    /// <summary>
    /// Works in radians.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double sin(double value);

    /// <summary>
    /// pow(2, 10) gives 1024. Results too large for a double become infinity.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double pow(double value, double exponent);

    /// <summary>
    /// log10(1000) gives 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double log10(double value);

    /// <summary>
    /// log(0) gives negative infinity.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double log(double value);

    /// <summary>
    /// Splits a value into a mantissa in [0.5, 1) and a power of two: 8.0 gives 0.5 with exponent
    /// 4.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe double frexp(double value, int* exponent);

    /// <summary>
    /// Rounds toward negative infinity: -2.5 gives -3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double floor(double value);

    /// <summary>
    /// Clears the sign bit, so -0.0 gives 0.0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double fabs(double value);

    /// <summary>
    /// Overflows to infinity for arguments above about 709.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double exp(double value);

    /// <summary>
    /// Works in radians.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double cos(double value);

    /// <summary>
    /// Rounds toward positive infinity: -2.5 gives -2.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static double ceil(double value);

    /// <summary>
    /// Only the low byte of value is written: 0x141 fills with 0x41.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* memset(void* destination, int value, ulong count);

    /// <summary>
    /// Blocks until the box is dismissed. It returns the pressed button's ID (for example 1 for
    /// OK), or 0 on failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int MessageBoxA(HWND__* owner, sbyte* text, sbyte* caption, uint type);

    /// <summary>
    /// A nonzero failIfExists makes the call fail when newFileName exists. Zero overwrites it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CopyFileA(sbyte* existingFileName, sbyte* newFileName, int failIfExists);

    /// <summary>
    /// Creates one level only. It fails with 183 if the directory exists and with 3 if the parent
    /// is missing.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CreateDirectoryA(sbyte* pathName, _SECURITY_ATTRIBUTES* securityAttributes);

    /// <summary>
    /// Returns the length without the terminator, or the required size with it when the buffer is
    /// too small. A 20-character path gives 21 for a 10-byte buffer and 20 for a 64-byte one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetCurrentDirectoryA(uint bufferLength, sbyte* buffer);

    /// <summary>
    /// Returns characters stored without the terminator, or 0 on failure. With the allocate-buffer
    /// flag (0x100), buffer receives a pointer that is later freed with LocalFree.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint FormatMessageA(uint flags, void* source, uint messageId, uint languageId, sbyte* buffer, uint size, sbyte** arguments);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe sbyte* ConcatenateStrings(sbyte* first, sbyte* second);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyContainerBase(std._Container_base0* container);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestroyLocaleFacet(std.locale.facet* facet);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void ReleaseCString(sbyte* text);

    /// <summary>
    /// Both AssignException overloads return a std.exception pointer and differ only in the source
    /// argument: another exception or a pointer to a narrow string pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.exception* AssignException(std.exception* target, std.exception* source);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe std.exception* AssignException(std.exception* target, sbyte** message);

    /// <summary>
    /// Has no DllImport. Unmanaged with PreserveSig marks a body implemented as native code in this
    /// image and called with its signature unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _amsg_exit(int errorCode);

    /// <summary>
    /// Same native binding as _getFiberPtrId, with no arguments and no result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    /// <summary>
    /// Sleep(0) gives up the rest of the current time slice without a fixed delay.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(uint milliseconds);

    /// <summary>
    /// Runs the runtime's exit-time cleanup, such as registered handlers and stream flushing, then
    /// returns without ending the process.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    /// <summary>
    /// Takes no arguments and returns nothing. Its default behavior ends the process through abort.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void terminate();
}
