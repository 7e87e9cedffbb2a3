/*
 * Builds the main window of a playback application: a checked playlist, Play, Pause and Stop
 * buttons, a play-speed slider and the menus that open, import and export playlists. The
 * constructor lays out the designer controls and then adds the playlist, and OnLoad finishes setup
 * through Init. Starting playback docks the window as a borderless bar and registers Ctrl+Shift
 * hot keys. Stop releases those keys and the controller, restores the normal window and
 * re-evaluates the buttons. Play is enabled only while some item is checked and nothing is
 * running.
 */
using System;
using CAppCommunicator;
using YSurgery;
using CPlayBack;
using System.IO;
using YTranslator;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using YGlobalDefinitions;

namespace AppRunner
{
    public class MainForm : AppRunner.PlayableAppBar
    {
        #region Constants
        /// <summary>
        /// Height in pixels that InitFlow passes to ToBar when the window collapses into a bar for
        /// playback.
        /// </summary>
        public const int BarHeight = 126;
        /// <summary>
        /// Appended to the window title by Init when the license check fails.
        /// </summary>
        protected const string UnregisteredSuffix = " (Unregistered)";
        #endregion
        #region Fields
        protected AppRunner.PlaylistBox Playlist;
        private IContainer components;
        protected AppRunner.AppMenuBar AppMenu;
        protected AppRunner.AppMenuItem OpenMenuItem;
        protected AppRunner.AppMenuItem NewMenuItem;
        protected AppRunner.AppMenuItem ExitMenuItem;
        protected AppRunner.AppMenuItem FileSeparatorTop;
        protected AppRunner.AppMenuItem FileMenu;
        protected System.Windows.Forms.ContextMenu ListContextMenu;
        protected AppRunner.AppMenuItem CheckAllMenuItem;
        protected AppRunner.AppMenuItem UncheckAllMenuItem;
        protected System.Windows.Forms.TrackBar SpeedTrackBar;
        protected AppRunner.AppMenuItem ToolsMenu;
        protected AppRunner.AppMenuItem OptionsMenuItem;
        protected System.Windows.Forms.ContextMenu FormContextMenu;
        protected AppRunner.AppMenuItem GenerateHtmlMenuItem;
        protected System.Windows.Forms.MenuItem ContextGenerateHtmlItem;
        protected AppRunner.AppMenuItem SelectionMenu;
        protected AppRunner.AppMenuItem ItemMenu;
        protected AppRunner.AppMenuItem PropertiesMenuItem;
        protected System.Windows.Forms.MenuItem ImportMenuItem;
        protected System.Windows.Forms.MenuItem FileSeparatorBottom;
        protected System.Windows.Forms.Label SlowLabel;
        protected System.Windows.Forms.Label FastLabel;
        protected AppRunner.TutFileDialog FileChooser;
        protected System.Windows.Forms.ToolTip ToolTips;
        protected System.Windows.Forms.MenuItem TutMenu;
        protected System.Windows.Forms.MenuItem AboutMenuItem;
        /// <summary>
        /// Path of the loaded playlist; null or empty means none, and the FilePath property
        /// rebuilds the title from it.
        /// </summary>
        private string sFilePath = null;
        /// <summary>
        /// Null when registered, which C# string concatenation treats as empty, so the title then
        /// has no suffix.
        /// </summary>
        private string sTitlePostfox;
        private bool bRegistered;
        /// <summary>
        /// Registration id read in Init and shown by the About dialog.
        /// </summary>
        private int iVer;
        private System.Windows.Forms.MenuItem miRestoreTips;
        private System.Windows.Forms.MenuItem miToolsSeparator;
        protected System.Windows.Forms.Label PlaySpeedLabel;
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed form.
        /// </summary>
        private static AppRunner.MainForm _UIApp;
        #endregion
        #region Properties
        protected virtual string TITLE { get { return AppConstants.PlayerTitle; } }
        protected virtual Int32 LIST_LEFT_DEFAULT { get { return 144; } }
        /// <summary>
        /// Converts the list's designer left edge into current pixels: 144 × AutoScaleBaseSize
        /// width 5 ÷ current auto-scale width. With a current width of 5 it stays 144; with 6 it
        /// becomes 120.
        /// </summary>
        protected Int32 ScaledListLeft
        {
            get
            {
                SizeF dDefScale = (SizeF)AutoScaleBaseSize;
                float flLIST_LEFT = LIST_LEFT_DEFAULT * dDefScale.Width;
                SizeF dAutoScale = YGlobalDefinitions.AppConstants.UiDefaults.CurrentAutoScaleSize;
                return (Int32)((flLIST_LEFT) / dAutoScale.Width);
            }
        }
        public static MainForm Instance { get { return _UIApp; } }
        public string FilePath
        {
            get { return sFilePath; }
            // Each assignment rebuilds the title, e.g. a path ending in "Demo.tut" gives TITLE +
            // suffix + " - Demo"; null or "" drops the " - name" part.
            set
            {
                sFilePath = value;
                if ((sFilePath == null) || (sFilePath == ""))
                {
                    Text = TITLE + sTitlePostfox;
                    return;
                }
                Text = TITLE + sTitlePostfox + " - " + Path.GetFileNameWithoutExtension(sFilePath);
            }
        }
        #endregion
        public MainForm()
        {                                    
            //
            // Required for Windows Form Designer support
            //
            AutoScale = false;
            // InitializeComponent must come first: InitActiveListBox reads ListContextMenu and
            // AutoScaleBaseSize, which it creates and sets.
            InitializeComponent();            
            _UIApp = this;
            InitActiveListBox();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Init runs before flat styling and font scaling so that the controls and menus it
            // prepares are styled and scaled as well.
            Init();
            YGlobalDefinitions.Utilities.ApplyFlatStyleRecursive(this);
            ScaleFonts(this);
        }

