/*
 * Central store of the program's fixed values: text, limits, timeouts, sizes, file and element
 * names and window class names, grouped in nested abstract classes that are only reached through
 * static access. Most members are const, so their values are copied into each calling assembly
 * when it is built, and a change here takes effect only after those callers are rebuilt. The
 * static readonly members (fonts, scale sizes, paths, arrays, tip pairs) are computed once, when
 * their enclosing class is first used at run time. Utilities reads several of them, such as the
 * list separator, ellipsis text, similarity threshold, idle wait, menu font and base scale size.
 */
using System.Drawing;
using System.Windows.Forms;
using IO = System.IO;


namespace YGlobalDefinitions
{
	/// <summary>
	/// Abstract and holding only static and const members, so it is used through the type name and
	/// never created.
	/// </summary>
	public abstract class AppConstants
	{
        public const string ShortAppName = "Tut";
        public const string ProtocolName = "Proto";
        public const string PlayerTitle = "Tut Player";
        public const string WebsiteUrl = "http://www.product.example";
        public const string ContactMailUrl = "mailto:contact@product.example";
        public const int MaxRetries = 5;
        public const int MinIconSize = 4;
        public const int ScanIntervalSeconds = 5;
        public const int MaxRecentItems = 10;
        public const int ShortDelayMs = 3000;
        public const int ServerPollPort = 8000;
        public const int SmallBufferSize = 512; 
        public const int LongDelayMs = 5000;
        public const string ExplorerProcessName = "EXPLORER";
        public const int TitleMaxLength = 25;
        public const int MaxUndoLevels = 5;
        
        public const int NameMaxLength = 64;
        public const int PathMaxLength = 64;
        public const int LogBufferSize = 512;
        public const int CommandBufferSize = 512;
        public const int KeyMaxLength = 32;
        public const int ClickTolerance = 15;
        public const int HotkeyCount = 7;
        public const int DefaultIndex = 1;
        public const int MaxVisibleRows = 4;
        public const int GridSpacing = 6;
        public const int FontPointSize = 12;

        public const int ProgressStep = 50;  
        public const int ScrollStep = 50;
        public const int ThumbnailWidth = 150;

        public const int ImageDpi = 86;
        /// <summary>
        /// Four dots, not three; TruncateLongStrings puts it between the kept head and tail, so a
        /// shortened argument ends up as the limit rounded down to even, plus four characters.
        /// </summary>
        public const string EllipsisText = "....";
        public const int TruncateSuffixLength = 10;
        public const string PathSeparator = "/";
        /// <summary>
        /// JoinArrayValuesRange appends this after every non-empty value and then removes its
        /// length, two characters here, from the end, so the text can change without touching that
        /// method.
        /// </summary>
        public const string ListSeparator = ", ";
        public const int IconSize = 16;
        public const int ReadChunkSize = 512;
        public const int DialogWidth = 400;
        public const int ConnectTimeoutMs = 3500;

        public const int ReconnectAttempts = 5;
        public const int WindowWidth = 800;
        /// <summary>
        /// Largest allowed difference per pixel between the summed A, R, G and B channels of two
        /// bitmaps in ImagesEqual; each sum ranges from 0 to 1020, so 100 is roughly a tenth of the
        /// full range.
        /// </summary>
        public const int SimilarityThreshold = 100;
        public const int ResponseTimeoutMs = 35000;
        /// <summary>
        /// Milliseconds passed to Process.WaitForInputIdle for each other process that has a main
        /// window in WaitForOtherProcessesIdle, so with n such processes that call can block for up
        /// to n times 4 seconds.
        /// </summary>
        public const int WaitForIdleMs = 4000;
        public const int MenuItemLimit = 10;
        public const int TreeIndentPx = 15;
        public const int ItemSpacing = 20;
        public const int MaxTooltipWidth = 250;
        public const int ButtonHeight = 20;
        public const int ExtendedTimeoutMs = 11000;
        public const int ListHeight = 400;
        public const int MinColumnWidth = 50;
        public const int MaxImageWidth = 750;
        public const int ArgumentCount = 7;
        public const int ShortcutCount = 7;
        public const int ZoomSteps = 10;
        public const int PaddingPx = 2;
       
