/*
 * Declares the Win32 and COM interop surface for a Windows Forms program. It holds P/Invoke
 * signatures into user32, gdi32, kernel32, comctl32, shell32, uxtheme, fusion and wintrust, plus
 * the sequential structures and COM interfaces those calls take. Callers pass the numeric
 * constants as message ids, style bits and flags. A few values are picked at type initialization
 * from the system character size, so message numbers agree with how CharSet.Auto marshals strings.
 * Structures with a Size field need it filled before the call: some constructors do it with
 * Marshal.SizeOf, others leave it to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
namespace NativeInterop {
	/// <summary>
	/// On .NET Framework, calls through these imports skip the per-call stack walk for unmanaged
	/// code permission; the demand is made once, when a caller is linked.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	sealed class NativeMethods {
		/// <summary>
		/// Many constants repeat one value under different names; for example 8 appears as
		/// StyleOverlapped, AccessLevelThree, SmallIconSize and others. The compiler copies each
		/// const into every calling assembly, so after a value changes those assemblies must be
		/// rebuilt to see it.
		/// </summary>
		public const int ExtendedStyleCode = 2;
		public const int CaretFlagsValue = 13;
		public const int StyleOverlapped = 8;
		public const int WindowStyleNone = 0;
		public const int StyleChild = 128;
		/// <summary>
		/// 4096, 16384, 8192 and 32768 below are single bits (1&lt;&lt;12, 1&lt;&lt;14,
		/// 1&lt;&lt;13, 1&lt;&lt;15), as are 16, 64 and 128. Any subset ORs to a distinct value,
		/// e.g. 4096 | 8192 = 12288.
		/// </summary>
		public const int StyleMinimizeBox = 4096;
		public const int StyleMaximizeBox = 16384;
		public const int StyleSysMenu = 8192;
		public const int ExtendedStyleOverlapped = 2;
		public const int StyleMenuBorder = 16;
		public const int StyleVisible = 64;
		public const int AccessLevelThree = 8;
		public const int ModeOne = 1;
		public const int StyleClipSiblings = 32768;
		public const int FlagFour = 4;
		public const int ShortcutModifiers = 80;
		public const int ThirtyTwo = 32;
		public const int SmallIconSize = 8;
		public const int SixCode = 6;
		/// <summary>
		/// 65538 is 0x10002 and 65537 is 0x10001: each is bit 16 plus one low bit. ORing them
		/// together gives 0x10003, not a value either name stands for.
		/// </summary>
		public const int ExtendedTopmostFlag = 65538;
		public const int ExtendedTopmostSet = 65537;
		public const int OneFlag = 1;
		public const int EightFlag = 8;
		public const int FourFlag = 4;
		public const int SixtyFourFlag = 64;
		public const int ZeroFlag = 0;
		public const int ThirtyTwoFlag = 32;
		public const int SixteenFlag = 16;
		public const int FourValue = 4;
		public const int FifteenValue = 15;
		public const int TwentyValue = 20;
		public const int SixteenValue = 16;
		public const int EighteenValue = 18;
		public const int ThirtyValue = 30;
		public const int FiveValue = 5;
		private const string ComCtl32Dll = "comctl32.dll";
		/// <summary>
		/// 131072 is 0x20000, a single bit (1&lt;&lt;17) just above the low 16-bit word.
		/// </summary>
		public const int OneHundredThirtyOneThousand = 131072;
		public const int OneCode = 1;
		public const int ThirtyTwoCode = 32;
		public const int TwoCode = 2;
		public const int EightCode = 8;
		public const int ThreeCode = 3;
		public const int EightFlagB = 8;
		public const int ThreeFlag = 3;
		public const int FourCode = 4;
		public const int EightValueF = 8;
		/// <summary>
		/// This run (1024, 512, 4096, 256, 2048, 128 and 64) is made of powers of two, so they
		/// combine with | without overlap; for example 1024 | 256 = 1280, and either bit can be
		/// tested back out with &amp;.
		/// </summary>
		public const int ThousandTwentyFour = 1024;
		public const int OneFlagB = 1;
		public const int SixtyFourValueC = 64;
		public const int FiveHundredTwelve = 512;
		public const int FourThousandNinetySix = 4096;
		public const int ZeroValue = 0;
		public const int TwoFiftySix = 256;
		public const int TwoThousandFortyEight = 2048;
		public const int TwoValue = 2;
		public const int ThirtyTwoValueB = 32;
		public const int OneTwentyEight = 128;
		public const int ZeroValueB = 0;
		public const int FourValueB = 4;
		public const int SixteenValueB = 16;
		/// <summary>
		/// 201 and 187 are not single bits (201 = 0xC9, 187 = 0xBB). They overlap in several bits,
		/// so compare them for equality rather than combining them.
		/// </summary>
		public const int DecimalTwoZeroOne = 201;
		public const int DecimalOneEightSeven = 187;
		public const int EightThousandOneNinetyTwo = 8192;
		public const int TwoValueC = 2;
		public const int OneValue = 1;
		private const string FusionDll = "fusion.dll";
		private const string Gdi32Dll = "gdi32.dll";
		public const int FiveValueB = 5;
		/// <summary>
		/// Negative values such as -2, -12, -520 and -530 are signed ints. Widening to IntPtr
		/// sign-extends, so (IntPtr)(-2) on a 64-bit process is 0xFFFFFFFFFFFFFFFE, not 0xFFFFFFFE.
		/// </summary>
		public const int MinusTwo = -2;
		public const int EightValueB = 8;
		private const string Kernel32Dll = "kernel32.dll";
		public const int EightyEight = 88;
		public const int NinetyValue = 90;
		public const int FourThousandNinetySixB = 4096;
		/// <summary>
		/// These sit at offsets from 4096 (0x1000): 4120 = 0x1018, 4174 = 0x104E, 4150 = 0x1036.
		/// </summary>
		public const int FourThousandOneTwenty = 4120;
		public const int FourThousandOneSeventyFour = 4174;
		public const int FourThousandOneFifty = 4150;
		public const int TwoFiftySixB = 256;
		public const int OneThousandTwentyFour = 1024;
		public const int OneThousandTwentyFourB = 1024;
		public const int TwoValueD = 2;
		public const int OneValueB = 1;
		public const int TwoFiftySixC = 256;
		public const int ZeroValueC = 0;
		public const int OneThousandTwentyFourC = 1024;
		public const int TwoFiftySixD = 256;
		public const int TwoThousandFortyEightB = 2048;
		public const int EightThousandOneNinetyTwoB = 8192;
		public const int TwoValueE = 2;
		public const int SixteenValueC = 16;
		public const int OneValueC = 1;
		public const int FourValueC = 4;
		public const int ThreeValue = 3;
		public const int OneValueD = 1;
		public const int ZeroValueD = 0;
		public const int TwoValueF = 2;
		public const int ZeroValueE = 0;
		public const int TwoValueG = 2;
		public const int OneValueE = 1;
		public const int FourValueD = 4;
		public const int MinusTwelve = -12;
		public const int ThreeValueB = 3;
		public const int TwoValueH = 2;
		public const int ZeroValueF = 0;
		/// <summary>
		/// 1034 is 1024 + 10 (0x40A). It shares the 1024 base with the values at 144 and 153–157.
		/// </summary>
		public const int OneThousandThirtyFour = 1034;
		public const int ZeroValueG = 0;
		public const int OneValueF = 1;
		public const int ZeroValueH = 0;
		public const int ThreeValueC = 3;
		public const int TwoValueI = 2;
		public const int FourValueE = 4;
		public const int FiveValueC = 5;
		public const int OneValueG = 1;
		/// <summary>
		/// These values lie between 0xF000 (61440) and 0xF120 (61728), each a multiple of 16. The
		/// low four bits of a WM_SYSCOMMAND wParam are used by the system, so mask an incoming
		/// wParam with 0xFFF0 before comparing it to these.
		/// </summary>
		public const int SysCommandClose = 61536;
		public const int SysCommandMaximize = 61488;
		public const int SysCommandMinimize = 61472;
		public const int SysCommandRestore = 61456;
		public const int SysCommandSize = 61504;
		public const int SysCommandMove = 61520;
		public const int SysCommandMouseMenu = 61728;
		public const int SysCommandKeyMenu = 61440;
		private const int TwoValueJ = 2;
		private const int ThreeValueD = 3;
		private const string Shell32Dll = "shell32.dll";
		public const int TwoValueK = 2;
		public const int OneValueH = 1;
		public const int OneValueI = 1;
		public const int SixteenValueD = 16;
		public const int TwoValueL = 2;
		public const int OneValueJ = 1;
		public const int FourValueF = 4;
		public const int SixtyFourValue = 64;
		/// <summary>
		/// 1053 = 1024 + 29 and 1059 = 1024 + 35. Unlike the add/delete tool messages further down,
		/// they are fixed and not chosen by character width.
		/// </summary>
		public const int TabControlClassMsg = 1053;
		public const int TabControlClassMsgB = 1059;
		public const int OneValueK = 1;
		/// <summary>
		/// As a window class name this must match exactly, including case-insensitive spelling; the
		/// tooltip class is registered by comctl32 once common controls are initialized.
		/// </summary>
		public const string TooltipsClassName = "tooltips_class32";
		public const int ThirtyTwoThousand = 32768;
		public const int SixtyFourValueB = 64;
		public const int OneValueL = 1;
		public const int OneValueM = 1;
		public const int SixteenValueE = 16;
		/// <summary>
		/// The pairs 1028/1074 and 1029/1075 differ by 46 each. The readonly fields below pick the
		/// lower number of each pair on single-byte systems and the higher one otherwise.
		/// </summary>
		public const int OneThousandTwentyEight = 1028;
		public const int OneThousandSeventyFour = 1074;
		public const int OneThousandTwentyNine = 1029;
		public const int OneThousandSeventyFiveValue = 1075;
		public const int OneThousandFortyEight = 1048;
		public const int MinusFiveTwenty = -520;
		public const int MinusFiveThirty = -530;
		public const int OneValueN = 1;
		public const int EightValueC = 8;
		/// <summary>
		/// 4363 is 0x110B.
		/// </summary>
		public const int FourThousandThreeHundredSixtyThree = 4363;
		private const string User32Dll = "user32.dll";
		private const string UxThemeDll = "uxtheme.dll";
		public const int TwentyValueB = 20;
		private const string WinTrustDll = "wintrust.dll";
		public const int TwoFiftyEight = 258;
		public const int SixteenValueF = 16;
		public const int TwoSeventyThree = 273;
		public const int OneTwentyThree = 123;
		public const int OneValueO = 1;
		public const int TwoValueM = 2;
		public const int FortyThree = 43;
		public const int TwentyValueC = 20;
		public const int TwoSeventySix = 276;
		public const int TwoFiftySixE2 = 256;
		public const int TwoFiftySevenE = 257;
		public const int EightValueD = 8;
		/// <summary>
		/// The values 512 to 521 run consecutively, with 546 apart from them. They are ids, not
		/// bits, so test them with equality.
		/// </summary>
		public const int FiveFifteen = 515;
		public const int FiveThirteen = 513;
		public const int FiveFourteen = 514;
		public const int FiveTwentyOne = 521;
		public const int FiveNineteen = 519;
		public const int FiveTwenty = 520;
		public const int FiveFortySix = 546;
		public const int FortyFour = 44;
		public const int FiveTwelve = 512;
		public const int OneThirtyThree = 133;
		public const int SeventyEight = 78;
		public const int FifteenValueB = 15;
		public const int FiveEighteen = 518;
		public const int FiveSixteen = 516;
		public const int FiveSeventeen = 517;
		public const int EightThousandOneNinetyTwoC = 8192;
		public const int ThirtyTwoValueC = 32;
		public const int SevenValue = 7;
		public const int ElevenValue = 11;
		public const int TwoSeventyFive = 275;
		public const int TwoThousandFortyEightC = 2048;
		public const int OneThousandTwentyFourD = 1024;
		public const int TwoSeventySeven = 277;
		/// <summary>
		/// 524288, 4194304, 1048576, 268435456 and 2097152 are single bits 19, 22, 20, 28 and 21,
		/// and can be ORed freely.
		/// </summary>
		public const int FiveTwentyFourThousand = 524288;
		public const int FourMillion = 4194304;
		public const int OneTwentyEightB = 128;
		public const int EightValueE = 8;
		public const int OneMillion = 1048576;
		/// <summary>
		/// 13565952 is 0x00CF0000, which sets six bits at once (16–19, 22, 23). (x &amp; it) != 0
		/// is true if any one of them is set; test (x &amp; it) == it to require all six.
		/// </summary>
		public const int ThirteenMillion = 13565952;
		/// <summary>
		/// Written in decimal because the hex literal 0x80000000 is a uint in C# and does not fit
		/// an int const without a cast. As an int it is the sign bit, so (x &amp; MinValueInt) is
		/// negative, not positive, when the bit is set.
		/// </summary>
		public const int MinValueInt = -2147483648;
		public const int TwoFiftySixMillion = 268435456;
		public const int TwoMillion = 2097152;
		public const int FiveTwelveB = 512;
		public const int TwoFiftySixE = 256;
		public const int OneValueP = 1;
		public const int OneValueQ = 1;
		public const int OneValueR = 1;

		/// <summary>
		/// Static field initializers run in textual order, so this must stay above the fields that
		/// read it; moved below them, they would see false. Marshal.SystemDefaultCharSize is 2 on
		/// NT-based Windows, which makes this true there.
		/// </summary>
		static readonly bool IsUnicodeWindows = !(Marshal.SystemDefaultCharSize==1);
		/// <summary>
		/// The flag must match the string width that SHAddToRecentDocs below marshals its path
		/// with. That import uses CharSet.Auto, so both follow the same system character size: 3
		/// with wide strings, 2 with single-byte ones.
		/// </summary>
		public static readonly int recentDocsPathFlag = IsUnicodeWindows ? 3 : 2;
		/// <summary>
		/// 1074 = 1024 + 50 and 1028 = 1024 + 4. The number must agree with how ItemInfo.Text is
		/// marshaled under CharSet.Auto, which depends on the same system character size.
		/// </summary>
		public static readonly int toolTipAddToolMessage=IsUnicodeWindows?OneThousandSeventyFour:OneThousandTwentyEight;
		/// <summary>
		/// Chosen by the same Unicode check as toolTipAddToolMessage, so the number matches the string
		/// width the structures are marshaled with.
		/// </summary>
		public static readonly int toolTipDeleteToolMessage=IsUnicodeWindows?OneThousandSeventyFiveValue:OneThousandTwentyNine;
		/// <summary>
		/// Computed once, during type initialization, from a string fetched by number. If that
		/// string is not in GUID format, new Guid throws a FormatException. It surfaces as a
		/// TypeInitializationException on the first use of any NativeMethods member.
		/// </summary>
		public static Guid assemblyCacheGuid = new Guid(SXC02SI00jBQJypNB9g.StringTable.PYNmeWtnid(10380));

		/// <summary>
		/// Together with sealed, the private constructor means nothing creates instances; every
		/// member is reached statically.
		/// </summary>
		private NativeMethods() {
		}

		/// <summary>
		/// Each BeginPaint must be matched by EndPaint with the same window and the same
		/// PaintStruct. The returned device context is valid only until EndPaint.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr BeginPaint(IntPtr hWnd, [In, Out] ref PaintStruct paint);

		/// <summary>
		/// Returns an HRESULT as an int, 0 on success; reserved must be 0.
		/// </summary>
		[DllImport("fusion.dll", ExactSpelling = true)]
		internal static extern int CreateAssemblyCache(out IAssemblyCache cache, uint reserved);

		/// <summary>
		/// Passing null for name marshals a null pointer, which makes the enumerator cover every
		/// assembly in the cache selected by flags.
		/// </summary>
		[DllImport("fusion.dll", ExactSpelling = true)]
		internal static extern int CreateAssemblyEnum(out IAssemblyEnum assemblyEnum, IntPtr context, IAssemblyCacheItem name, uint flags, int reserved);

		/// <summary>
		/// A caret belongs to the calling thread and there is one per thread. Each CreateCaret
		/// should be followed eventually by DestroyCaret.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool CreateCaret(IntPtr hWnd, IntPtr bitmap, int width, int height);

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error explain a zero handle, but only if it is
		/// read before any other interop call. param is marshaled by its runtime type through
		/// AsAny.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, [MarshalAs(UnmanagedType.AsAny)] object param);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool DestroyCaret();

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool DestroyCursor(IntPtr cursor);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool DestroyWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int DispatchMessage(ref NativeMessage msg);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool DrawCaption(IntPtr hWnd, IntPtr hdc, [In] ref NativeRect rect, int flags);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool DrawFrameControl(IntPtr hdc, ref NativeRect rect, int type, int state);

		/// <summary>
		/// A length of -1 tells DrawText the string is null-terminated. The return value is the
		/// height of the drawn text.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int DrawText(IntPtr hdc, string text, int length, ref NativeRect rect, int format);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool EndPaint(IntPtr hWnd, ref PaintStruct paint);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool ExtTextOut(IntPtr hdc, int x, int y, int options, ref NativeRect rect, string text, int length, int[] spacing);

		/// <summary>
		/// text must point to UTF-16 characters that stay in place for the whole call, and length
		/// counts characters, not bytes. A non-null spacing array needs one entry per character.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		public static extern bool ExtTextOutW(IntPtr hdc, int x, int y, int options, ref NativeRect rect, IntPtr text, int length, int[] spacing);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int FillRect(IntPtr hdc, [In] ref NativeRect rect, IntPtr brush);

		[DllImport("comctl32.dll", EntryPoint = "FlatSB_SetScrollProp", ExactSpelling = true)]
		public static extern bool FlatSBSetScrollProp(IntPtr hWnd, int index, IntPtr value, int redraw);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int FrameRect(IntPtr hdc, [In] ref NativeRect rect, IntPtr brush);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern bool GdiFlush();

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool GetClientRect(IntPtr hWnd, [In, Out] ref NativeRect rect);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool GetCursorPos([In, Out] ref NativePoint point);

		/// <summary>
		/// A DC obtained here must be returned with ReleaseDC for the same window; GetWindowDC
		/// below follows the same rule.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("KERNEL32.DLL", CharSet = CharSet.Auto)]
		public static extern int GetDriveType(string rootPath);

		/// <summary>
		/// A negative result (high bit set) means the key is down, and bit 0 holds the toggle
		/// state. For example, -127 (0xFF81) is down and toggled.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern short GetKeyState(int virtualKey);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetLastActivePopup(IntPtr hWnd);

		/// <summary>
		/// Returns false when WM_QUIT arrives, which is what ends a message loop built on it.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool GetMessage(ref NativeMessage msg, IntPtr hWnd, int filterMin, int filterMax);

		/// <summary>
		/// The position is packed: low word x, high word y, each a signed 16-bit value. For
		/// example, 0x00640032 gives x = 50, y = 100. Cast each half to short so negative
		/// multi-monitor coordinates survive.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetMessagePos();

		[DllImport("KERNEL32.DLL", CharSet = CharSet.Auto)]
		public static extern IntPtr GetModuleHandle(string moduleName);

		/// <summary>
		/// The color comes back as 0x00BBGGRR, so pure red reads 0x000000FF.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetSysColor(int index);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetSysColorBrush(int index);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);

		/// <summary>
		/// length counts UTF-16 characters of text.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool GetTextExtentPoint32W(IntPtr hdc, string text, int length, ref NativeSize size);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetTextMetrics(IntPtr hdc, TextMetrics metrics);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindow(IntPtr hWnd, int command);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool GetWindowRect(IntPtr hWnd, [In, Out] ref NativeRect rect);

		/// <summary>
		/// The StringBuilder capacity must be at least maxCount. The return value is the number of
		/// characters copied, without the terminator.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

		/// <summary>
		/// Hide and show calls accumulate: two HideCaret calls need two ShowCaret calls before the
		/// caret appears again.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool HideCaret(IntPtr hWnd);

		[DllImport("comctl32.dll", ExactSpelling = true)]
		public static extern bool InitCommonControlsEx(CommonControlsInit init);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern int IsAppThemed();

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool IsWindow(IntPtr hWnd);

		/// <summary>
		/// id must be the value SetTimer used for the same window.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool KillTimer(IntPtr hWnd, int id);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool ModifyMenu(IntPtr menu, int position, int flags, int newItem, int newItemData);

		/// <summary>
		/// Returns false at once when no message is waiting. The remove argument decides whether a
		/// found message is taken off the queue.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool PeekMessage([In, Out] ref NativeMessage msg, IntPtr hWnd, int filterMin, int filterMax, int remove);

		/// <summary>
		/// Posts and returns without waiting for the message to be handled. A nonzero result means
		/// it was queued.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern void PostQuitMessage(int exitCode);

		/// <summary>
		/// Right and Bottom are exclusive. With (0,0,10,10), the point (9,5) is inside and (10,5)
		/// is not.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern bool PtInRect(ref NativeRect rect, int x, int y);

		/// <summary>
		/// Returns the class atom as an IntPtr, or zero on failure, with the reason available
		/// through the last error.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr RegisterClass(WindowClass windowClass);

		/// <summary>
		/// Every caller passing the same string, in any process, gets the same message id.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int RegisterWindowMessage(string message);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hdc);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool ScrollWindow(IntPtr hWnd, int dx, int dy, ref NativeRect scrollRect, ref NativeRect clipRect);

		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SelectClipRgn(IntPtr hdc, IntPtr region);

		/// <summary>
		/// Returns the object that was selected before. Select it back before the DC is released or
		/// the new object is deleted.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr gdiObject);

		/// <summary>
		/// These four overloads bind the same SendMessage entry point and differ only in how lParam
		/// is marshaled: ItemInfo as a pointer to a marshaled copy, int by value, ref NativeRect
		/// copied in and back out, IntPtr passed raw. Each call waits until the target window has
		/// handled the message.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessageWithStruct(IntPtr hWnd, int msg, int wParam, ItemInfo lParam);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessageInt(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern int SendMessageWithRect(IntPtr hWnd, int msg, int wParam, [In, Out] ref NativeRect lParam);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessagePointers(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Returns the previous background color, which can be restored afterwards; SetTextColor
		/// below works the same way.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SetBkColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern int SetBkMode(IntPtr hdc, int mode);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool SetCaretPos(int x, int y);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr SetCursor(IntPtr cursor);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// alpha runs from 0 (fully transparent) to 255 (opaque).
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetLayeredWindowAttributes(IntPtr hWnd, int colorKey, byte alpha, int flags);

		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SetPixel(IntPtr hdc, int x, int y, int color);

		/// <summary>
		/// ScrollInfo sets its own Size. Mask decides which of the other fields the call reads.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SetScrollInfo(IntPtr hWnd, int bar, ScrollInfo info, bool redraw);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int SetScrollPos(IntPtr hWnd, int bar, int position, bool redraw);

		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern int SetTextColor(IntPtr hdc, int color);

		/// <summary>
		/// With a zero timerProc, timer messages are posted to hWnd. The result is nonzero on
		/// success.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int SetTimer(IntPtr hWnd, int id, int elapse, IntPtr timerProc);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int width, int height, int flags);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern void SetWindowText(IntPtr hWnd, string text);

		/// <summary>
		/// flags must be recentDocsPathFlag so that it agrees with how path is marshaled.
		/// </summary>
		[DllImport("shell32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool SHAddToRecentDocs(int flags, string path);

		/// <summary>
		/// Returns zero when the dialog is cancelled; otherwise an item id list allocated by the
		/// shell.
		/// </summary>
		[DllImport("shell32.dll", ExactSpelling = true)]
		public static extern IntPtr SHBrowseForFolderW([In] BrowseInfo info);

		/// <summary>
		/// TrayIconData fills in its own Size, which already includes the widths of its strings.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "Shell_NotifyIcon", CharSet = CharSet.Auto)]
		public static extern int ShellNotifyIcon(int message, TrayIconData data);

		[DllImport("shell32.dll", ExactSpelling = true)]
		public static extern int SHGetFolderLocation(IntPtr hWnd, int folder, IntPtr token, int reserved, out IntPtr idList);

		/// <summary>
		/// Pass an array of length one; element 0 receives the allocator.
		/// </summary>
		[DllImport("shell32.dll", ExactSpelling = true)]
		public static extern int SHGetMalloc([Out, MarshalAs(UnmanagedType.LPArray)] IMemoryAllocator[] allocator);

		/// <summary>
		/// path must point to a buffer large enough for MAX_PATH (260) wide characters, which is
		/// 520 bytes.
		/// </summary>
		[DllImport("shell32.dll", ExactSpelling = true)]
		public static extern bool SHGetPathFromIDListW(IntPtr idList, IntPtr path);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool ShowCaret(IntPtr hWnd);

		/// <summary>
		/// The result reports whether the window was visible before the call, not whether the call
		/// succeeded.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool ShowWindow(IntPtr hWnd, int command);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int TrackPopupMenuEx(IntPtr menu, int flags, int x, int y, IntPtr hWnd, IntPtr parameters);

		/// <summary>
		/// Call this before DispatchMessage in a message loop, so that key messages also produce
		/// character messages.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool TranslateMessage(ref NativeMessage msg);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool UpdateWindow(IntPtr hWnd);

		/// <summary>
		/// Returns 0 when the file is trusted. TrustData has no constructor, so its Size stays 0
		/// until the caller sets it.
		/// </summary>
		[DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern int WinVerifyTrust(IntPtr hWnd, ref Guid action, ref TrustData data);

		/// <summary>
		/// Sequential layout follows declaration order, so reordering these fields shifts every
		/// offset the shell reads. LPTStr marshals Title as Unicode on NT-based Windows, matching
		/// the W entry point it is passed to.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class BrowseInfo {
			private IntPtr owner;
			private IntPtr root;
			private IntPtr displayName;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string Title;
			public int Flags;
			private IntPtr callback;
			private IntPtr param;
			public int Image;

			public BrowseInfo() {
				owner = IntPtr.Zero;
				root = IntPtr.Zero;
				displayName = IntPtr.Zero;
				callback = IntPtr.Zero;
				param = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The constructor does not set Size; fill it from Marshal.SizeOf(typeof(ToolInfo)) before
		/// sending.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class ToolInfo {
			public int Size;
			public int Flags;
			public int Id;
			public int Style;
			public int Extra;
			private IntPtr window;
			private IntPtr instance;
			public NativeRect Bounds;
			private IntPtr text;

			public IntPtr Instance {
				get { return instance; }
				set { instance = value; }
			}

			public ToolInfo() {
				window = IntPtr.Zero;
				instance = IntPtr.Zero;
				Bounds = new NativeRect(0, 0, 0, 0);
				text = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Size must be filled by the caller; it is 8, two ints.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class CommonControlsInit {
			public int Size;
			public int Classes;
		}

		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class LayoutMetrics {
			public int Size;
			public int Mask;
			public int Width;
			public int Height;
			public int Flags;
			private IntPtr handle;

			public LayoutMetrics() {
				handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The field order, including the embedded ScreenPoint and NativeRect, defines the native
		/// layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class DrawInfo {
			public ScreenPoint Point;
			public int Code;
			private IntPtr handle;
			public NativeRect Bounds;
			public int State;
			public int Flags;
			private IntPtr data;

			public DrawInfo() {
				handle = IntPtr.Zero;
				Bounds = new NativeRect(0, 0, 0, 0);
				data = IntPtr.Zero;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class ScreenPoint {
			private IntPtr window;
			public int X;
			public int Y;

			public ScreenPoint() {
				window = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Header comes first, so a pointer to this data can also be read as its DrawInfo prefix.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[ComVisible(false)]
		public class NotifyData {
			public DrawInfo Header;
			private IntPtr item;
			private IntPtr param;
			private IntPtr data;
			public int Item;
			public int SubItem;
			public int State;
			public int Mask;
			public int Style;
			public int Format;
			public NativeRect Bounds;
			public int TextColor;
			public int BackColor;

			public NotifyData() {
				item = IntPtr.Zero;
				param = IntPtr.Zero;
				data = IntPtr.Zero;
				Bounds = new NativeRect(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// The SizeConst values count characters, so the bytes they occupy depend on CharSet.Auto.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		[ComVisible(false)]
		public class TrayIconData {
			public int Size;
			private IntPtr window;
			public int Id;
			public int Flags;
			public int CallbackMessage;
			private IntPtr icon;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string Tip;
			public int State;
			public int StateMask;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string Info;
			public int TimeoutOrVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string InfoTitle;
			public int InfoFlags;

			public IntPtr Window {
				set { window = value; }
			}

			public IntPtr Icon {
				set { icon = value; }
			}

			public TrayIconData() {
				// Measured after marshaling, so with wide characters the three strings alone take
				// (128 + 256 + 64) × 2 = 896 bytes.
				Size = Marshal.SizeOf(typeof(TrayIconData));
				window = IntPtr.Zero;
				icon = IntPtr.Zero;
			}
		}

		/// <summary>
		/// C# structs default to sequential layout, so NativePoint, NativeRect, NativeSize and
		/// NativeMessage marshal in declaration order without an explicit attribute.
		/// </summary>
		[ComVisible(true)]
		public struct NativePoint {
			public int X;
			public int Y;

			public NativePoint(int x, int y) {
				X = x;
				Y = y;
			}
		}

		[ComVisible(true)]
		public struct NativeRect {
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public NativeRect(int left, int top, int right, int bottom) {
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			/// <summary>
			/// Right and Bottom are exclusive edges. FromXYWH(10, 20, 30, 40) gives Left 10, Top
			/// 20, Right 40, Bottom 60, so Width is 30 and Height is 40. The sums are unchecked and
			/// wrap if they exceed int.MaxValue.
			/// </summary>
			public static NativeRect FromXYWH(int x, int y, int width, int height) {
				return new NativeRect(x, y, x + width, y + height);
			}

			public int Height {
				get { return Bottom - Top; }
			}

			public int Width {
				get { return Right - Left; }
			}
		}

		/// <summary>
		/// Seven ints, so the constructor sets Size to 28.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ScrollInfo {
			public int Size;
			public int Mask;
			public int Min;
			public int Max;
			public int Page;
			public int Position;
			public int TrackPosition;

			public ScrollInfo() {
				Size = Marshal.SizeOf(typeof(ScrollInfo));
			}
		}

		/// <summary>
		/// With CharSet.Auto, each char field is marshaled as 2 bytes under wide characters and 1
		/// byte otherwise.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		[ComVisible(false)]
		public class TextMetrics {
			public int Height;
			public int Ascent;
			public int Descent;
			public int InternalLeading;
			public int ExternalLeading;
			public int AveCharWidth;
			public int MaxCharWidth;
			public int Weight;
			public int Overhang;
			public int DigitizedAspectX;
			public int DigitizedAspectY;
			public char FirstChar;
			public char LastChar;
			public char DefaultChar;
			public char BreakChar;
			public byte Italic;
			public byte Underlined;
			public byte StruckOut;
			public byte PitchAndFamily;
			public byte CharSet;
		}

		/// <summary>
		/// Text is marshaled under CharSet.Auto, which is why the add and delete message numbers
		/// above are chosen by the same character-size check.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		[ComVisible(false)]
		public class ItemInfo {
			public int Size;
			public int Flags;
			private IntPtr window;
			private IntPtr id;
			public NativeRect Bounds;
			private IntPtr instance;
			public string Text;
			private IntPtr param;

			public ItemInfo() {
				// Measured with the string marshaled as a pointer, so Size does not depend on the
				// length of Text.
				Size = Marshal.SizeOf(typeof(ItemInfo));
				window = IntPtr.Zero;
				id = IntPtr.Zero;
				Bounds = new NativeRect(0, 0, 0, 0);
				instance = IntPtr.Zero;
				param = IntPtr.Zero;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		[ComVisible(false)]
		public class WindowClass {
			public int Style;
			/// <summary>
			/// The delegate is marshaled as a function pointer. The managed delegate must stay
			/// referenced for as long as the class is registered, because native code keeps calling
			/// through that pointer.
			/// </summary>
			public WndProc WindowProc;
			public int ClassExtra;
			public int WindowExtra;
			private IntPtr instance;
			private IntPtr icon;
			private IntPtr cursor;
			private IntPtr background;
			public string MenuName;
			public string ClassName;

			public WindowClass() {
				instance = IntPtr.Zero;
				icon = IntPtr.Zero;
				cursor = IntPtr.Zero;
				background = IntPtr.Zero;
			}
		}

		/// <summary>
		/// No strings are marshaled here; the private pointer fields keep the native offsets of the
		/// fields that follow.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct TrustData {
			public int Size;
			private IntPtr policyCallbackData;
			private IntPtr clientData;
			public int UIChoice;
			public int RevocationChecks;
			public int UnionChoice;
			private IntPtr file;
			public int StateAction;
			private IntPtr stateData;
			private IntPtr urlReference;
			public int ProviderFlags;
		}

		/// <summary>
		/// For these IUnknown interfaces, method order is the vtable order, so moving a method
		/// makes calls land on the wrong slot. PreserveSig returns the HRESULT as an int instead of
		/// throwing.
		/// </summary>
		[ComImport]
		[Guid("21b8916c-f28e-11d2-a473-00c04f8ef448")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IAssemblyEnum {
			[PreserveSig]
			int GetNextAssembly(IntPtr context, out IAssemblyCacheItem name, uint flags);
			[PreserveSig]
			int Reset();
			[PreserveSig]
			int Clone(out IAssemblyEnum assemblyEnum);
		}

		[ComImport]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
		public interface IAssemblyCacheItem {
			[PreserveSig]
			int SetProperty(uint propertyId, IntPtr property, uint size);
			[PreserveSig]
			int GetProperty(uint propertyId, IntPtr property, ref uint size);
			[PreserveSig]
			int Finalize();
			[PreserveSig]
			int GetDisplayName(IntPtr displayName, ref uint size, uint flags);
			[PreserveSig]
			int Reserved(ref Guid refIid, IntPtr unknown1, IntPtr unknown2, [MarshalAs(UnmanagedType.LPWStr)] string name, long reserved1, int reserved2, uint reserved3, out int reserved4);
			[PreserveSig]
			int GetName(out uint size, out int name);
			[PreserveSig]
			int GetVersion(out uint versionHigh, out uint versionLow);
			[PreserveSig]
			int IsEqual(IAssemblyCacheItem name, uint flags);
			[PreserveSig]
			int Clone(out IAssemblyCacheItem name);
		}

		public delegate int WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct ShellFolderInfo {
			public int Size;
			private IntPtr first;
			private IntPtr second;
		}

		[ComImport]
		[Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IAssemblyCache {
			[PreserveSig]
			int UninstallAssembly(uint flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, IntPtr reference, out uint disposition);
			[PreserveSig]
			int QueryAssemblyInfo(uint flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, IntPtr assemblyInfo);
			[PreserveSig]
			int CreateAssemblyCacheItem(uint flags, IntPtr reserved, out IntPtr item, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName);
			[PreserveSig]
			int CreateAssemblyScavenger(out object scavenger);
			[PreserveSig]
			int InstallAssembly(uint flags, [MarshalAs(UnmanagedType.LPWStr)] string manifestPath, IntPtr reference);
		}

		[ComVisible(true)]
		public struct NativeSize {
			public int Width;
			public int Height;
		}

		/// <summary>
		/// Only Message, Time, X and Y are readable; the handle and both parameters stay private.
		/// </summary>
		[ComVisible(false)]
		public struct NativeMessage {
			private IntPtr window;
			public int Message;
			private IntPtr wParam;
			private IntPtr lParam;
			public int Time;
			public int X;
			public int Y;
		}

		/// <summary>
		/// Its methods return no HRESULT, so each keeps its own signature (PreserveSig).
		/// Memory that a shell call hands back must be freed through Free.
		/// </summary>
		[ComImport]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[Guid("00000002-0000-0000-c000-000000000046")]
		public interface IMemoryAllocator {
			[PreserveSig]
			IntPtr Alloc(int size);
			[PreserveSig]
			IntPtr Realloc(IntPtr block, int size);
			[PreserveSig]
			void Free(IntPtr block);
			[PreserveSig]
			int GetSize(IntPtr block);
			[PreserveSig]
			int DidAlloc(IntPtr block);
			[PreserveSig]
			void HeapMinimize();
		}

		/// <summary>
		/// Each bool is marshaled as a 4-byte BOOL, and the eight Reserved ints take 32 bytes,
		/// keeping the native layout intact.
		/// </summary>
		[ComVisible(false)]
		public struct PaintStruct {
			private IntPtr hdc;
			public bool Erase;
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
			public bool Restore;
			public bool IncUpdate;
			public int Reserved1;
			public int Reserved2;
			public int Reserved3;
			public int Reserved4;
			public int Reserved5;
			public int Reserved6;
			public int Reserved7;
			public int Reserved8;
		}
	}
}