        /// <summary>
        /// Multiplies every descendant's font size by the ratio of the current auto-scale width to
        /// the form font's width, recursing depth first. If the form font's width is 5 and the
        /// current width is 6, an 8.25 pt font becomes 9.9 pt. When the two sizes are equal,
        /// nothing is changed.
        /// </summary>
        protected void ScaleFonts(Control control)
        {
            SizeF sfDefFontScale = Form.GetAutoScaleSize(this.Font);             
            SizeF SFAutoScale = YGlobalDefinitions.AppConstants.UiDefaults.CurrentAutoScaleSize;
            if (sfDefFontScale == SFAutoScale)
                return;
            foreach(Control item in control.Controls)
            {
                Font fOld = item.Font;                
                item.Font = new Font(fOld.FontFamily, fOld.Size*SFAutoScale.Width/sfDefFontScale.Width, fOld.Style, fOld.Unit, fOld.GdiCharSet, fOld.GdiVerticalFont);
                ScaleFonts(item);
            }            
        }

        /// <summary>
        /// Must run after the handles and designer controls exist. It loads the button images and
        /// context menus, subscribes to hot keys and list events, reads the license state and
        /// restores the saved speed, then sets the initial button and list state.
        /// </summary>
        protected virtual void  Init()
        {
            FillImages();
            InitContextMenus();
            CAppCommunicator.KeyboardMonitor.OnCtrlShiftKeyPress += new YGlobalDefinitions.SpecialKeysEventHandler(OnCtrlShiftKeyPress);            
            Playlist.PropertiesRequested += new EventHandler(Playlist_PropertiesRequested);
            bRegistered = LicenseVerifier.VerifyRegistration();
            iVer = LicenseVerifier.GetRegistrationId();

            if (!bRegistered)
            {                
                sTitlePostfox = UnregisteredSuffix;
                // Reassigning the property reruns its setter so the new suffix appears in the
                // title.
                FilePath = FilePath;
            }
            if ((sFilePath == null) || (sFilePath == "")) {
                Text = TITLE + sTitlePostfox;
            }

            FileChooser = new TutFileDialog();

            LoadPlaySpeed();
            SetButtons();
            ResizeListBox();
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            // Only an existing file is accepted; anything else yields "", and the drop is ignored.
            string FilePath=GetDroppedFilePath(e.Data);
            if (FilePath!="")
            {
                // A drop is treated like Open, not Import, so the dirty check runs and the
                // playlist is replaced.
                OpenFile(FilePath, true);
            }
        }              

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Shows the copy cursor only for a drag whose first file exists.
            if (GetDroppedFilePath(e.Data) !="")
            {
                e.Effect=DragDropEffects.Copy;
            }
            else
            {
                e.Effect=DragDropEffects.None;
            }            
        }

        
        /// <summary>
        /// Returns the first dropped path if it names an existing file, otherwise "". Directories
        /// fail File.Exists, and any exception while reading the data also gives "".
        /// </summary>
        private string GetDroppedFilePath(IDataObject data)
        {
            string FilePath="";
            try
            {
                if (data.GetDataPresent(DataFormats.FileDrop)==true)
                {
                    string[] files=(string[])data.GetData(DataFormats.FileDrop);
                    string asFilePath=files[0];
                    if (File.Exists(asFilePath))
                        FilePath=asFilePath;
                }
            }
            catch(Exception)
            {
            }
            return FilePath;
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing) 
            {
                // The event is static, so it must be unhooked here or the monitor keeps this form
                // reachable. A new delegate with the same target and method removes the earlier
                // one.
                CAppCommunicator.KeyboardMonitor.OnCtrlShiftKeyPress -= new YGlobalDefinitions.SpecialKeysEventHandler(OnCtrlShiftKeyPress);
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        #region Code Generated by  Designer

        // NOTE: The following procedure is required by the Designer
        // It can be modified using the Designer. 
        // Do not modify it using the code editor.
        //

        #region ActiveListBox
        protected virtual void InitActiveListBox()
        {
            // A subclass may already have created the list, in which case it is left as is.
            if(Playlist != null) {
                return;
            }
            Playlist = new PlaylistBox();
            Playlist.ContextMenu = ListContextMenu;
            Playlist.Dock = DockStyle.Right;
            Playlist.Location = new System.Drawing.Point(ScaledListLeft, 0);
            Playlist.Name = "listBox1";
            // Fills the space right of the buttons: with the designer client width of 698 and a
            // left edge of 144, the list is 554 wide.
            Playlist.Size = new System.Drawing.Size(ClientSize.Width - ScaledListLeft, 344);
            Playlist.TabIndex = 5;
            Playlist.ThreeDCheckBoxes = true;
            Playlist.ItemCheck += new ItemCheckEventHandler(Item_Check);
            Controls.Add(Playlist);
            Playlist.BringToFront();
        }
        #endregion ActiveListBox
        #region InitContextMenus
        /// <summary>
        /// A menu item can have only one parent, so clones of the main-menu items are put into the
        /// form and list context menus. They share the originals' Click handlers.
        /// </summary>
        protected virtual void InitContextMenus()
        {            
            ContextGenerateHtmlItem = GenerateHtmlMenuItem.CloneMenu();
            FormContextMenu.MenuItems.Add(OptionsMenuItem.CloneMenu());
            FormContextMenu.MenuItems.Add(ContextGenerateHtmlItem);

            this.ListContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.CheckAllMenuItem.CloneMenu(),
                this.UncheckAllMenuItem.CloneMenu()});
            