        /// <summary>
        /// Matches the method-name prefix that property get accessors carry when seen through
        /// reflection; for example, a property Name has a getter method named get_Name.
        /// </summary>
        public const string GetterPrefix = "get_";
        public const string AppSettingsSection = "AppSettings";
        /// <summary>
        /// The doubled backslashes are escaped path separators. The path names no hive, so whoever
        /// opens it chooses the root key, and DisablePerfCountersValue is a value name under that
        /// key.
        /// </summary>
        public const string PerfCountersRegistryPath = "SYSTEM\\CurrentControlSet\\Services\\PerfProc\\Performance";
        public const string DisablePerfCountersValue = "Disable Performance Counters";

        /// <summary>
        /// These are static arrays rather than const because C# allows no const arrays, so any
        /// caller can still change their elements at run time.
        /// </summary>
        public static char[] ColonDashQuestionChars = new char[]{':', '-', '?'};
        public static char[] QuoteChars = new char[] {'"', '\''};
        public static char[] DotChars = new char[] {'.'};
        /// <summary>
        /// Holds the same array object as ColonDashQuestionChars, not a copy, so a change to an
        /// element through either field shows in both. Static initializers run in textual order, so
        /// this line must stay below the one it reads, or it would get null.
        /// </summary>
        public static char[] FallbackSpecialChars = ColonDashQuestionChars;
        
        /// <summary>
        /// Resolved once, when a non-const member of AppConstants is first used. It is built
        /// against the folder of the running executable rather than the working directory.
        /// </summary>
        public static readonly string ConfigFilePath = IO.Path.Combine(Application.StartupPath,"config.xml");
        public static readonly string[] ExcludedClassNames = new string[]{"ComboLBox"};

        /// <summary>
        /// Has its own static initialization, separate from the outer class, which runs when
        /// UiDefaults' readonly members are first touched.
        /// </summary>
        public abstract class UiDefaults
        {
            public const int ToolbarButtonSize = 10;
            public const char BulletChar = '•';
            public const int RowHeight = 29;
            public const int LabelHeight = 14;
            public const int StartIndex = 1;
            public const int MaxParallelJobs = 3;
            public const int FormPadding = 13;
            public const int SeparatorWidth = 6;
            public const int DefaultZoomLevel = 5;
            public const int TabStopCount = 3;
            public const int BorderWidth = 2;
            public const int GutterWidth = 2;
            public const int CheckboxSize = 7;
            public const int SpinnerStep = 20;
            public const int SliderRange = 50;
            public const int TooltipDelay = 30;
            /// <summary>
            /// File dialog filter format: descriptions and patterns alternate, separated by '|',
            /// and patterns within one entry are separated by ';'. That gives two entries here.
            /// </summary>
            public const string ExecutableFileFilter = "Programs|*.exe;*.bat;*.cmd;*.vbs;*.com|All files (*.*)|*.*";
            /// <summary>
            /// MenuFont is the system menu font, which DrawTextImageOffset reads by name;
            /// CaptionFont is its bold form.
            /// </summary>
            public readonly static string DefaultTitle;
            /// <summary>
            /// Built from the system menu font during class initialization, so later changes to the
            /// system font settings are not picked up while the process runs.
            /// </summary>
            public readonly static Font CaptionFont = new Font(SystemFonts.MenuFont, FontStyle.Bold);
            public readonly static Font MenuFont = SystemFonts.MenuFont;
            /// <summary>
            /// Design-time auto-scale base size. ScaleControlToForm divides a form's
            /// AutoScaleBaseSize by it; for example, a form at 6 by 15 scales its controls by 1.2
            /// horizontally and 15/14, about 1.07, vertically.
            /// </summary>
            public readonly static SizeF BaseAutoScaleSize = new SizeF(5, 14);
            /// <summary>
            /// The current scale: the auto-scale size of the system's default font, taken once.
            /// </summary>
            public readonly static SizeF CurrentAutoScaleSize = Form.GetAutoScaleSize(SystemFonts.DefaultFont);
            public readonly static Color HighlightColor = Color.Black;
            public readonly static int DefaultDpi;

            public abstract class TipMessages
            {
                public const string TipsSection = "Tips";

