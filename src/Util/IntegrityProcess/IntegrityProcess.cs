/*
 * Declares interop layouts for Win32 process and token structures; field order and types must
 * match the native definitions exactly.
 */
using System;
using System.Runtime.InteropServices;


namespace ClrLib.Util.IntegrityProcess
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct STARTUPINFO
    {
        /// <summary>
        /// cb must hold Marshal.SizeOf of this struct before the struct is passed to a native call.
        /// </summary>
        public Int32 cb;
        public string lpReserved;
        public string lpDesktop;
        public string lpTitle;
        public Int32 dwX;
        public Int32 dwY;
        public Int32 dwXSize;
        public Int32 dwYSize;
        public Int32 dwXCountChars;
        public Int32 dwYCountChars;
        public Int32 dwFillAttribute;
        public Int32 dwFlags;
        public Int16 wShowWindow;
        public Int16 cbReserved2;
        public IntPtr lpReserved2;
        public IntPtr hStdInput;
        public IntPtr hStdOutput;
        public IntPtr hStdError;
    }

    /// <summary>
    /// Without StructLayout, a C# struct still defaults to sequential layout, so it marshals in
    /// declared order.
    /// </summary>
    internal struct PROCESS_INFORMATION
    {
        /// <summary>
        /// Native calls that fill these fields return open handles, which must be closed with
        /// CloseHandle.
        /// </summary>
        public IntPtr hProcess;
        public IntPtr hThread;
        public Int32 dwProcessId;
        public Int32 dwThreadId;
    }

    /// <summary>
    /// Values 0 to 3 follow declaration order, matching the native enum.
    /// </summary>
    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    internal struct SID_AND_ATTRIBUTES
    {
        public IntPtr Sid;

        public UInt32 Attributes;
    }
}