            this.ListContextMenu.MenuItems.Add(new MenuItem("-"));
            MenuItem miProperties = PropertiesMenuItem.CloneMenu();
            miProperties.Visible = true;
            this.ListContextMenu.MenuItems.Add(miProperties);
            
        }
        #endregion InitContextMenus
        #region tbPlaySpeed
        private void LoadPlaySpeed()
        {
            // Turns the stored percentage back into a slider position. With the TrackBar's default
            // Maximum of 10, a stored 50 gives 50 / 10 = 5.
            SpeedTrackBar.Value = AppSettingsStore.GetInt(AppSettingsStore.PlaySpeedPercentKey) / SpeedTrackBar.Maximum;
            ApplySpeed();
        }
        private void SavePlaySpeed()
        {
            // Applies the current slider position and persists the same percentage that
            // LoadPlaySpeed reads back.
            int iValue = ApplySpeed();
            AppSettingsStore.SetValue(AppSettingsStore.PlaySpeedPercentKey, iValue);
        }
        #endregion tbPlaySpeed
        #region InitializeComponents
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnPlay = new CComponents.ImageTextButton();
            this.AppMenu = new AppRunner.AppMenuBar();
            this.FileMenu = new AppRunner.AppMenuItem();
            this.NewMenuItem = new AppRunner.AppMenuItem();
            this.OpenMenuItem = new AppRunner.AppMenuItem();
            this.FileSeparatorTop = new AppRunner.AppMenuItem();
            this.ImportMenuItem = new System.Windows.Forms.MenuItem();
            this.FileSeparatorBottom = new System.Windows.Forms.MenuItem();
            this.ExitMenuItem = new AppRunner.AppMenuItem();
            this.SelectionMenu = new AppRunner.AppMenuItem();
            this.CheckAllMenuItem = new AppRunner.AppMenuItem();
            this.UncheckAllMenuItem = new AppRunner.AppMenuItem();
            this.ItemMenu = new AppRunner.AppMenuItem();
            this.PropertiesMenuItem = new AppRunner.AppMenuItem();
            this.ToolsMenu = new AppRunner.AppMenuItem();
            this.GenerateHtmlMenuItem = new AppRunner.AppMenuItem();
            this.OptionsMenuItem = new AppRunner.AppMenuItem();
            this.miToolsSeparator = new System.Windows.Forms.MenuItem();
            this.miRestoreTips = new System.Windows.Forms.MenuItem();
            this.TutMenu = new System.Windows.Forms.MenuItem();
            this.AboutMenuItem = new System.Windows.Forms.MenuItem();
            this.ListContextMenu = new System.Windows.Forms.ContextMenu();
            this.SpeedTrackBar = new System.Windows.Forms.TrackBar();
            this.SlowLabel = new System.Windows.Forms.Label();
            this.FastLabel = new System.Windows.Forms.Label();
            this.FormContextMenu = new System.Windows.Forms.ContextMenu();
            this.PlaySpeedLabel = new System.Windows.Forms.Label();
            this.btnPause = new CComponents.ToggleButton();
            this.btnStop = new CComponents.ImageTextButton();
            this.ToolTips = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.SpeedTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPlay
            // 
            this.btnPlay.BottomText = null;
            this.btnPlay.Enabled = false;
            this.btnPlay.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.4F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnPlay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPlay.ImageOnButton = null;
            this.btnPlay.Location = new System.Drawing.Point(8, 4);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(125, 32);
            this.btnPlay.TabIndex = 1;
            this.btnPlay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ToolTips.SetToolTip(this.btnPlay, "Play");
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // AppMenu
            // 
            this.AppMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.FileMenu,
            this.SelectionMenu,
            this.ItemMenu,
            this.ToolsMenu,
            this.TutMenu});
            this.AppMenu.MenuVisible = true;
            // 
            // FileMenu
            // 
            this.FileMenu.Index = 0;
            this.FileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.NewMenuItem,
            this.OpenMenuItem,
            this.FileSeparatorTop,
            this.ImportMenuItem,
            this.FileSeparatorBottom,
            this.ExitMenuItem});
            this.FileMenu.Text = "&File";
            this.FileMenu.Popup += new System.EventHandler(this.miFile_Popup);
            // 
            // NewMenuItem
            // 
            this.NewMenuItem.Index = 0;
            this.NewMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.NewMenuItem.Text = "&New";
            this.NewMenuItem.Click += new System.EventHandler(this.miNew_Click);
            // 
            // OpenMenuItem
            // 
            this.OpenMenuItem.Index = 1;
            this.OpenMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.OpenMenuItem.Text = "&Open...";
            this.OpenMenuItem.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // FileSeparatorTop
            // 
            this.FileSeparatorTop.Index = 2;
            this.FileSeparatorTop.Text = "-";
            // 
            // ImportMenuItem
            // 
            this.ImportMenuItem.Index = 3;
            this.ImportMenuItem.Text = "&Import...";
            this.ImportMenuItem.Click += new System.EventHandler(this.miImport_Click);
            // 
            // FileSeparatorBottom
            // 
            this.FileSeparatorBottom.Index = 4;
            this.FileSeparatorBottom.Text = "-";
            // 
            // ExitMenuItem
            // 
            this.ExitMenuItem.Index = 5;
            this.ExitMenuItem.Text = "E&xit";
            this.ExitMenuItem.Click += new System.EventHandler(this.miExit_Click);
            // 
            // SelectionMenu
            // 
            this.SelectionMenu.Index = 1;
            this.SelectionMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.CheckAllMenuItem,
            this.UncheckAllMenuItem});
            this.SelectionMenu.Text = "&Selection";
            this.SelectionMenu.Popup += new System.EventHandler(this.miSelection_Popup);
            // 
            // CheckAllMenuItem
            // 
            this.CheckAllMenuItem.Index = 0;
            this.CheckAllMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.CheckAllMenuItem.Text = "&Checkmark All Items";
            this.CheckAllMenuItem.Click += new System.EventHandler(this.miSelectAll_Click);
            // 
            // UncheckAllMenuItem
            // 
            this.UncheckAllMenuItem.Index = 1;
            this.UncheckAllMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
            this.UncheckAllMenuItem.Text = "&UnCheckmark All Items";
            this.UncheckAllMenuItem.Click += new System.EventHandler(this.miSelectNone_Click);
            // 
            // ItemMenu
            // 
            this.ItemMenu.Index = 2;
            this.ItemMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.PropertiesMenuItem});
            this.ItemMenu.Text = "&Item";
            this.ItemMenu.Popup += new System.EventHandler(this.miItem_Popup);
            // 
            // PropertiesMenuItem
            // 
            this.PropertiesMenuItem.Index = 0;
            this.PropertiesMenuItem.Text = "&Properties";
            this.PropertiesMenuItem.Click += new System.EventHandler(this.miItemChangeCaption_Click);
            // 
            // ToolsMenu
            // 
            this.ToolsMenu.Index = 3;
            this.ToolsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.GenerateHtmlMenuItem,
            this.OptionsMenuItem,
            this.miToolsSeparator,
            this.miRestoreTips});
            this.ToolsMenu.Text = "&Tools";
            this.ToolsMenu.Popup += new System.EventHandler(this.miRecord_Popup);
            // 
            // GenerateHtmlMenuItem
            // 
            this.GenerateHtmlMenuItem.Index = 0;
            this.GenerateHtmlMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
            this.GenerateHtmlMenuItem.Text = "&Generate Html";
            this.GenerateHtmlMenuItem.Click += new System.EventHandler(this.miGenerateHtml_Click);
            // 
            // OptionsMenuItem
            // 
            this.OptionsMenuItem.Index = 1;
            this.OptionsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.OptionsMenuItem.Text = "&Options...";
            this.OptionsMenuItem.Click += new System.EventHandler(this.miRecordOptionsDlg_Click);
            // 
            // miToolsSeparator
            // 
            this.miToolsSeparator.Index = 2;
            this.miToolsSeparator.Text = "-";
            // 
            // miRestoreTips
            // 
            this.miRestoreTips.Index = 3;
            this.miRestoreTips.Text = "&Restore Tips";
            this.miRestoreTips.Click += new System.EventHandler(this.miRestoreTips_Click);
            // 
            // TutMenu
            // 
            this.TutMenu.Index = 4;
            this.TutMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.AboutMenuItem});
            this.TutMenu.Text = "T&ut";
            // 
            // AboutMenuItem
            // 
            this.AboutMenuItem.Index = 0;
            this.AboutMenuItem.Text = "&About...";
            this.AboutMenuItem.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // SpeedTrackBar
            // 
            this.SpeedTrackBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.SpeedTrackBar.LargeChange = 2;
            this.SpeedTrackBar.Location = new System.Drawing.Point(72, 72);
            this.SpeedTrackBar.Name = "trbPlaySpeed";
            this.SpeedTrackBar.Size = new System.Drawing.Size(64, 45);
            this.SpeedTrackBar.TabIndex = 5;
            this.SpeedTrackBar.TickFrequency = 0;
            this.SpeedTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.ToolTips.SetToolTip(this.SpeedTrackBar, "Play Speed");
            this.SpeedTrackBar.Value = 5;
            this.SpeedTrackBar.Scroll += new System.EventHandler(this.tbPlaySpeed_Scroll);
            // 
            // SlowLabel
            // 
            this.SlowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.SlowLabel.Location = new System.Drawing.Point(78, 110);
            this.SlowLabel.Name = "lbSlow";
            this.SlowLabel.Size = new System.Drawing.Size(40, 16);
            this.SlowLabel.TabIndex = 21;
            this.SlowLabel.Text = "Slow";
            // 
            // FastLabel
            // 
            this.FastLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.FastLabel.Location = new System.Drawing.Point(107, 110);
            this.FastLabel.Name = "lbFast";
            this.FastLabel.Size = new System.Drawing.Size(40, 16);
            this.FastLabel.TabIndex = 22;
            this.FastLabel.Text = "Fast";
            // 
            // FormContextMenu
            // 
            this.FormContextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // PlaySpeedLabel
            // 
            this.PlaySpeedLabel.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.PlaySpeedLabel.Location = new System.Drawing.Point(20, 76);
            this.PlaySpeedLabel.Name = "lbPlaySpeed";
            this.PlaySpeedLabel.Size = new System.Drawing.Size(72, 16);
            this.PlaySpeedLabel.TabIndex = 20;
            this.PlaySpeedLabel.Text = "Play Speed:";
            // 
            // btnPause
            // 
            this.btnPause.BottomText = "Ctrl+Shift+P";
            this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPause.Font = new System.Drawing.Font("Arial Black", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnPause.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPause.ImageOnButton = null;
            this.btnPause.IsPushed = false;
            this.btnPause.Location = new System.Drawing.Point(8, 39);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(59, 32);
            this.btnPause.TabIndex = 4;
            this.btnPause.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ToolTips.SetToolTip(this.btnPause, "Pause (Ctrl+Shift+P)");
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.SystemColors.Control;
            this.btnStop.BottomText = "Ctrl+Shift+S";
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStop.Font = new System.Drawing.Font("Arial Black", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnStop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnStop.ImageOnButton = null;
            this.btnStop.Location = new System.Drawing.Point(74, 39);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(59, 32);
            this.btnStop.TabIndex = 3;
            this.btnStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ToolTips.SetToolTip(this.btnStop, "Stop (Ctrl+Shift+S)");
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // ToolTips
            // 
            this.ToolTips.AutoPopDelay = 5000;
            this.ToolTips.InitialDelay = 500;
            this.ToolTips.ReshowDelay = 100;
            this.ToolTips.ShowAlways = true;
            // 
            // UIAppBar
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 350);
            this.ContextMenu = this.FormContextMenu;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.FastLabel);
            this.Controls.Add(this.SlowLabel);
            this.Controls.Add(this.SpeedTrackBar);
            this.Controls.Add(this.PlaySpeedLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.AppMenu;
            this.Name = "UIAppBar";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.SizeChanged += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.SpeedTrackBar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponents
        #region FillImages
        /// <summary>
        /// Sizes each button glyph to half its button height, so the 32-pixel buttons get 16-pixel
        /// images; it must run after InitializeComponent has sized them.
        /// </summary>
        protected virtual void FillImages()
        {
            Icon=YGlobalDefinitions.YResources.AppResources.AppLargeIcon;
            btnPlay.ImageOnButton=YGlobalDefinitions.Utilities.CreateSpecialImage(enumSpecialImage.Play, btnPlay.Height/2);
            btnStop.ImageOnButton=YGlobalDefinitions.Utilities.CreateSpecialImage(enumSpecialImage.Stop, btnStop.Height/2);
            btnPause.ImageOnButton=YGlobalDefinitions.Utilities.CreateSpecialImage(enumSpecialImage.Pause, btnPause.Height/2);
        }
        #endregion FillImages
        #endregion Code Generated by Designer
        #region btnStop
        protected virtual void btnStop_Click(object sender, System.EventArgs e)
        {
            Stop();
        }
        #endregion btnStop
        #region SetButtons
        /// <summary>
        /// Stop is enabled only while the communicator holds control; Pause shows the current pause
        /// flag and is enabled only while playing.
        /// </summary>
        protected override void SetButtons()
        {            
            btnStop.Enabled = CAppCommunicator.Communicator.IsUnderControl;
            btnPause.IsPushed = YSurgery.PlaybackState.Pause;
            btnPause.Enabled = YSurgery.PlaybackState.IsPlaying;
            RefreshCheckButton();            
        }
        
        #endregion
        #region CtrlShift...
        private void btnPause_Click(object sender, System.EventArgs e)
        {
            // Toggles the shared pause flag, then refreshes the buttons so the pushed state
            // matches it.
            YSurgery.PlaybackState.Pause = !YSurgery.PlaybackState.Pause;
            SetButtons();
        }
        /// <summary>
        /// Ctrl+Shift+S stops and Ctrl+Shift+P acts like a click on Pause; any other key is passed
        /// back as unhandled.
        /// </summary>
        private void OnCtrlShiftKeyPress(object sender, YGlobalDefinitions.SpecialKeysEventArgs ea)
        {
            Keys key = ea.Key;
            ea.Handled = true;
            if (key == Keys.S)
            {
                Stop();
            }
            else
                if (key == Keys.P)
            {
                // Uses PerformClick so the hot key follows the same toggle-and-refresh path as the
                // mouse.
                btnPause.PerformClick();
            }
            else ea.Handled = false;
        }
        #endregion CtrlShift...
        #region InitFlow
        /// <summary>
        /// Switches to playback mode: collapses to a borderless bar of BarHeight with the menu
        /// hidden and marks the selected item as current when the index is valid. It then takes
        /// focus for the controlled window and registers the P and S hot keys. If either step
        /// throws, playback is stopped and the error shown.
        /// </summary>
        protected override void InitFlow()
        {
            base.InitFlow();
            ToBar(BarHeight);
            SuspendLayout();
            try
            {
                FormBorderStyle = FormBorderStyle.None;
                AppMenu.MenuVisible = false;
                int iIndex = Playlist.SelectedIndex;                
                if ((iIndex >= 0) && (iIndex < Playlist.Items.Count)) {
                    Playlist.SetCurrentOp(iIndex);
                }
            }
            finally { ResumeLayout(); }
            try
            {
                CAppCommunicator.Communicator.ActivateWindow();
                CAppCommunicator.KeyboardMonitor.RegisterHotKeys(Keys.P, Keys.S);
            }
            catch(Exception exc)
            {
                Stop();
                base.ShowError(exc);
            }            
        }
        #endregion InitFlow
        
        /// <summary>
        /// Gives the docked bar its menu and border back. Stop comes here again once playback
        /// ends; the undocked form is left alone, since Mono sizes the window to its client area
        /// without the menu each time FormBorderStyle is set.
        /// </summary>
        public override void ToForm()
        {
            if (!IsDocked)
                return;
            SuspendLayout();
            try
            {
                AppMenu.MenuVisible = true;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            finally { ResumeLayout(); }

            // The base call comes after the menu and border are restored inside the suspended
            // layout.
            base.ToForm();          
        }

        /// <summary>
        /// Order matters: playback ends first, then control and hot keys are released, the window
        /// is restored, and finally SetButtons reads the released state to disable Stop.
        /// </summary>
        protected override void Stop()
        {
            base.Stop();
            CAppCommunicator.Communicator.ReleaseControl();
            CAppCommunicator.KeyboardMonitor.ReleaseHotKeys();
            ToForm();
            SetButtons();
        }

        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Playback is stopped before the unsaved-changes prompt, so no run continues behind
            // the dialog.
            Stop();
            try
            {
                if (!CheckContinueDirty())
                {
                    // Cancelling here keeps the window open and skips saving the speed.
                    e.Cancel = true;
                    return;
                }
                // Any exception from the prompt or the save is swallowed, so the close still goes
                // ahead.
                SavePlaySpeed();
            }
            catch(Exception)
            {
            }
            
            
        }
        protected override void OnHandleDestroyed(EventArgs e)
        {            
            base.OnHandleDestroyed (e);
            // Lets the launcher end the application once this form's handle is gone and no window
            // remains.
            Launcher.ExitIfNoWindow();
        }

        private void MainForm_Resize(object sender, System.EventArgs e)
        {
            ResizeListBox();            
        }

        /// <summary>
        /// Keeps the list's width equal to the client width minus the scaled left edge on each
        /// resize; it is called from Init before the list might otherwise be sized stale.
        /// </summary>
        private void ResizeListBox()
        {
            if (Playlist != null)
            {
                Playlist.Width = ClientSize.Width-ScaledListLeft;
            }
        }

        #region miTut2
        private void miTut2_Click(object sender, System.EventArgs e)
        {
            GetHtml();
        }
        /// <summary>
        /// Exports the playlist items to HTML, named after the loaded file without extension, or
        /// with null when no file is loaded. The generator hides its footer when registered. It is
        /// disposed even if the export throws. An empty result path means nothing was produced;
        /// otherwise the file is opened with the shell's default handler.
        /// </summary>
        private void GetHtml()
        {
            HtmlGenerator hC = new HtmlGenerator();

            hC.SetHideFooter(bRegistered);
           
            string sHtmlFilePath = null;
            if ((sFilePath != null) && (sFilePath != ""))
            {
                    sHtmlFilePath = Path.GetFileNameWithoutExtension(sFilePath);
            }
            string sPath;
            try
            {
                sPath = hC.ExportList(Playlist.ListOfItems, sHtmlFilePath);
            }
            finally
            {
                hC.Dispose();
            }
            if (sPath == "")
                return;
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sPath));
            if (p != null) p.Dispose();
        }
        #endregion miTut2
        private void miExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void miOpen_Click(object sender, System.EventArgs e)
        {
            Open(true);
        }
        private void miImport_Click(object sender, System.EventArgs e)
        {
            Open(false);
        }
        /// <summary>
        /// true opens a playlist, replacing the current one; false imports with the dialog titled
        /// "Import". An empty path from the dialog means the user cancelled.
        /// </summary>
        private void Open(bool bOpenOrImport)
        {
            string sPath;
            if(bOpenOrImport)
            {
                sPath = FileChooser.ShowOpenDialog();
            }
            else
            {
                sPath = FileChooser.ShowOpenDialog("Import");
            }
            
            if (sPath == "")
                return;
            OpenFile(sPath, bOpenOrImport);
        }
        /// <summary>
        /// Loads the file through DataBoxSerializer and hands its data to the list, with the flag
        /// telling it to open or import. Only an open asks about unsaved changes and then checks
        /// every item. Both set FilePath, so the title shows the file just loaded. Any load failure
        /// is reported as a file-open error, and the current path is left unchanged.
        /// </summary>
        public void OpenFile(string FilePath, bool bOpenOrImport)
        {
            if ((FilePath == null) || (FilePath == ""))
                return;
            if ((bOpenOrImport) && (!CheckContinueDirty()))
                return;
            try
            {
                DataBox db;
                DataBoxSerializer serializer = new DataBoxSerializer();
                db = serializer.Load(FilePath);
                Playlist.OpenDataFile(db.Data, bOpenOrImport);
                this.FilePath = FilePath;
                if (bOpenOrImport)
                {
                    SetCheckMark(false);
                }
            }
            
            catch (Exception)
            {
                ShowError(new YGlobalDefinitions.YFileOpenException(FilePath));                
                return;
            }
        }
        private void miNew_Click(object sender, System.EventArgs e)
        {
            if (CheckContinueDirty())
            {
                // Clears the dirty flag after creating the empty list and removes the path, which
                // resets the title.
                Playlist.NewDataFile();
                Playlist.Changed = false;
                FilePath = null;
            }
        }
        private void miFile_Popup(object sender, System.EventArgs e)
        {
        }
        private void miRecord_Popup(object sender, System.EventArgs e)
        {
        }
        private void contextMenu_Popup(object sender, System.EventArgs e)
        {
        }

        private void miSelectAll_Click(object sender, System.EventArgs e)
        {
            
            SetCheckMark(false);
        }

        private void miSelectNone_Click(object sender, System.EventArgs e)
        {
            SetCheckMark(true);
        }
        

        /// <summary>
        /// The argument is inverted: false checks every item, true unchecks every item. This is why
        /// Select All passes false.
        /// </summary>
        private void SetCheckMark(bool bValue)
        {            
            for (int iIndex= 0; iIndex < Playlist.Items.Count; iIndex++) {
                Playlist.SetItemChecked(iIndex, !bValue);
            }
        }

        /// <summary>
        /// The base form has no unsaved-changes prompt and always allows continuing; overrides can
        /// veto open, new and close.
        /// </summary>
        protected virtual bool CheckContinueDirty()
        {
            return true;
        }

        private void tbPlaySpeed_Scroll(object sender, System.EventArgs e)
        {
            ApplySpeed();
        }
        /// <summary>
        /// Maps the slider to a truncated percentage: Value 5 of Maximum 10 gives 50, Value 3 gives
        /// 30. The same value is applied to playback and returned for saving.
        /// </summary>
        protected int ApplySpeed()
        {
            int iValue=(int)(((float)SpeedTrackBar.Value/(float)SpeedTrackBar.Maximum)*100.0f);
            SetSpeed(iValue);
            return iValue;
        }

        private void miRecordOptionsDlg_Click(object sender, System.EventArgs e)
        {
            OptionsForm dlg;
            dlg = new OptionsForm();
            try
            {
                base.ShowChildDialog(dlg);
            }
            finally
            {
                dlg.Dispose();
            }
        }
        private void miGenerateHtml_Click(object sender, System.EventArgs e)
        {
            GetHtml();
        }
        private void miItemChangeCaption_Click(object sender, System.EventArgs e)
        {
            ShowProperties();
        }
        /// <summary>
        /// Returns Cancel without showing anything when no item is selected. Otherwise it edits the
        /// selected item in a dialog, disposes it, and re-evaluates Play because the item's state
        /// may have changed.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowProperties()
        {
            DialogResult result = DialogResult.Cancel;
            int iIndex = Playlist.SelectedIndex;
            if (iIndex == -1) {
                return result;
            }

            ItemPropertiesDialog dlg = new ItemPropertiesDialog(this.Playlist, Playlist.GetActiveItemAtIndex(iIndex));
	        result=base.ShowChildDialog(dlg);
	        dlg.Dispose();
            RefreshCheckButton();
            return result;
        }
        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            try
            {
                // SetButtons runs in finally, so the buttons are refreshed even when starting
                // playback throws.
                PlayCheckedItems(Playlist);
            }
            finally
            {
                SetButtons();
            }
        }
        protected virtual void miItem_Popup(object sender, EventArgs e)
        {
            // Items under this menu are enabled only while a list item is selected.
            foreach (MenuItem item in ((MenuItem)sender).MenuItems)
            {
                item.Enabled = (Playlist.SelectedIndex == -1) ? false : true;
            }
        }

        private void miSelection_Popup(object sender, EventArgs e)
        {
            foreach (MenuItem item in ((MenuItem)sender).MenuItems)
            {
                item.Enabled = (Playlist.SelectedIndex == -1) ? false : true;
            }
        }

        private void Playlist_PropertiesRequested(object sender, EventArgs e)
        {
	        // Routes the list's request through the menu item so that it takes the same path as
	        // choosing Item > Properties.
	        PropertiesMenuItem.PerformClick();
        }

        private void Item_Check(object sender, ItemCheckEventArgs e)
        {
            // Passes the changing item's index and its new state so the Play check can use the
            // value that is about to apply.
            UpdateCheckButton(e.Index, e.NewValue);
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            AboutForm dlg = new AboutForm(bRegistered, iVer);
            base.ShowChildDialog(dlg);
            dlg.Dispose();
        }
        /// <summary>
        /// The path is resolved against the application's startup folder and opened with the
        /// shell's default handler.
        /// </summary>
        protected void OpenStartupFile(string PathToTip)
        {
	        string path=Path.Combine(Application.StartupPath, PathToTip);
	        System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path));
	        if (p != null) p.Dispose();
        }

        protected void RefreshCheckButton()
        {	        
	        // Index -1 means there is no pending change, so only the items' current check states
	        // count.
	        UpdateCheckButton(-1, CheckState.Unchecked);
        }

        private void miRestoreTips_Click(object sender, EventArgs e)
        {
            // Removes the stored tips section and then clears the dialog's in-memory record, so
            // every tip shows again.
            AppSettingsStore.RemoveValue(AppConstants.UiDefaults.TipMessages.TipsSection);
            TipDialog.ResetShownTips();
        }
        protected void UpdateCheckButton(int iIndex, CheckState chstate)
        {
            // While anything is running, Play stays disabled regardless of the check states.
            if (YSurgery.PlaybackState.IsRunning)
            {
                btnPlay.Enabled = false;
                return;
            }
            else
            {
                btnPlay.Enabled = Playlist.IsAnyChecked(iIndex, chstate);
            }
        }
    }
}