                /// <summary>
                /// Each TipPair is built from an AppSettingsStore key and a message text, all when
                /// TipMessages is first used, so those keys must already be readable at that point.
                /// </summary>
                public readonly static TipPair RecordingTip = new TipPair(AppSettingsStore.TipRecordKey, "To record your actions, switch to any software application and execute your actions.");
                public readonly static TipPair ImageSettingsTip = new TipPair(AppSettingsStore.TipStopRecordKey, "You can adjust actions' image recording preference. Simply go to the Recording tab in Tools-Options.");
                public readonly static TipPair MoveItemsTip = new TipPair(AppSettingsStore.TipMoveItemsKey, "Use the arrow buttons to move an item with it's child-items. To move individual items, simply drag them.");
                public readonly static TipPair DemoTip = new TipPair(AppSettingsStore.TipTutorialsKey, "For a demonstration of Tut features, check the tutorials under Tut-Menu.");
                public readonly static TipPair RunItemTip = new TipPair(AppSettingsStore.TipExplorerOpKey, "To run a program, use the Run Item (under Item-New menu).");
            }
        }

        public abstract class DataFileNames
        {
            public const string ItemTypesFileName = "Item Types.TUT";
            public const string ScreenshotsFileName = "Screenshots.TUT";
        }

        public abstract class KeyFileSettings
        {
            public const int KeyFileBufferSize = 1024;
            public const string KeyFileName = "KeyFile.xml";
            public const string RootElementName = "Root";
            public const string IdElementName = "ID";
            public const string CodeElementName = "Code";
            /// <summary>
            /// ASCII encoding turns any character outside 0 to 127 into '?', so key file text must
            /// stay within that range to read back unchanged.
            /// </summary>
            public readonly static System.Text.Encoding AsciiEncoding = System.Text.Encoding.ASCII;

        }
        public abstract class ScriptPhases
        {
            public const string TextPhase = "text";
            public const string PrePhase = "pre";
            public const string PostPhase = "post";
        }
        public abstract class WindowClassNames
        {
            public const string GenericWindowClass = "GenericWindow";
            public const string ButtonClass = "Button";
            public const string PushButtonClass = "PushButton";
            public const string RadioButtonClass = "RadioButton";
            public const string CheckBoxClass = "CheckBox";
            public const string GroupBoxClass = "GroupBox";
            public const string OwnerDrawnButtonClass = "OwnerDrawnButton";
            public const string EditClass = "Edit";
            public const string StaticClass = "Static";
            public const string ComboBoxClass = "ComboBox";
            public const string ComboBoxExClass = "ComboBoxEx";
            public const string ListBoxClass = "ListBox";
            public const string ListViewClass = "ListView";
            public const string HeaderClass = "Header";
            public const string ScrollBarClass = "ScrollBar";
            public const string TreeViewClass = "TreeView";
            public const string RichEditClass = "RichEdit";
            public const string TabControlClass = "TabControl";
            public const string ToolBarClass = "ToolBar";
            public const string TrackBarClass = "TrackBar";
            public const string UpDownClass = "UpDown";
            public const string SysTrayClass = "SysTray";
            public const string SysStartBarClass = "SysStartBar";
        }
        /// <summary>
        /// Every class name here is lower case, unlike the mixed-case names in WindowClassNames, so
        /// a match against them needs the other side lower-cased or a case-insensitive comparison.
        /// </summary>
        public abstract class Win32ClassNames
        {
            public const int ClassLookupTimeoutMs = 150;
            public const string Win32ButtonClass = "button";
            public const string Win32EditClass = "edit";
            public const string Win32StaticClass = "static";
            public const string Win32ComboBoxClass = "combobox";
            public const string Win32ComboBoxExClass = "comboboxex32";
            public const string Win32ListBoxClass = "listbox";
            public const string Win32ListViewClass = "syslistview32";
            public const string Win32HeaderClass = "sysheader32";
            public const string Win32ScrollBarClass = "scrollbar";
            public const string Win32TreeViewClass = "systreeview32";
            public const string Win32TabControlClass = "systabcontrol32";
            public const string Win32ToolBarClass = "toolbarwindow32";
            public const string Win32TrackBarClass = "msctls_trackbar32";
            public const string Win32UpDownClass = "msctls_updown32";
            public const string Win32RichEditClass = "richedit";
            public const string Win32TrayNotifyClass = "traynotifywnd";
            public const string Win32TrayWindowClass = "shell_traywnd";
        }
        public abstract class GeneratorInfo
        {
            public const string GeneratorExeName = "TutNGen.exe";
        }
        
	}
}
