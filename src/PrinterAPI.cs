/*
 * Wraps the Windows print spooler, GDI and kernel32 through P/Invoke declarations and a set of
 * static helpers for printer status, printer lists, custom paper forms and print jobs. Most
 * helpers follow one pattern: open a printer handle, call an API once with no buffer to learn the
 * byte count, allocate that many bytes, call again to fill them, marshal the result into a managed
 * struct, then free the buffer and close the handle. AddCustomPaperSize goes furthest: it replaces
 * a named form, then makes that form the printer's default by editing a DEVMODE and writing it
 * back through PRINTER_INFO_9. Job handling chains GetJobs, GetJobId and CancelJob, and status
 * text comes from GetPrinterStatusInt through GetPrinterStatus. The class keeps no state between
 * calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security;

namespace Obneza.Meal
{
    /// <summary>
    /// 通过Win32 API函数操作打印机，可以用来进行自定义纸张的管理
    /// </summary>
    public class PrinterAPI
    {
        #region 私有成员

        /// <summary>
        /// Passed to OpenPrinter to say which access to request; an all-default instance asks for
        /// no particular rights, while the form methods set DesiredAccess explicitly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct structPrinterDefaults
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDatatype;
            /// <summary>
            /// DEVMODE pointer for the opened handle; every caller leaves it at IntPtr.Zero.
            /// </summary>
            public IntPtr pDevMode;
            /// <summary>
            /// Bit mask of access rights; the form methods OR together 0x4 and 0x8 here, as their
            /// inline comments name them.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int DesiredAccess;
        }

        /// <summary>
        /// Width and height in the form's units, thousandths of a millimetre when used inside
        /// FormInfo1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct structSize
        {
            public Int32 width;
            public Int32 height;
        }
        /// <summary>
        /// Margins inside FormInfo1; AddCustomPaperSize sets left and top to 0 and right and bottom
        /// to the full size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct structRect
        {
            public Int32 left;
            public Int32 top;
            public Int32 right;
            public Int32 bottom;
        }
        /// <summary>
        /// Explicit offsets pin the native FORM_INFO_1 layout: Flags at 0, the name pointer at 4,
        /// Size (two Int32, 8 bytes) at 8 and ImageableArea (four Int32, 16 bytes) at 16, 32 bytes
        /// in all, which assumes a 4-byte name pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        internal struct FormInfo1
        {
            [FieldOffset(0), MarshalAs(UnmanagedType.I4)]
            public uint Flags;

            /// <summary>
            /// Marshalled as a wide string pointer, which matches AddFormW being the Unicode entry
            /// point.
            /// </summary>
            [FieldOffset(4), MarshalAs(UnmanagedType.LPWStr)]
            public string pName;

            [FieldOffset(8)]
            public structSize Size;

            [FieldOffset(16)]
            public structRect ImageableArea;
        }
        
        /// <summary>
        /// Ansi layout with 32-character name fields, matching the ANSI DocumentPropertiesA entry
        /// point it is exchanged with; field order and sizes must follow the native structure
        /// because it is copied to and from unmanaged buffers in one piece.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct structDevMode
        {
            /// <summary>
            /// ByValTStr with SizeConst 32 embeds the characters inline rather than as a pointer,
            /// so the struct size depends on this constant.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dmDeviceName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSpecVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSize;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverExtra;
            /// <summary>
            /// Bit mask telling the driver which of the following fields carry meaningful values;
            /// AddCustomPaperSize overwrites it so that only the bit it needs is set.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dmFields;
            [MarshalAs(UnmanagedType.I2)]
            public short dmOrientation;
            /// <summary>
            /// Set to 256 with DM_PAPERSIZE in the non-NT branch of AddCustomPaperSize to request a
            /// user-defined size.
            /// </summary>
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperSize;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperLength;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperWidth;
            [MarshalAs(UnmanagedType.I2)]
            public short dmScale;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCopies;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDefaultSource;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPrintQuality;
            [MarshalAs(UnmanagedType.I2)]
            public short dmColor;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDuplex;
            [MarshalAs(UnmanagedType.I2)]
            public short dmYResolution;
            [MarshalAs(UnmanagedType.I2)]
            public short dmTTOption;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCollate;
            /// <summary>
            /// Form name that AddCustomPaperSize writes so the printer's default selects the newly
            /// added form; the name has to fit this 32-character inline field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dmFormName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmLogPixels;
            [MarshalAs(UnmanagedType.U4)]
            public int dmBitsPerPel;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsWidth;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsHeight;
            [MarshalAs(UnmanagedType.U4)]
            public int dmNup;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDisplayFrequency;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMMethod;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMIntent;
            [MarshalAs(UnmanagedType.U4)]
            public int dmMediaType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDitherType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved1;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved2;
        };
        /// <summary>
        /// Managed copy of a Win32 SYSTEMTIME, eight 16-bit fields in order; JOB_INFO_1 and
        /// JOB_INFO_2 embed it inline, so its layout decides where the fields after it fall.
        /// </summary>
        public struct SYSTEMTIME
        {
            [MarshalAs(UnmanagedType.U2)]
            public short Year;
            [MarshalAs(UnmanagedType.U2)]
            public short Month;
            [MarshalAs(UnmanagedType.U2)]
            public short DayOfWeek;
            [MarshalAs(UnmanagedType.U2)]
            public short Day;
            [MarshalAs(UnmanagedType.U2)]
            public short Hour;
            [MarshalAs(UnmanagedType.U2)]
            public short Minute;
            [MarshalAs(UnmanagedType.U2)]
            public short Second;
            [MarshalAs(UnmanagedType.U2)]
            public short Milliseconds;

            /// <summary>
            /// Builds the struct from a DateTime by narrowing each component to short; DayOfWeek
            /// becomes its enum number, Sunday being 0 and Saturday 6.
            /// </summary>
            public SYSTEMTIME(DateTime dt)
            {
                Year = (short)dt.Year;
                Month = (short)dt.Month;
                DayOfWeek = (short)dt.DayOfWeek;
                Day = (short)dt.Day;
                Hour = (short)dt.Hour;
                Minute = (short)dt.Minute;
                Second = (short)dt.Second;
                Milliseconds = (short)dt.Millisecond;
            }
        }
        /// <summary>
        /// Opens a spooler handle for the named printer; every handle obtained here has to be
        /// released with ClosePrinter, which the callers do on their success paths.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinter", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPTStr)] string printerName, out IntPtr phPrinter, ref structPrinterDefaults pd);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool ClosePrinter(IntPtr phPrinter);

        /// <summary>
        /// ExactSpelling with the W suffix binds straight to the Unicode export, so FormInfo1.pName
        /// is passed as a wide string; level 1 means the struct is a FORM_INFO_1.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("winspool.Drv", EntryPoint = "AddFormW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool AddForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.I4)] int level, ref FormInfo1 form);

        /// <summary>
        /// Removes a form by name; callers discard the bool result, so a missing form is not
        /// treated as an error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("winspool.Drv", EntryPoint = "DeleteForm", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool DeleteForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.LPTStr)] string pName);

        /// <summary>
        /// Read right after a failed spooler call to put the numeric error code into exception
        /// messages.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("kernel32.dll", EntryPoint = "GetLastError", SetLastError = false, ExactSpelling = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern Int32 GetLastError();

        /// <summary>
        /// GDI device-context functions used only by the non-NT branch of AddCustomPaperSize, which
        /// creates a DC, resets it with a modified DEVMODE and deletes it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("GDI32.dll", EntryPoint = "CreateDC", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr CreateDC([MarshalAs(UnmanagedType.LPTStr)] string pDrive, [MarshalAs(UnmanagedType.LPTStr)] string pName, [MarshalAs(UnmanagedType.LPTStr)] string pOutput, ref structDevMode pDevMode);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("GDI32.dll", EntryPoint = "ResetDC", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr ResetDC(IntPtr hDC, ref structDevMode pDevMode);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("GDI32.dll", EntryPoint = "DeleteDC", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool DeleteDC(IntPtr hDC);

        /// <summary>
        /// Used with level 9, where the buffer holds a PRINTER_INFO_9 whose only member is a
        /// DEVMODE pointer, and command 0, which applies the data instead of issuing a control
        /// command.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "SetPrinterA", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        internal static extern bool SetPrinter(IntPtr hPrinter, [MarshalAs(UnmanagedType.I4)] int level, IntPtr pPrinter, [MarshalAs(UnmanagedType.I4)] int command);

        /// <summary>
        /// ANSI export, consistent with structDevMode's Ansi layout. With fMode 0 and null buffers
        /// it returns the DEVMODE size in bytes; with 2 it copies the current settings out; with 10
        /// it merges an input DEVMODE and writes the result back out; a negative return means
        /// failure.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        /// <summary>
        /// Called twice by each user: first with a null buffer and size 0 so dwNeeded reports the
        /// bytes required, then with a buffer of that size to receive the PRINTER_INFO_n structure
        /// for the given level.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "GetPrinterA", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetPrinter(IntPtr hPrinter, Int32 dwLevel, IntPtr pPrinter, Int32 dwBuf, out Int32 dwNeeded);

        /// <summary>
        /// Sends a message to one window, or to all top-level windows via HWND_BROADCAST, and gives
        /// up after the timeout instead of blocking indefinitely.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessageTimeout(IntPtr windowHandle, uint Msg, IntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        /// <summary>
        /// PRINTER_INFO_9 carries only a DEVMODE pointer; AddCustomPaperSize reads it, swaps in its
        /// own DEVMODE buffer and writes it back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PRINTER_INFO_9
        {
            public IntPtr pDevMode;
        };
        /// <summary>
        /// Values start at 1 and count upward, so JOB_CONTROL_CANCEL is 3; the enum is passed
        /// directly as SetJob's command argument.
        /// </summary>
        private enum JobCommand
        {
            /// <summary>暂停打印该工作。</summary>
            JOB_CONTROL_PAUSE = 1,
            /// <summary>恢复打印作业。</summary>
            JOB_CONTROL_RESUME,
            /// <summary>删除打印作业。</summary>
            JOB_CONTROL_CANCEL,
            /// <summary>重新启动打印作业。</summary>
            JOB_CONTROL_RESTART,
            /// <summary>删除打印作业。</summary>
            JOB_CONTROL_DELETE,
            /// <summary>发送SPL文件从后台打印程序到打印处理器依赖作业的数据类型。</summary>
            JOB_CONTROL_SENT_TO_PRINTER,
            /// <summary>预订的最后一页，打印工作连接到打印机。当假脱机最后一页的工作已经打印完毕，工作状态通知。此值仅在您实现一个自定义的进程上与本机支持打印机或者实现的后台打印程序。</summary>
            JOB_CONTROL_LAST_PAGE_EJECTED
        }
        /// <summary>
        /// Unicode layout of PRINTER_INFO_2; GetPrinterStatusInt, GetJobs and GetPrinters copy it
        /// out of unmanaged buffers with PtrToStructure, and EnumPrintersByFlag fills it field by
        /// field, so the member order must match the native structure exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PRINTER_INFO_2
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pServerName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pPrinterName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pShareName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pPortName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDriverName;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pComment;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pLocation;
            /// <summary>
            /// Left as a raw pointer into the spooler's buffer, which stops being valid once that
            /// buffer is freed.
            /// </summary>
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pSepFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pPrintProcessor;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDatatype;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public Int32 Attributes;
            public Int32 Priority;
            public Int32 DefaultPriority;
            public Int32 StartTime;
            public Int32 UntilTime;
            /// <summary>
            /// Printer status bit mask; GetPrinterStatusInt returns this value and GetPrinterStatus
            /// turns single values into text.
            /// </summary>
            public Int32 Status;
            /// <summary>
            /// Number of queued jobs; GetJobs passes it to EnumJobs as the job count to request.
            /// </summary>
            public Int32 cJobs;
            public Int32 AveragePPM;
        }

        /// <summary>
        /// Message and target used together in AddCustomPaperSize to tell all top-level windows
        /// that settings changed.
        /// </summary>
        const int WM_SETTINGCHANGE = 0x001A;
        const int HWND_BROADCAST = 0xffff;

        /// <summary>
        /// Overload taking the PrinterEnumFlags enum and unsigned sizes, used by
        /// EnumPrintersByFlag; the overload further down takes raw uint flags and int sizes and is
        /// used by GetPrinters.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumPrinters(PrinterEnumFlags Flags, String Name, UInt32 Level, IntPtr pPrinterEnum, UInt32 cbBuf, ref UInt32 pcbNeeded, ref UInt32 pcReturned);
        /// <summary>
        /// size is in characters on input and reports the required length on output; it returns
        /// false when no default printer exists or the buffer is too small.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref int size);
        /// <summary>
        /// Makes the named printer the user's default; SetPrinterToDefault discards the bool
        /// result.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool SetDefaultPrinter(String Name);
        /// <summary>
        /// Takes the first byte of a caller-owned buffer by ref, so a byte array can be passed as
        /// the output area; the return value is nonzero on success.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "EnumForms")]
        internal static extern int EnumFormsA(IntPtr hPrinter, int Level, ref byte pForm, int cbBuf, ref int pcbNeeded,
     ref int pcReturned);

        /// <summary>
        /// Header for printer change notification options; Count says how many
        /// PRINTER_NOTIFY_OPTIONS_TYPE entries pTypes points to.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PRINTER_NOTIFY_OPTIONS
        {
            public uint Version;
            public uint Flags;
            public uint Count;
            public IntPtr pTypes;
        }
        /// <summary>
        /// Selects one notification type and, through pFields and Count, the list of 16-bit field
        /// identifiers wanted for it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PRINTER_NOTIFY_OPTIONS_TYPE
        {
            public Int16 Type;
            public Int16 Reserved0;
            public uint Reserved1;
            public uint Reserved2;
            public uint Count;
            public IntPtr pFields;
        }
        /// <summary>
        /// PRINTER_CHANGE_JOB covers bits 8 through 15; PRINTER_CHANGE_DELETE_JOB at 0x400 is one
        /// of those bits, so a change value ANDed with the second constant tests for deletions
        /// alone.
        /// </summary>
        public const uint PRINTER_CHANGE_JOB = 0x0000FF00;
        public const uint PRINTER_CHANGE_DELETE_JOB = 0x00000400;
        /// <summary>
        /// Job field identifiers that can be listed in a notify options type's pFields array.
        /// </summary>
        public const short JOB_NOTIFY_FIELD_STATUS = 10;
	    public const short JOB_NOTIFY_FIELD_STATUS_STRING = 11; 
	    public const short JOB_NOTIFY_FIELD_DOCUMENT       = 13; 
	    public const short JOB_NOTIFY_FIELD_SUBMITTED      = 16; 
	    public const short JOB_NOTIFY_FIELD_TOTAL_PAGES     = 20; 
	    public const short JOB_NOTIFY_FIELD_PAGES_PRINTED   = 21; 



        /// <summary>
        /// Ansi charset, matching JOB_INFO_1's default ANSI string marshalling; used by GetAJob
        /// with the same size-query-then-fill pattern as GetPrinter.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Ansi)]
        public static extern bool GetJob(IntPtr hPrinter, uint JobId, uint level, IntPtr pPrinterEnum, uint cbBuf, out uint pcbNeeded);

        /// <summary>
        /// Same spooler export as the overload above, with int-sized buffer arguments for
        /// GetPrinters.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumPrinters(uint Flags, string Name, int Level, IntPtr pPrinterEnum, int cbBuf, ref int pcbNeeded, ref int pcReturned);
        /// <summary>
        /// Result header filled by FindNextPrinterChangeNotification; Count gives how many data
        /// entries were reported.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PRINTER_NOTIFY_INFO
        {
            public uint Version;
            public uint Flags;
            public uint Count;
            public IntPtr aData;
        }

        /// <summary>
        /// Change-notification functions: FindFirst returns a waitable handle for use with
        /// WaitForSingleObject or WaitForMultipleObjects, FindNext reads what changed,
        /// FreePrinterNotifyInfo releases the info block FindNext returned, and FindClose ends the
        /// watch.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool FindNextPrinterChangeNotification(IntPtr hChange, out UInt32 pdwChange, ref PRINTER_NOTIFY_OPTIONS pPrinterNotifyOptions, out IntPtr ppPrinterNotifyInfo);
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool FindClosePrinterChangeNotification(IntPtr hChange);
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool FreePrinterNotifyInfo(IntPtr pPrinterNotifyInfo);
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr FindFirstPrinterChangeNotification(IntPtr hPrinter, UInt32 fdwFlags, uint fdwOptions, ref PRINTER_NOTIFY_OPTIONS pPrinterNotifyOptions);
        /// <summary>
        /// Kernel wait and event helpers that pair with the notification handle;
        /// WaitForSingleObject returns when the handle is signalled or the timeout in milliseconds
        /// elapses.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt32 WaitForMultipleObjects(UInt32 nCount, IntPtr[] lpHandles, Boolean bWaitAll, UInt32 dwMilliseconds);
        [DllImport("kernel32", SetLastError = true)]
        public static extern int WaitForSingleObject(IntPtr handle, int milliseconds);
        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        [DllImport("kernel32.dll")]
        public static extern bool ResetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll")]
        public static extern bool SetEvent(IntPtr hEvent);

        /// <summary>
        /// Releases kernel handles such as events made by CreateEvent; printer handles go through
        /// ClosePrinter instead.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// No CharSet is given, so the default Ansi setting binds to the ANSI export, consistent
        /// with JOB_INFO_1's default string marshalling; level 1 fills an array of JOB_INFO_1.
        /// </summary>
        [DllImport("winspool.Drv", SetLastError = true)]
        static extern bool EnumJobs(IntPtr Printer, Int32 FirstJob, Int32 NoJobs, Int32 Level, IntPtr Job, Int32 Buf, out Int32 Needed, out Int32 Return);
        /// <summary>
        /// Level 0 with a null Job pointer sends only the Command; CancelJob uses it with
        /// JOB_CONTROL_CANCEL.
        /// </summary>
        [DllImport("winspool.Drv", SetLastError = true)]
        private static extern bool SetJob(IntPtr Printer, UInt32 JobId, UInt32 Level, IntPtr Job, JobCommand Command);


        /// <summary>
        /// Managed image of the native JOB_INFO_1, read straight out of EnumJobs and GetJob
        /// buffers; its strings use the default ANSI marshalling.
        /// </summary>
        public struct JOB_INFO_1
        {
            public UInt32 JobId;
            public string PrinterName;
            public string MachineName;
            public string UserName;
            public string Document;
            /// <summary>
            /// These private fields are never read but still occupy their slots, so the fields
            /// after them keep their native offsets.
            /// </summary>
            string Datatype;
            string Status1;
            /// <summary>
            /// The job's status bit mask, the input GetJobStatus expects.
            /// </summary>
            public UInt32 Status2;
            Int32 Priority;
            public UInt32 Position;
            public UInt32 TotalPages;
            public UInt32 PagesPrinted;
            /// <summary>
            /// Embedded inline rather than as a pointer, so the struct size includes all eight
            /// 16-bit fields.
            /// </summary>
            public SYSTEMTIME Submitted;
        }
        /// <summary>
        /// Managed image of the native JOB_INFO_2 layout in the same field order, including the raw
        /// DEVMODE and security descriptor pointers.
        /// </summary>
        public struct JOB_INFO_2
        {
            public UInt32 JobId;
            public string PrinterName;
            public string MachineName;
            public string UserName;
            public string Document;
            public string NotifyName;
            public string Datatype;
            public string PrintProcessor;
            public string Parameters;
            public string DriverName;
            public IntPtr DevMode;
            public string Status1;
            public IntPtr SecurityDescriptor;
            public UInt32 Status2;
            public UInt32 Priority;
            public UInt32 Position;
            public UInt32 StartTime;
            public UInt32 UntilTime;
            public UInt32 TotalPages;
            public UInt32 Size;
            public SYSTEMTIME Submitted;
            public UInt32 Time;
            public UInt32 PagesPrinted;
        }

        /// <summary>
        /// Bit flags that combine within a job status value; GetJobStatus tests each one with a
        /// bitwise AND, so several can apply at once, and each Description attribute holds a
        /// readable label.
        /// </summary>
        public enum Job_Status : uint
        {
            /// <summary>PAUSED：暂停</summary>
            [Description("PAUSED：暂停")]
            JOB_STATUS_PAUSED = 0x00000001,
            /// <summary>ERROR：错误</summary>
            [Description("ERROR：错误")]
            JOB_STATUS_ERROR = 0x00000002,
            /// <summary>DELETING：正在删除</summary>
            [Description("DELETING：正在删除")]
            JOB_STATUS_DELETING = 0x00000004,
            /// <summary>SPOOLING：假脱机</summary>
            [Description("SPOOLING：假脱机")]
            JOB_STATUS_SPOOLING = 0x00000008,
            /// <summary>PRINTING：正在打印</summary>
            [Description("PRINTING：正在打印")]
            JOB_STATUS_PRINTING = 0x00000010,
            /// <summary>OFFLINE：打印机离线</summary>
            [Description("OFFLINE：打印机离线")]
            JOB_STATUS_OFFLINE = 0x00000020,
            /// <summary>PAPEROUT：缺纸</summary>
            [Description("PAPEROUT：缺纸")]
            JOB_STATUS_PAPEROUT = 0x00000040,
            /// <summary>PRINTED：打印了</summary>
            [Description("PRINTED：打印了")]
            JOB_STATUS_PRINTED = 0x00000080,
            /// <summary>DELETED：删除了</summary>
            [Description("DELETED：删除了")]
            JOB_STATUS_DELETED = 0x00000100,
            /// <summary>BLOCKED_DEVQ：无法打印，驱动有问题</summary>
            [Description("BLOCKED_DEVQ：无法打印，驱动有问题")]
            JOB_STATUS_BLOCKED_DEVQ = 0x00000200,
            /// <summary>INTERVENTION：用户干预</summary>
            [Description("INTERVENTION：用户干预")]
            JOB_STATUS_USER_INTERVENTION = 0x00000400,
            /// <summary>RESTART：重新打印</summary>
            [Description("RESTART：重新打印")]
            JOB_STATUS_RESTART = 0x00000800,
            /// <summary>COMPLETE：发送到打印机完毕，但还未打印</summary>
            [Description("COMPLETE：发送到打印机完毕，但还未打印")]
            JOB_STATUS_COMPLETE = 0x00001000
        }

        /// <summary>
        /// Overlapping offsets reproduce the native union: at offset 12 the data is either adwData1
        /// or a buffer length cbBuf, and at 16 either adwData2 or a buffer pointer pBuf, depending
        /// on the field being reported.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct PRINTER_NOTIFY_INFO_DATA
        {
            [FieldOffset(0)]
            public Int16 Type;
            [FieldOffset(2)]
            public Int16 Field;
            [FieldOffset(4)]
            public UInt32 Reserved;
            [FieldOffset(8)]
            public UInt32 Id;
            [FieldOffset(12)]
            public UInt32 adwData1;
            [FieldOffset(16)]
            public UInt32 adwData2;
            [FieldOffset(12)]
            public UInt32 cbBuf;
            [FieldOffset(16)]
            public IntPtr pBuf;


        }
        /// <summary>
        /// Flag values for SendMessageTimeout; AddCustomPaperSize uses SMTO_NORMAL with a 1000 ms
        /// timeout.
        /// </summary>
        [Flags]
        internal enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        }
        /// <summary>
        /// 打印机参数枚举
        /// </summary>
        [Flags]
        internal enum PrinterEnumFlags
        {
            /// <summary>A reserved value; must be PRINTER_ENUM_DEFAULT. </summary>
            PRINTER_ENUM_DEFAULT = 0x00000001,
            /// <summary>The function enumerates the printer object local to a process. pName must be NULL. </summary>
            PRINTER_ENUM_LOCAL = 0x00000002,
            /// <summary>The function enumerates the network printers to which the user has made connections. pName is ignored; should be NULL. </summary>
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
            /// <summary>The function enumerates the printer objects that the user has marked as favorites. pName is ignored; should be NULL. </summary>
            PRINTER_ENUM_FAVORITE = 0x00000004,
            /// <summary>For information about the available printer object protocols, see "Name Parameters" in Remarks.</summary>
            PRINTER_ENUM_NAME = 0x00000008,
            /// <summary>The function enumerates stations, beginning with a parent level object, followed by a primary network printer for machine MachineName (Windows NT/2000/XP:  The current machine if the MachineName parameter is NULL). To enumerate all machines on which the remote printers are located, call the EnumPrinters function with the name parameter pointing to the server name. To enumerate a specified machine, pass a pointer to the machine name as the name parameter. </summary>
            PRINTER_ENUM_REMOTE = 0x00000010,
            /// <summary>The function enumerates shared printer objects. This flag must be combined with the PRINTER_ENUM_LOCAL flag. This flag has no effect on Windows Me/98/95. </summary>
            PRINTER_ENUM_SHARED = 0x00000020,
            /// <summary>The function enumerates network printers. </summary>
            PRINTER_ENUM_NETWORK = 0x00000040,
            /// <summary>The function enumerates print servers installed locally. This is a special enumeration mode and does not enumerate any printer objects. For EnumPrinters to return the list of available print servers, the pName parameter must be NULL. If pName is not NULL, the function will ignore the PRINTER_ENUM_LOCAL flag. For the PRINTER_ENUM_LOCAL flag to be interpreted as an enumeration of local print servers, the name parameter must be NULL and the PRINTER_ENUM_NAME flag cannot be set. (Windows NT/2000/XP:  Effective in Windows XP and Windows Server 2003.) </summary>
            PRINTER_ENUM_EXPAND = 0x00004000,
            /// <summary>The function enumerates the container objects that the user can view. A container object is an explicitly created hierarchical object that represents a user-defined grouping of connections or print objects. Container objects are not preceded by a parent object and are not a member of a parent container. This flag is valid only when pName is NULL. </summary>
            PRINTER_ENUM_CONTAINER = 0x00008000,
            /// <summary>Level 1: Only icon one is enumerated.</summary>
            PRINTER_ENUM_ICONMASK = 0x00ff0000,
            /// <summary>Windows Me/98/95:  Level 1: Icon two is enumerated.</summary>
            PRINTER_ENUM_ICON1 = 0x00010000,
            /// <summary>Windows Me/98/95:  Level 1: Icon three is enumerated.</summary>
            PRINTER_ENUM_ICON2 = 0x00020000,
            /// <summary>Windows Me/98/95:  Level 1: Icon four is enumerated.</summary>
            PRINTER_ENUM_ICON3 = 0x00040000,
            /// <summary>Windows Me/98/95:  Level 1: Icon five is enumerated.</summary>
            PRINTER_ENUM_ICON4 = 0x00080000,
            /// <summary>Windows Me/98/95:  Level 1: Icon six is enumerated.</summary>
            PRINTER_ENUM_ICON5 = 0x00100000,
            /// <summary>Windows Me/98/95:  Level 1: Icon seven is enumerated.</summary>
            PRINTER_ENUM_ICON6 = 0x00200000,
            /// <summary>Windows Me/98/95:  Level 1: Icon eight is enumerated.</summary>
            PRINTER_ENUM_ICON7 = 0x00400000,
            /// <summary>Windows Me/98/95:  Level 1: Icon nine is enumerated.</summary>
            PRINTER_ENUM_ICON8 = 0x00800000,
            /// <summary>Windows Me/98/95:  The function enumerates other printer objects in the hierarchy whose flags include the PRINTER_ENUM_HIDE flag. Exclude this flag when enumerating printer objects to be displayed to the user. </summary>
            PRINTER_ENUM_HIDE = 0x01000000
        }
        /// <summary>
        /// 打印机状态
        /// </summary>
        [Flags]
        internal enum PrinterStatus
        {
            /// <summary>
            /// 打印机忙碌
            /// </summary>
            PRINTER_STATUS_BUSY = 0x00000200,
            /// <summary>
            /// 打印机门打开
            /// </summary>
            PRINTER_STATUS_DOOR_OPEN = 0x00400000,
            /// <summary>
            /// 打印机故障
            /// </summary>
            PRINTER_STATUS_ERROR = 0x00000002,
            /// <summary>
            /// 打印机初始化中
            /// </summary>
            PRINTER_STATUS_INITIALIZING = 0x00008000,
            /// <summary>
            /// 打印机输入/输出操作中
            /// </summary>
            PRINTER_STATUS_IO_ACTIVE = 0x00000100,
            /// <summary>
            /// 打印机人工送纸
            /// </summary>
            PRINTER_STATUS_MANUAL_FEED = 0x00000020,
            /// <summary>
            /// 打印机无墨
            /// </summary>
            PRINTER_STATUS_NO_TONER = 0x00040000,
            /// <summary>
            /// 打印机不可用
            /// </summary>
            PRINTER_STATUS_NOT_AVAILABLE = 0x00001000,
            /// <summary>
            /// 打印机脱机
            /// </summary>
            PRINTER_STATUS_OFFLINE = 0x00000080,
            /// <summary>
            /// 打印机内存溢出
            /// </summary>
            PRINTER_STATUS_OUT_OF_MEMORY = 0x00200000,
            /// <summary>
            /// 打印机输出口满
            /// </summary>
            PRINTER_STATUS_OUTPUT_BIN_FULL = 0x00000800,
            /// <summary>
            /// 打印机当前页无法打印
            /// </summary>
            PRINTER_STATUS_PAGE_PUNT = 0x00080000,
            /// <summary>
            /// 打印机卡住
            /// </summary>
            PRINTER_STATUS_PAPER_JAM = 0x00000008,
            /// <summary>
            /// 打印机缺纸
            /// </summary>
            PRINTER_STATUS_PAPER_OUT = 0x00000010,
            /// <summary>
            /// 打印机缺纸
            /// </summary>
            PRINTER_STATUS_PAPER_PROBLEM = 0x00000040,
            /// <summary>
            /// 打印机暂停
            /// </summary>
            PRINTER_STATUS_PAUSED = 0x00000001,
            /// <summary>
            /// 打印机删除中
            /// </summary>
            PRINTER_STATUS_PENDING_DELETION = 0x00000004,
            /// <summary>
            /// 打印机打印中
            /// </summary>
            PRINTER_STATUS_PRINTING = 0x00000400,
            /// <summary>
            /// 打印机处理中
            /// </summary>
            PRINTER_STATUS_PROCESSING = 0x00004000,
            /// <summary>
            /// 打印机墨粉不足
            /// </summary>
            PRINTER_STATUS_TONER_LOW = 0x00020000,
            /// <summary>
            /// 打印机需干预（处理）
            /// </summary>
            PRINTER_STATUS_USER_INTERVENTION = 0x00100000,
            /// <summary>
            /// 打印机等待
            /// </summary>
            PRINTER_STATUS_WAITING = 0x20000000,
            /// <summary>
            /// 打印机预热中
            /// </summary>
            PRINTER_STATUS_WARMING_UP = 0x00010000
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// 构造函数（私有的，表示不允许创建对象）
        /// </summary>        
        private PrinterAPI()
        {
        }

        /// <summary>
        /// 获取指定打印机的当前状态
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <returns>代表状态的整数</returns>
        internal static Int32 GetPrinterStatusInt(string PrinterName)
        {
            // Result codes: -1 when the printer cannot be opened, 0 when it opens but no
            // PRINTER_INFO_2 could be read, otherwise the Status bit mask.
            Int32 pStatus = -1;

            IntPtr hPrinter;
            // An all-default defaults struct requests no particular access, which is enough for
            // reading printer information.
            structPrinterDefaults pd = new structPrinterDefaults();
            if (OpenPrinter(PrinterName, out hPrinter, ref pd))
            {
                Int32 dwNeeded = 0;
                pStatus = 0;

                // Size query: with a null buffer and size 0 the call reports only the bytes needed
                // for PRINTER_INFO_2 in dwNeeded.
                bool success = GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out dwNeeded);

                if (dwNeeded > 0)
                {
                    // The buffer also holds the strings the structure points to, so it has to stay
                    // allocated until PtrToStructure has copied them.
                    IntPtr buf = Marshal.AllocHGlobal(dwNeeded);
                    success = GetPrinter(hPrinter, 2, buf, dwNeeded, out dwNeeded);
                    if (success)
                    {
                        PRINTER_INFO_2 pi2 = new PRINTER_INFO_2();
                        pi2 = (PRINTER_INFO_2)Marshal.PtrToStructure(buf, typeof(PRINTER_INFO_2));
                        // The Status bits are copied before the buffer is freed two lines below.
                        pStatus = Convert.ToInt32(pi2.Status);
                    }
                    Marshal.FreeHGlobal(buf);
                }
                // Runs only when OpenPrinter succeeded; the handle is not closed if an exception
                // is thrown inside this block.
                ClosePrinter(hPrinter);
            }

            return pStatus;
        }

        internal static PRINTER_INFO_2[] EnumPrintersByFlag(PrinterEnumFlags Flags)
        {
            UInt32 cbNeeded = 0;
            UInt32 cReturned = 0;
            // Size query with a null buffer; cbNeeded receives the bytes needed for all
            // PRINTER_INFO_2 entries plus their strings.
            bool success = EnumPrinters(PrinterEnumFlags.PRINTER_ENUM_LOCAL, null, 2, IntPtr.Zero, 0, ref cbNeeded, ref cReturned);
            IntPtr ptr = Marshal.AllocHGlobal((int)cbNeeded);
            success = EnumPrinters(PrinterEnumFlags.PRINTER_ENUM_LOCAL, null, 2, ptr, cbNeeded, ref cbNeeded, ref cReturned);
            if (success)
            {
                PRINTER_INFO_2[] pInfo = new PRINTER_INFO_2[cReturned];
                // The walk reads the buffer as consecutive 4-byte fields: 21 fields per entry, 84
                // bytes, so entry 1 starts at offset 84 and entry 2 at 168, with o carried across
                // entries.
                Int32 o = ptr.ToInt32();
                for (int i = 0; i < cReturned; i++)
                {
                    // Each string field is a pointer into the same buffer; it is read first and
                    // then turned into a managed string so the result no longer depends on the
                    // buffer.
                    pInfo[i].pServerName = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pPrinterName = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pShareName = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pPortName = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pDriverName = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pComment = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pLocation = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    // The DEVMODE pointer is kept raw and refers into ptr, which is freed before
                    // the array is returned.
                    pInfo[i].pDevMode = Marshal.ReadIntPtr(new IntPtr(o));
                    o += 4;
                    pInfo[i].pSepFile = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pPrintProcessor = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pDatatype = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pParameters = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(new IntPtr(o)));
                    o += 4;
                    pInfo[i].pSecurityDescriptor = Marshal.ReadIntPtr(new IntPtr(o));
                    o += 4;
                    pInfo[i].Attributes = (int)Marshal.ReadIntPtr(new IntPtr(o));
                    o += 4;
                    pInfo[i].Priority = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].DefaultPriority = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].StartTime = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].UntilTime = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].Status = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].cJobs = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                    pInfo[i].AveragePPM = Marshal.ReadInt32(new IntPtr(o));
                    o += 4;
                }
                // Freed only after every string has been copied out, since the entries point into
                // this allocation.
                Marshal.FreeHGlobal(ptr);
                return pInfo;
            }
            else
            {
                // A failed enumeration yields an empty array, not null, so callers can loop over
                // the result without a null check.
                return new PrinterAPI.PRINTER_INFO_2[0];
            }
        }
        /// <summary>
        /// 获取指定打印机的当前状态
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <returns>表示状态的字符串</returns>
        public static string GetPrinterStatus(string PrinterName)
        {
            // Only an exact single-bit value, or 0, hits a specific case; a mask such as 0x480
            // (offline and printing together) and the -1 from a failed open both fall through to
            // the unknown-status text.
            Int32 intPrinterStatus = GetPrinterStatusInt(PrinterName);
            string PrinterStatus = string.Empty;

            switch (intPrinterStatus)
            {
                // 0 means the printer was opened and reported no status bits set.
                case 0:
                    PrinterStatus = "准备就绪（Ready）";
                    break;
                case 0x00000200:
                    PrinterStatus = "忙(Busy）";
                    break;
                case 0x00400000:
                    PrinterStatus = "门被打开（Printer Door Open）";
                    break;
                case 0x00000002:
                    PrinterStatus = "错误(Printer Error）";
                    break;
                case 0x00008000:
                    PrinterStatus = "正在初始化(Initializing）";
                    break;
                case 0x00000100:
                    PrinterStatus = "正在输入或输出（I/O Active）";
                    break;
                case 0x00000020:
                    PrinterStatus = "手工送纸（Manual Feed）";
                    break;
                case 0x00040000:
                    PrinterStatus = "无墨粉（No Toner）";
                    break;
                case 0x00001000:
                    PrinterStatus = "不可用（Not Available）";
                    break;
                case 0x00000080:
                    PrinterStatus = "脱机（Off Line）";
                    break;
                case 0x00200000:
                    PrinterStatus = "内存溢出（Out of Memory）";
                    break;
                case 0x00000800:
                    PrinterStatus = "输出口已满（Output Bin Full）";
                    break;
                case 0x00080000:
                    PrinterStatus = "当前页无法打印（Page Punt）";
                    break;
                case 0x00000008:
                    PrinterStatus = "塞纸（Paper Jam）";
                    break;
                case 0x00000010:
                    PrinterStatus = "打印纸用完（Paper Out）";
                    break;
                case 0x00000040:
                    PrinterStatus = "纸张问题（Page Problem）";
                    break;
                case 0x00000001:
                    PrinterStatus = "暂停（Paused）";
                    break;
                case 0x00000004:
                    PrinterStatus = "正在删除（Pending Deletion）";
                    break;
                case 0x00000400:
                    PrinterStatus = "正在打印（Printing）";
                    break;
                case 0x00004000:
                    PrinterStatus = "正在处理（Processing）";
                    break;
                case 0x00020000:
                    PrinterStatus = "墨粉不足（Toner Low）";
                    break;
                // The decimal forms in these trailing comments are the same hexadecimal values.
                case 0x00100000: //1048576
                    PrinterStatus = "需要用户干预（User Intervention）";
                    break;
                case 0x20000000: //536870912
                    PrinterStatus = "等待（Waiting）";
                    break;
                case 0x00010000:
                    PrinterStatus = "正在准备（Warming Up）";
                    break;
                default:
                    PrinterStatus = "未知状态（Unknown Status）";
                    break;
            }

            return PrinterStatus;
        }

        /// <summary>
        /// 删除打印机的自定义纸张
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <param name="PaperName">要删除的自定义纸张名称</param>
        public static void DeleteCustomPaperSize(string PrinterName, string PaperName)
        {
            // Requests maintain and administer rights, which deleting a form needs; a plain
            // default struct would not ask for them.
            structPrinterDefaults pd = new structPrinterDefaults();
            pd.pDatatype = null;
            pd.pDevMode = IntPtr.Zero;
            pd.DesiredAccess = 0x00000004/* Maintain printer */ | 0x00000008 /* Administer Printer */;

            //获得打印机权限
            IntPtr hPrinter = IntPtr.Zero;
            if (OpenPrinter(PrinterName, out hPrinter, ref pd))
            {
                try
                {
                    // The bool result is discarded and the empty catch swallows exceptions, so the
                    // caller cannot tell whether the form existed or was removed.
                    DeleteForm(hPrinter, PaperName);
                    ClosePrinter(hPrinter);
                }
                catch { }
            }
        }

        /// <summary>
        /// 添加新的自定义纸张
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <param name="PaperName">要添加的自定义纸张名称</param>
        /// <param name="WidthInMm">纸张宽度（mm）</param>
        /// <param name="HeightInMm">纸张高度（mm）</param>
        public static void AddCustomPaperSize(string PrinterName, string PaperName, float WidthInMm, float HeightInMm)
        {
            // Picks between two strategies: on the NT family the form is registered with the
            // spooler and made the default; otherwise a DEVMODE with a user paper size is applied
            // to a device context.
            if (PlatformID.Win32NT == Environment.OSVersion.Platform)
            {
                structPrinterDefaults pd = new structPrinterDefaults();
                pd.pDatatype = null;
                pd.pDevMode = IntPtr.Zero;
                pd.DesiredAccess = 0x00000004/* Maintain printer */ | 0x00000008 /* Administer Printer */;

                //获得打印机权限
                IntPtr hPrinter = IntPtr.Zero;
                // A failed open throws an ApplicationException containing GetLastError's code,
                // from the else branch further down.
                if (OpenPrinter(PrinterName, out hPrinter, ref pd))
                {
                    try
                    {
                        //删除指定的自定义纸张
                        DeleteForm(hPrinter, PaperName);

                        FormInfo1 formInfo = new FormInfo1();

                        /*
                        Flags must be 0.
                        pName, pName points to a null-terminated string that contains the name of the form. Examples of form names include Letter, A4, Legal+, and Env #10. See Remarks for more information.
                        Size, a SIZEL structure that contains the width and height, in thousandths of millimeters, of the form.
                        ImageableArea, a RECTL structure that specifies the offset of the printable area of the form from the upper-left corner of the physical page. The coordinates are specified in thousandths of a millimeter, and they are relative to the upper-left corner of the physical page. The right side of the printable area is computed as the width of the form minus ImageableArea.right. The bottom of the area is computed as the height of the form minus ImageableArea.bottom. 
                        Note  The dimensions of the form cannot be changed by calling AddForm.
                        */
                        formInfo.Flags = 0;
                        formInfo.pName = PaperName;
                        // Millimetres become thousandths of a millimetre, so 80 mm wide and 297 mm
                        // high give 80000 by 297000; the cast drops any fraction below one
                        // thousandth.
                        formInfo.Size.width = (int)(WidthInMm * 1000);                        
                        formInfo.Size.height = (int)(HeightInMm * 1000);
                        formInfo.ImageableArea.left = 0;
                        // right and bottom equal the full width and height, which is what the
                        // ImageableArea values become for this form.
                        formInfo.ImageableArea.right = formInfo.Size.width;
                        formInfo.ImageableArea.top = 0;
                        formInfo.ImageableArea.bottom = formInfo.Size.height;

                        // Level 1 matches the FormInfo1 layout; a failure throws with the paper
                        // name, the printer name and the error code, the format string placing the
                        // printer name {1} before the paper name {0}.
                        if (!AddForm(hPrinter, 1, ref formInfo))
                        {
                            //调用API出错，抛出异常
                            StringBuilder strBuilder = new StringBuilder();
                            strBuilder.AppendFormat("向打印机 {1} 添加自定义纸张 {0} 失败！错误代号：{2}", PaperName, PrinterName, GetLastError());
                            throw new ApplicationException(strBuilder.ToString());
                        }

                        //将新纸张设为打印机的默认纸张
                        structDevMode devMode = new structDevMode();
                        IntPtr pPrinterInfo, pDummy;
                        PRINTER_INFO_9 printerInfo;
                        printerInfo.pDevMode = IntPtr.Zero;
                        int bytesNeeded, bytesReturned;

                        // First DocumentProperties call with fMode 0 and null buffers only returns
                        // the byte size the driver's DEVMODE needs, driver-private data included.
                        int sizeOfDevMode = DocumentProperties(IntPtr.Zero, hPrinter, PrinterName, IntPtr.Zero, IntPtr.Zero, 0);
                        if (sizeOfDevMode < 0)
                        {
                            throw new ApplicationException("无法取得DEVMODE结构的大小！");
                        }

                        // Allocates the reported size plus 100 bytes and receives the printer's
                        // current DEVMODE into it with DM_OUT_BUFFER.
                        IntPtr pDevMode = Marshal.AllocCoTaskMem(sizeOfDevMode + 100);
                        int result = DocumentProperties(IntPtr.Zero, hPrinter, PrinterName, pDevMode, IntPtr.Zero, 2 /* DM_OUT_BUFFER */);
                        if (result < 0)
                        {
                            throw new ApplicationException("无法获得DEVMODE结构！");
                        }

                        // Only the public DEVMODE part is copied into the managed struct; any
                        // driver-private bytes after it stay in the buffer untouched.
                        devMode = (structDevMode)Marshal.PtrToStructure(pDevMode, typeof(structDevMode));
                        // Assigning rather than ORing leaves DM_FORMNAME as the only flagged
                        // field, so the merge below changes just the form name and keeps the other
                        // current settings.
                        devMode.dmFields = 0x10000; // DM_FORMNAME
                        devMode.dmFormName = PaperName;
                        // Writes the edited public part back over the start of the same buffer,
                        // keeping the driver data that follows it.
                        Marshal.StructureToPtr(devMode, pDevMode, true);

                        // Mode 10 both reads the edited DEVMODE from and writes the
                        // driver-validated result into the same buffer, which is then installed
                        // below.
                        result = DocumentProperties(IntPtr.Zero, hPrinter, PrinterName, pDevMode, pDevMode, 10 /* DM_IN_BUFFER | DM_OUT_BUFFER */);
                        if (result < 0)
                        {
                            throw new ApplicationException("无法为打印机设定打印方向！");
                        }

                        // Level 9 size query; a zero byte count is treated as failure because the
                        // fill call below could not succeed with it.
                        GetPrinter(hPrinter, 9, IntPtr.Zero, 0, out bytesNeeded);
                        if (bytesNeeded == 0)
                        {
                            throw new ApplicationException("调用GetPrinter方法失败！");
                        }

                        pPrinterInfo = Marshal.AllocCoTaskMem(bytesNeeded + 100);
                        bool success = GetPrinter(hPrinter, 9, pPrinterInfo, bytesNeeded, out bytesReturned);
                        if (!success)
                        {
                            throw new ApplicationException("调用GetPrinter方法失败！");
                        }

                        // Replaces the DEVMODE pointer in PRINTER_INFO_9 with the buffer just
                        // edited, then writes the struct back so SetPrinter receives it.
                        printerInfo = (PRINTER_INFO_9)Marshal.PtrToStructure(pPrinterInfo, typeof(PRINTER_INFO_9));
                        printerInfo.pDevMode = pDevMode;
                        Marshal.StructureToPtr(printerInfo, pPrinterInfo, true);

                        // Level 9 with command 0 stores the DEVMODE as the default settings for
                        // this printer; failure raises a Win32Exception carrying
                        // GetLastWin32Error's code.
                        success = SetPrinter(hPrinter, 9, pPrinterInfo, 0);
                        if (!success)
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "调用SetPrinter方法失败，无法进行打印机设置！");
                        }

                        //通知系统打印机设置已更改
                        SendMessageTimeout(new IntPtr(HWND_BROADCAST), WM_SETTINGCHANGE, IntPtr.Zero, IntPtr.Zero, SendMessageTimeoutFlags.SMTO_NORMAL, 1000, out pDummy);
                    }
                    finally
                    {
                        // The finally closes the handle on every path through the try, including
                        // each throw above.
                        ClosePrinter(hPrinter);
                    }
                }
                else
                {
                    StringBuilder sbErr = new StringBuilder();
                    sbErr.AppendFormat("无法打开打印机{0}, 错误代号: {1}", PrinterName, GetLastError());
                    throw new ApplicationException(sbErr.ToString());
                }
            }
            else
            {
                structDevMode DevMode = new structDevMode();
                // Creates a device context for the printer with an all-default DEVMODE, which is
                // then edited and applied through ResetDC.
                IntPtr hdc = CreateDC(null, PrinterName, null, ref DevMode);
                if (hdc != IntPtr.Zero)
                {
                    // Marks size, length and width as the valid fields so the driver reads the
                    // user-defined dimensions set below.
                    DevMode.dmFields = 0x00000002 | 0x00000004 | 0x00000008; // DM_PAPERSIZE | DM_PAPERLENGTH | DM_PAPERWIDTH
                    DevMode.dmPaperSize = 256; // DMPAPER_USER = 256;
                    DevMode.dmPaperWidth = (short)(WidthInMm * 1000);
                    DevMode.dmPaperLength = (short)(HeightInMm * 1000);

                    // Applies the edited DEVMODE to the DC, after which the DC is deleted; no
                    // error is reported from this branch.
                    ResetDC(hdc, ref DevMode);

                    DeleteDC(hdc);
                }
            }
        }

        /// <summary>
        /// 取得打印机列表
        /// </summary>
        /// <returns></returns>
        public static System.Collections.ArrayList GetPrinterList()
        {
            System.Collections.ArrayList arrList = new System.Collections.ArrayList();
            // Each name is taken from PRINTER_INFO_2.pPrinterName; a failed enumeration gives an
            // empty array and so an empty list.
            PRINTER_INFO_2[] pInfo = EnumPrintersByFlag(PrinterEnumFlags.PRINTER_ENUM_LOCAL);
            for (int i = 0; i < pInfo.Length; i++)
            {
                arrList.Add(pInfo[i].pPrinterName);
            }
            return arrList;
        }

        /// <summary>
        /// 取得默认打印机
        /// </summary>
        /// <returns>默认打印机名称</returns>
        public static string GetDeaultPrinterName()
        {
            // 256 characters of room; i carries the capacity in and the required length back out.
            StringBuilder str = new StringBuilder(256);
            int i = str.Capacity;
            if (GetDefaultPrinter(str, ref i))
            {
                return str.ToString();
            }
            else
            {
                // Returned both when there is no default printer and when the name does not fit
                // the buffer.
                return string.Empty;
            }
        }

        /// <summary>
        /// 将指定打印机设置成默认打印机
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        public static void SetPrinterToDefault(string PrinterName)
        {
            // The bool result is discarded, so the caller cannot tell whether the change took
            // effect.
            SetDefaultPrinter(PrinterName);
        }

        /// <summary>
        /// 验证指定打印机是否已连接
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <returns>True:已连接False:未连接</returns>
        public static bool PrinterInList(string PrinterName)
        {
            bool flag = false;
            System.Collections.ArrayList arrList = GetPrinterList();
            for (int i = 0; i < arrList.Count; i++)
            {
                // Comparison is ordinal and case-sensitive, so "HP" does not match "hp"; only
                // names from GetPrinterList are checked.
                if (PrinterName == arrList[i].ToString())
                {
                    flag = true;
                    break;
                }
            }
            // Clearing and nulling the local list does not affect the returned flag.
            arrList.Clear();
            arrList = null;
            return flag;
        }

        /// <summary>
        /// 判断指定打印机是否有报表纸大小
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <param name="PaperName">报表纸大小名称</param>
        /// <returns>True:有False:没有</returns>
        public static bool FormInPrinter(string PrinterName, string PaperName)
        {
            bool flag = false;
            // Uses System.Drawing printing, which reads the printer's paper sizes through its own
            // driver query rather than the P/Invoke calls above.
            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            pd.PrinterSettings.PrinterName = PrinterName;
            foreach (System.Drawing.Printing.PaperSize paperSize in pd.PrinterSettings.PaperSizes)
            {
                // Exact, case-sensitive match on the paper's display name; the first match ends
                // the search.
                if (paperSize.PaperName == PaperName)
                {
                    flag = true;
                    break;
                }
            }
            pd.Dispose();
            return flag;
        }

        /// <summary>
        /// 判断指定打印机报表纸大小是否符合设计报表的纸张大小
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
        /// <param name="FormName">报表纸大小名称</param>
        /// <param name="Width">宽度</param>
        /// <param name="Height">高度</param>
        /// <returns>true：指定打印机报表纸大小符合；false：指定打印机报表纸大小不符合</returns>
        public static bool FormSameSize(string PrinterName, string FormName, decimal Width, decimal Height)
        {
            bool flag = false;
            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            pd.PrinterSettings.PrinterName = PrinterName;
            // Only the first paper whose name equals FormName is examined; whether it matches or
            // not, the loop stops there.
            foreach (System.Drawing.Printing.PaperSize paperSize in pd.PrinterSettings.PaperSizes)
            {
                if (paperSize.PaperName == FormName)
                {
                    // PaperSize reports width and height in hundredths of an inch, so Width and
                    // Height must be given in centimetres to compare meaningfully.
                    decimal w = FromInchToCM(Convert.ToDecimal(paperSize.Width));
                    decimal h = FromInchToCM(Convert.ToDecimal(paperSize.Height));
                    // Both sides are rounded to whole centimetres: Letter at 850 by 1100 becomes
                    // 21.59 cm and 27.94 cm, rounding to 22 and 28, so Width 21.6 and Height 27.9
                    // count as the same size.
                    if (Math.Round(w, 0) != Math.Round(Width, 0) ||
                        Math.Round(h, 0) != Math.Round(Height, 0))
                        break;
                    else
                    {
                        flag = true;
                        break;
                    }
                }
            }
            pd.Dispose();
            return flag;
        }

        /// <summary>
        /// 英寸转换成厘米
        /// </summary>
        /// <param name="inch">英寸</param>
        /// <returns>厘米</returns>
        public static decimal FromInchToCM(decimal inch)
        {
            // Divides by 100 to get inches and multiplies by 2.54, rounding to two places: 850
            // gives 8.5 times 2.54, which is 21.59.
            return Math.Round(Convert.ToDecimal(inch / 100) * Convert.ToDecimal(2.54), 2);
        }
        /// <summary>
        /// 获取打印机列表
        /// </summary>
        /// <param name="errMessage">操作失败时的错误信息</param>
        /// <returns>打印机列表</returns>
        public static IList<PRINTER_INFO_2> GetPrinters(out string errMessage)
        {
            IntPtr pPrinterEnum = IntPtr.Zero;
            Int32 dwNeeded = 0;
            Int32 dwNumPrinters = 0;
            Int32 dwBufferAlloc = 0;
            errMessage = string.Empty;

            List<PrinterAPI.PRINTER_INFO_2> printerList = new List<PrinterAPI.PRINTER_INFO_2>();

            //第零次调用EnumPrinters方法：获取内存分配大小
            EnumPrinters((uint)(PrinterAPI.PrinterEnumFlags.PRINTER_ENUM_LOCAL | PrinterAPI.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS), null, 2, pPrinterEnum, dwBufferAlloc, ref dwNeeded, ref dwNumPrinters);
            dwBufferAlloc = dwNeeded;

            //分配内存
            pPrinterEnum = Marshal.AllocCoTaskMem(dwBufferAlloc);
            try
            {
                //第一次调用EnumPrinters方法：获取打印机列表
                EnumPrinters((uint)(PrinterAPI.PrinterEnumFlags.PRINTER_ENUM_LOCAL | PrinterAPI.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS), "", 2, pPrinterEnum, dwBufferAlloc, ref dwNeeded,
                    ref dwNumPrinters);

                for (Int32 index = 0; index < dwNumPrinters; index++)
                {
                    // Entries are stepped by the managed size of PRINTER_INFO_2, so entry n starts
                    // at n times that size from the buffer start.
                    IntPtr pAddr = new IntPtr((Int32)pPrinterEnum + (index * Marshal.SizeOf(typeof(PrinterAPI.PRINTER_INFO_2))));
                    // PtrToStructure copies the string fields into managed strings, so the list
                    // stays usable after the buffer is freed; pDevMode and pSecurityDescriptor
                    // remain raw pointers into the freed buffer.
                    PrinterAPI.PRINTER_INFO_2 printerInfo = (PrinterAPI.PRINTER_INFO_2)Marshal.PtrToStructure(pAddr,
                        typeof(PrinterAPI.PRINTER_INFO_2));

                    printerList.Add(printerInfo);
                }
            }
            finally
            {
                // Runs even if marshalling throws, so the buffer is always released.
                Marshal.FreeCoTaskMem(pPrinterEnum);
            }

            return printerList;
        }

        /// <summary>
        /// 根据打印任务状态代码获取打印状态代码
        /// </summary>
        /// <param name="input">打印任务状态代码</param>
        /// <returns>打印任务状态</returns>
        public static string GetJobStatus(UInt32 input)
        {
            string result = string.Empty;
            // A status of 0 means no flag is set, which is reported as waiting.
            if (input <= 0)
                return "等待";
            // Each call appends a label and "--" when its bit is set, so labels come out in this
            // call order; for 0x18 (spooling and printing) the text grows to "假脱机--正在打印--".
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_PAUSED, "暂停", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_ERROR, "错误", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_DELETING, "正在删除", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_SPOOLING, "假脱机", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_PRINTING, "正在打印", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_OFFLINE, "打印机离线", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_PAPEROUT, "缺纸", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_PRINTED, "接受打印", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_DELETED, "接受删除", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_BLOCKED_DEVQ, "驱动问题，无法打印", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_USER_INTERVENTION, "用户干预", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_RESTART, "重新打印", ref result);
            constructJobStatus(input, (uint)Job_Status.JOB_STATUS_COMPLETE, "发送到打印机，但未打印完毕", ref result);

            // A nonzero status with no known bit, such as 0x2000, leaves the text empty and
            // returns it as is.
            if (result.Length == 0)
                return result;
            // Cuts the string at the last separator, so "假脱机--正在打印--" becomes "假脱机--正在打印".
            return result.Remove(result.LastIndexOf("--"));
        }

        private static void constructJobStatus(UInt32 input, uint pattern, string addTo, ref string ret)
        {
            // A bit test: any overlap between the status and the pattern counts as set, and a
            // matching label is added with a trailing separator.
            if ((input & pattern) > 0)
                ret += addTo + "--";
        }

        /// <summary>
        /// 根据打印任务状态取消打印任务
        /// </summary>
        /// <param name="jobName">打印任务状态名称</param>
        /// <param name="printerName">打印机名称</param>
        /// <returns>是否成功</returns>
        public static bool CancelJob(string jobName, string printerName)
        {
            // The lookup returns the first job whose Document equals jobName, or 0 when none
            // matches or the job list cannot be read.
            UInt32 jobID = GetJobId(jobName, printerName);
            if (jobID > 0)
            {
                IntPtr hPrinter = IntPtr.Zero;
                structPrinterDefaults sd = new structPrinterDefaults();
                // An all-default defaults struct is used here, so the handle is opened without
                // explicitly requesting administer rights.
                if (OpenPrinter(printerName, out hPrinter, ref sd))
                {
                    try
                    {
                        // true is returned once SetJob has been issued; its bool result does not
                        // change what this method returns.
                        SetJob(hPrinter, jobID, 0, IntPtr.Zero, JobCommand.JOB_CONTROL_CANCEL);
                        return true;
                    }
                    finally
                    {
                        ClosePrinter(hPrinter);
                    }
                }
                else return false;
            }
            else return false;
        }


        /// <summary>
        /// 根据打印机名称获取该打印机所有的打印任务
        /// </summary>
        /// <param name="printerName">打印机名称</param>
        /// <param name="isSuccessed">操作是否成功</param>
        /// <returns>打印任务集合</returns>
        public static JOB_INFO_1[] GetJobs(string printerName, out bool isSuccessed)
        {
            IntPtr hPrinter = IntPtr.Zero;
            structPrinterDefaults pd = new structPrinterDefaults();
            if (OpenPrinter(printerName, out hPrinter, ref pd))
            {
                IntPtr PrinterInfo = IntPtr.Zero;
                Int32 dwNeeded = 0;
                Int32 dwReturned = 0;
                // Size query with a zero-length buffer; dwReturned receives the byte count needed
                // for PRINTER_INFO_2, and dwNeeded is raised to it.
                GetPrinter(hPrinter, 2, PrinterInfo, dwNeeded, out dwReturned);
                if (dwReturned > dwNeeded)
                {
                    dwNeeded = dwReturned;
                }
                PrinterInfo = Marshal.AllocCoTaskMem(dwNeeded);
                try
                {
                    if (GetPrinter(hPrinter, 2, PrinterInfo, dwNeeded, out dwReturned))
                    {
                        // Only cJobs is used from this structure, as the number of jobs to ask
                        // EnumJobs for.
                        object pi = Marshal.PtrToStructure(PrinterInfo, typeof(PRINTER_INFO_2));
                        PRINTER_INFO_2 piv = (PRINTER_INFO_2)pi;

                        int nFirstJob = 0;
                        IntPtr pJob = IntPtr.Zero;
                        int cbBuf = 0;
                        int pcbNeeded = 0;
                        int pcReturned = 0;
                        int nNoJobs = piv.cJobs;

                        // The first EnumJobs call has a zero-length buffer; it fails when there
                        // are jobs to return and reports the size needed in pcbNeeded.
                        if (!EnumJobs(hPrinter, nFirstJob, nNoJobs, 1, pJob, cbBuf, out pcbNeeded, out pcReturned))
                        {
                            //EnumJobs调用失败是因为字节数太少，要重新分配内存空间
                            if (pcbNeeded > cbBuf)
                            {
                                // Second call with a buffer of the reported size; isSuccessed
                                // takes its result, and pcReturned sets the array length.
                                cbBuf = pcbNeeded;
                                pJob = Marshal.AllocCoTaskMem(cbBuf);
                                try
                                {
                                    isSuccessed = EnumJobs(hPrinter, nFirstJob, nNoJobs, 1, pJob, cbBuf, out pcbNeeded, out pcReturned);

                                    // The array length comes from pcReturned, so an empty queue
                                    // gives a zero-length array on this path.
                                    JOB_INFO_1[] JobInfo = new JOB_INFO_1[pcReturned];

                                    IntPtr jBase = pJob;
                                    for (int i = 0; i < pcReturned; i++)
                                    {
                                        // Each entry is stepped by the managed size of the struct, which
                                        // must equal the native JOB_INFO_1 size for the offsets to
                                        // line up. The Int32 cast limits this to 32-bit addresses.
                                        if (i > 0) jBase = new IntPtr((Int32)jBase + Marshal.SizeOf(typeof(JOB_INFO_1)));
                                        JOB_INFO_1 job = (JOB_INFO_1)Marshal.PtrToStructure(jBase, typeof(JOB_INFO_1));
                                        JobInfo[i] = job;
                                    }
                                    return JobInfo;
                                }
                                finally
                                {
                                    Marshal.FreeCoTaskMem(pJob);
                                }
                            }
                            else
                            {
                                // Reached when EnumJobs failed without asking for more bytes; this
                                // is reported as success with a null array, so callers have to
                                // check for null.
                                isSuccessed = true;
                                return null;
                            }

                        }
                        else
                        {
                            // The zero-buffer call succeeding means there is nothing to copy, so
                            // null is returned with success set.
                            isSuccessed = true;
                            return null;
                        }
                    }
                    else
                    {
                        // GetPrinter could not fill PRINTER_INFO_2, so neither the job count nor
                        // the jobs are available.
                        isSuccessed = false;
                        return null;
                    }
                }
                finally
                {
                    // Runs on every path out of the try, including the returns above, so the
                    // PRINTER_INFO_2 buffer and the printer handle are released before the caller
                    // gets the result.
                    Marshal.FreeCoTaskMem(PrinterInfo);
                    ClosePrinter(hPrinter);
                }
            }
            else
            {
                isSuccessed = false;
                return null;
            }
        }

        /// <summary>
        /// 根据打印机名称和打印任务ID获取打印任务的详细信息
        /// </summary>
        /// <param name="printerName">打印机名称</param>
        /// <param name="JobId">打印任务ID</param>
        /// <param name="isSuccessed">操作是否成功</param>
        /// <returns>返回打印任务信息</returns>
        public static JOB_INFO_1 GetAJob(string printerName, UInt32 JobId, out bool isSuccessed)
        {
            IntPtr hPrinter = IntPtr.Zero;
            structPrinterDefaults pd = new structPrinterDefaults();
            // A default JOB_INFO_1, all fields zero or null, is returned whenever the job cannot
            // be read.
            JOB_INFO_1 job = new JOB_INFO_1();
            IntPtr pJob = IntPtr.Zero;
            if (OpenPrinter(printerName, out hPrinter, ref pd))
            {
                try
                {


                    UInt32 cbNeeded = 0;
                    UInt32 cbBuf = 0;
                    // Size query with a null buffer; cbNeeded receives the bytes needed for this
                    // job's JOB_INFO_1 and its strings.
                    bool Job1 = GetJob(hPrinter, JobId, 1, IntPtr.Zero, 0, out cbNeeded);
                    cbBuf = cbNeeded;
                    pJob = Marshal.AllocHGlobal((int)cbBuf);
                    Job1 = GetJob(hPrinter, JobId, 1, pJob, cbBuf, out cbNeeded);
                    // On failure job keeps its default value; the method still reports success
                    // below because isSuccessed reflects only whether the printer opened.
                    if (Job1)
                    {
                        int o = pJob.ToInt32();
                        // The structure is copied and its strings converted to managed strings
                        // before the finally block frees pJob.
                        job = (JOB_INFO_1)Marshal.PtrToStructure(new IntPtr(o), typeof(JOB_INFO_1));
                    }
                }
                finally
                {
                    // Frees the job buffer and closes the handle whether or not GetJob succeeded.
                    Marshal.FreeHGlobal(pJob);
                    ClosePrinter(hPrinter);
                }
            }
            else
            {
                isSuccessed = false;
                return job;
            }
            // Reached only after the printer opened, whatever GetJob returned.
            isSuccessed = true;
            return job;
        }

        /// <summary>
        /// 根据打印任务名称和打印机名称获取该打印任务的ID
        /// </summary>
        /// <param name="jobName">打印任务名称</param>
        /// <param name="printerName">打印机名称</param>
        /// <returns></returns>
        public static UInt32 GetJobId(string jobName, string printerName)
        {
            bool isSuccess = false;
            // isSuccess is not consulted; a null result and an empty array both lead to the 0
            // return below.
            JOB_INFO_1[] allJob = GetJobs(printerName, out isSuccess);
            if (allJob != null)
            {
                foreach (JOB_INFO_1 j in allJob)
                {
                    // Exact, case-sensitive match on the document name; if several jobs share a
                    // name, the first in queue order wins.
                    if (j.Document == jobName)
                    {
                        return j.JobId;
                    }
                }
            }
            // 0 serves as the not-found value, which CancelJob checks before doing anything.
            return 0;
        }
        #endregion
    }
}
