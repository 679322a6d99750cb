/*
 * Implements a touch-panel file explorer view that lists the controller's storage devices and
 * directories in a list view and lets the user copy, move, paste, rename, delete and create
 * folders. Data flows from the FileSystem object into _TraverseDirectory or _listDevices. Both
 * rebuild the list, store the shown location in persisted settings and refresh the command menu
 * through _updateMenuCmdBarItems. Copy and Move only record the selected entries and a
 * PasteAction; Paste does the actual work, and any conflict opens a non-blocking question whose
 * answer handler finishes that entry later. New folders and renames go through an AlphaPad whose
 * Closing handler validates the name and acts according to _apadTargetType. The read and write
 * rights checked in the constructor decide whether the list is built at all and which menu
 * handlers are attached.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Settings;
using DRAVEVIO.Robotics.Dcl;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using MainMenu = DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu;

namespace DRAVEVIO.Robotics.Tps.FileExplorer
{
    #region TacStartPanelInfoAttribute

	// Declares the start panel entry by resource text key, assembly and full type name, with its
	// image and the folder tools tag, and sets EnabledInSysFail to true; the second attribute adds
	// a task bar entry with its own text key and icon.
	[TacStartPanelInfo("VIEWEXP_TXT_FPEXPLORER", "TpsViewFileExplorer.dll", "DRAVEVIO.Robotics.Tps.FileExplorer." + "TpsViewFileExplorer",
		                                          ImagePath = "TpsOpenSaveOpenFolder.png",    ItemTag = TacStartPanelItemTag.FolderTools, EnabledInSysFail=true)]
	[TacAttribute(TacContainerType.TaskBar, "VIEWEXP_TXT_TASKBAR", "TpsOpenSaveOpenFolder24x24.png")]

    #endregion
    public class TpsViewFileExplorer : GTPUMasterDialog, ITacSetup, ITacDialog, ITacActivation
    {
        #region Constants and enumerations

        /// <summary>
        /// Settings key under which the last shown location is stored for this view type. It holds
        /// either a directory path or the marker StoDev written by _listDevices, and _initListView
        /// and Activate read it back.
        /// </summary>
        private const string LASTPATHTAG = "LASTPATH";

        /// <summary>
        /// When the list reaches this many items during _TraverseDirectory, layout is resumed and
        /// the list refreshed once, so the first screenful appears before the remaining entries are
        /// added.
        /// </summary>
        private const int _maxVisibleListViewItems = 7;
		private ListView _listView;

        private System.Windows.Forms.ImageList _imageList;

        private System.Windows.Forms.Panel _topPnl;
		private TpsCtrlPicButtonEx _listImage;
		private TpsCtrlPicButtonEx _detailsImage;

		private System.Windows.Forms.Label _pathLbl;

        //Menu CmdBar items
        private MenuItem _menuCmdBarItem;
        private MenuItem _newFolderItem;
        private MenuItem _upOneLevelItem;
        private MenuItem _homeMenuItem;
        private MenuItem _copyMenuItem;
        private MenuItem _moveMenuItem;
        private MenuItem _pasteMenuItem;
        private MenuItem _renameMenuItem;
        private MenuItem _deleteMenuItem;
        private MenuItem _propertiesMenuItem;

		private TpsResourceManager _tpsRM;
		
		//Used to browse file system
        private FileSystem _dclFileSystem;
        
		/// <summary>
		/// Controller connection used for rights checks, the HOME environment variable and the
		/// storage device list; it is disposed in Dispose.
		/// </summary>
		private  Controller _dclController;

        private System.Drawing.Image _listUpImage;
        private System.Drawing.Image _detailsUpImage;
        private System.Drawing.Image _newFolderEnabledImage;
        private System.Drawing.Image _newFolderDisabledImage;

        /// <summary>
        /// Folder entry from the previous tap. A folder opens only when it is tapped again while it
        /// is still stored here; the field is cleared after opening a folder or when a device is
        /// tapped.
        /// </summary>
        private DclFileInfoEx _prevTapInfo = null;
        /// <summary>
        /// Entry being renamed or deleted. The rename and delete paths set it, the AlphaPad
        /// handlers and the delete error texts read it, and _renameFile clears it at the end.
        /// </summary>
        private DclFileInfoEx _selFileInfo = null;
        /// <summary>
        /// Clipboard entry currently being pasted. The paste loop, the copy and move helpers and
        /// the overwrite answer handler all share it; the answer handler restores its own captured
        /// value before acting.
        /// </summary>
        private DclFileInfoEx _copiedDclFileInfo = null;

        private TpsFPSystemSettings _tpsFPSystemSettings;

        internal enum AlphaPadTargetType{NewFolder, Rename, unknown};
        internal enum PasteAction{Copy, Move, Unknown};

        /// <summary>
        /// Tells _alphaPad_Closing whether the entered text is a new folder name or a rename;
        /// _launchAlphaPad sets it and _alphaPad_Closed resets it to unknown.
        /// </summary>
        private AlphaPadTargetType _apadTargetType = AlphaPadTargetType.unknown;
        /// <summary>
        /// Operation chosen by the last Copy or Move command. Paste and the overwrite handler
        /// branch on it, and it drops back to Unknown when a copy or move fails or when the moved
        /// entry cannot be found in the rebuilt list.
        /// </summary>
        private PasteAction _pasteAction = PasteAction.Unknown;
        private DclFileInfoEx _latestSelFileInfo;

        /// <summary>
        /// A null grant is treated as lacking the right. Without the read right only an access
        /// denied label is built; the write right decides which menu handlers InitializeComponent
        /// attaches.
        /// </summary>
        private Controller.Grant _grantREAD;
        private Controller.Grant _grantWRITE;
        /// <summary>
        /// View level read from system settings. Without the write right, the command bar and new
        /// folder button are shown only when this equals the Visible view level, and their write
        /// commands then only show the access denied warning.
        /// </summary>
        private string _uasViewLevel = string.Empty;

        FileInfoViewer _fileInfoViewer;

        /// <summary>
        /// Full path of an existing target folder that an overwrite answer should remove and
        /// replace. When it is empty, the answer handler takes the file overwrite or folder merge
        /// route instead.
        /// </summary>
        private string ExistingFolderPath = string.Empty;

        // renaming item
        private string _fileExt;
        /// <summary>
        /// Type of the entry being renamed. It is captured together with its extension so
        /// _alphaPad_Closing can ask before a file's extension changes.
        /// </summary>
        private FileType _selItemType;

        //selected Item List
        List<DclFileInfoEx> _selectedItemList;

        //Copied file info list
        List<DclFileInfoEx> _copiedFileInfoList;

        //Number of items selected
        private int _selectedItemsCount;

        //Selected item index
        private int _latestSelectedIndex = -1;

        // Text
        string _pathColon = "Path: ";
        string _strFile = "File";
        string _strFolder = "Folder";
        /// <summary>
        /// Prefix for a copy pasted into the same folder as its source; unlike the other texts, the
        /// constructor does not replace it from resources.
        /// </summary>
        string _copyName = "Copy of ";
        #endregion

        #region Constructors
        //Default Constructor
        public TpsViewFileExplorer()
        {
            // Builds the view according to the read right. Without it, only a title, an icon and
            // an access denied label are created, so the list, menus and images stay unset. With
            // it, the images must be loaded before InitializeComponent because the list view takes
            // the image list there.
            try
            {
                //Resource Manager
                _tpsRM = new TpsResourceManager();
               
                //Create an instance of Navigator
                _dclFileSystem = new FileSystem();

                //Controller instance for miscelleneous support
				_dclController = new Controller();

                _tpsFPSystemSettings = new TpsFPSystemSettings(string.Empty);


                // Text
                _pathColon = _tpsRM.GetString("VIEWEXP_TXT_PATHCOLON");
                _strFile = _tpsRM.GetString("VIEWEXP_TXT_FIVFILE");
                _strFolder = _tpsRM.GetString("COMMON_TXT_FDLGFOLDERTYPE");

                //UAS Checks
                _grantREAD = _dclController.CheckUASRights("UAS_FTP_READ");
                _grantWRITE = _dclController.CheckUASRights("UAS_FTP_WRITE");
                _uasViewLevel = _tpsFPSystemSettings.GetProperty("UASViewLevel", "level");

                // Both lists are created whether or not the read right is granted.
                _selectedItemList = new List<DclFileInfoEx>();
                _copiedFileInfoList = new List<DclFileInfoEx>();
                if (_grantREAD == null)
                {
                    Text = _tpsRM.GetString("VIEWEXP_TXT_FPEXPLORER");
                    this.Icon = _tpsRM.GetImage("TpsOpenSaveOpenFolder24x24.png");
                    //add a message to inform user for UAS issue
                    _pathLbl = new Label();
                    _pathLbl.Font = TpsFont.Font14;
                    _pathLbl.Location = new Point(10, 40);
                    _pathLbl.Size = new Size(600, 400);
                    _pathLbl.Text = _tpsRM.GetString("VIEWUAS_TXT_ACCDENIEDMSG");
                    MainPanel.Controls.Add(_pathLbl);
                }//if
                else
                {
                    //In order to set the title of the activity in the 
                    //Taskbar
                    _LoadImages();
                    InitializeComponent();
                    _DRAVEVIONameInitialize();
                    // Restores the last location, or the device list, from persisted settings.
                    // Afterwards the details button is passed as sender to the view switch, so the
                    // details view starts highlighted.
                    _initListView();

                    //get focus on details Image
                    _viewInListViewChange_Click(_detailsImage, null);
                }//else
                Name = "TPFileExplorer";
            }
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "TpsViewFileExplorer", ee);
            }
            catch (System.Exception e)
            {
                ExceptionHelp.GenerateException(this, "TpsViewFileExplorer", e);
            }//catch
        }//TpsViewFileExplorer

        #endregion

        #region IDisposable methods
		//Dispose method overriden to add any class specific user objects here
		//CR00013558
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The IsDisposed guard makes a second Dispose call skip all cleanup, including the
				// base call.
				if (!IsDisposed)
				{
                    //Resources
                    if (disposing)
                    {
						//Controller
						if (_dclController != null)
							_dclController.Dispose();
						_dclController = null;

                        if (_topPnl != null)
                            _topPnl.Dispose();
                        _topPnl = null;

                        //ListView
                        if (_listView != null)
                            _listView.Dispose();
                        _listView = null;
                        
                        //Navigator
						if (_dclFileSystem != null)
                            _dclFileSystem.Dispose();
                        _dclFileSystem = null;

                        if (_fileInfoViewer != null)
                            _fileInfoViewer.Dispose();
                        _fileInfoViewer = null;

                        if (_imageList != null)
                            _imageList.Images.Clear();

                        if (_copiedFileInfoList != null)
                        {
                            _copiedFileInfoList.Clear();
                            _copiedFileInfoList = null;
                        }

                        if (_selectedItemList != null)
                        {
                            _selectedItemList.Clear();
                            _selectedItemList = null;
                        }

                        _imageList = null;
                    }
					
                    base.Dispose(disposing);
                }//if
            }//try
			catch (System.Exception e)
			{
                ExceptionHelp.GenerateException(this, "Dispose", e);
			}//catch
        }//Dispose
        #endregion
                		
		#region MasterDialog event handlers
        /// <summary>
        /// Serves as the Refresh command, because its item carries the refresh text. The first list
        /// item's tag tells whether the device list or a directory is on screen, and that view is
        /// rebuilt. After a directory rebuild the menu is re-evaluated from the selection, which
        /// the rebuild has just cleared.
        /// </summary>
        protected override void CancelItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_listView.Items.Count > 0)
                    if (_listView.Items[0].Tag is StorageDeviceInfo)
                    {
                        _listDevices();
                    }
                    else
                    {
                        _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                        _updateMenuCmdBarItems(false);
                    }
                else
                {
                    _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                    _updateMenuCmdBarItems(false);
                }

            }
            catch (System.Exception ee)
            {
                ExceptionHelp.TraceHandledSystemExceptions(this, "CancelItem_Click", ee, "Refresh");
            }//catch
        }//CancelItem_Click
        #endregion

		#region Private event handlers

        #region _listView event handlers

        /// <summary>
        /// Runs on ItemActivate. A first tap on a folder only stores it in _prevTapInfo; a second
        /// tap on the same entry opens Path + Name + '/'. Tapping a device opens its root and turns
        /// multiselect off, and tapping a file only updates the menu. showCmdBar is passed as the
        /// disableAll argument, so false lets the selection-based commands be enabled.
        /// </summary>
        private void _listView_ItemClick(object sender, System.EventArgs e)
        {
            try
            {
                _listView.MultiSelect = true;
                // The selection count is cached here; _updateMenuCmdBarItems later uses it to
                // decide whether Properties may be enabled.
                _selectedItemsCount = _getSelectedItemCount();
                object clickedItem = ((ListView)sender).SelectedItem.Tag;
                if (((ListView)sender).SelectedItem.Selected == true)
                {
                    // Remembered so that after a delete the list can scroll back near this
                    // position.
                    _latestSelectedIndex = ((ListView)sender).SelectedItem.Index;
                }
                
                bool showCmdBar = true;
                if (clickedItem != null && clickedItem is DclFileInfoEx)
                {
                    DclFileInfoEx selItemInfo = (DclFileInfoEx)clickedItem;

                    if (selItemInfo.Type == FileType.Directory)
                    {
                        if ( (_prevTapInfo == selItemInfo) && (_prevTapInfo != null))
				        {
                            // Example: an entry with Path '/devA/prog/' and Name 'lib' opens
                            // '/devA/prog/lib/'. The trailing slash lets later code append names
                            // directly to CurrentDirectory.
                            _TraverseDirectory(string.Format("{0}{1}/", selItemInfo.Path, selItemInfo.Name));
					        _prevTapInfo = null;
				        }//if
				        else
				        {
                            // Remember this folder for the second tap, and keep the
                            // selection-based commands available for it.
                            _prevTapInfo = selItemInfo;
					        showCmdBar = false;
				        }//else
                    }//if
                    else
                    {
                        showCmdBar = false;
                    }//else

                }//if
                else if (clickedItem != null && clickedItem is StorageDeviceInfo)
                {
                    _prevTapInfo = null;

                    StorageDeviceInfo selDevInfo = (StorageDeviceInfo)clickedItem;

                       // The device name itself is used as the directory to open; multiselect is
                       // switched off after the rebuild.
                       _TraverseDirectory(selDevInfo.Name);
                        _listView.MultiSelect = false;
                }//else if

                // A pending Copy or Move keeps the command state computed from the selection, so
                // Paste can be enabled when the clipboard list is non-empty.
                if (_copiedFileInfoList != null)
                {
                    if (_copiedFileInfoList.Count > 0)
                    {
                        showCmdBar = false;
                    }
                }
                _updateMenuCmdBarItems(showCmdBar);
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_listView_ItemClick", ee);
            }
        }//_listView_ItemClick
        //CR00013558
        #endregion

        #region _topPnl event handlers

        private void _viewInListViewChange_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any sender other than the list button selects the details view. This is how the
                // constructor selects details: it passes the details button with null event data.
                if (sender.Equals(_listImage))
                {
                    _listView.View = View.List;

					_listImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
					_detailsImage.BorderStyle = System.Windows.Forms.BorderStyle.None;
                }//if
                else
                {
                    _listView.View = View.Details;

					_listImage.BorderStyle = System.Windows.Forms.BorderStyle.None;
					_detailsImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                }//else
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_viewInListViewChange_Click", ee);
            }//catch
        }//_viewInListViewChange_Click
        //CR00013454
        #endregion

        #region _menuCmdBarItem event handlers
        private void _copyMenuItem_Click(object sender, System.EventArgs e)
        {
            // Copy only fills the clipboard list with the tags of all selected items and marks the
            // pending action; no file is touched until Paste. The previous clipboard contents are
            // discarded first.
            try
            {
                if (_copiedFileInfoList != null)
                    _copiedFileInfoList.Clear();
                for (int itemCount = 0; itemCount < _listView.Items.Count; itemCount++)
                {
                    if (_listView.Items[itemCount].Selected) //Check for selected item
                    {
                        _copiedFileInfoList.Add((DclFileInfoEx)_listView.Items[itemCount].Tag);
                    }
                }
                _pasteAction = PasteAction.Copy;
                _updateMenuCmdBarItems(false);
            }//try
            catch (System.Exception ee)
            {
                // On failure the pending action is reset, so a later Paste takes neither the copy
                // branch nor the move branch.
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.TraceHandledSystemExceptions(this, "_copyMenuItem_Click", ee);
            }//catch
        }//_copyMenuItem_Click

        /// <summary>
        /// Same as Copy, but marks the action as Move, so Paste relocates the entries instead of
        /// duplicating them.
        /// </summary>
        private void _moveMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                _copiedFileInfoList.Clear();                
                for (int itemCount = 0; itemCount < _listView.Items.Count; itemCount++)
                {
                    if (_listView.Items[itemCount].Selected) //Check for selected item
                    {
                        _copiedFileInfoList.Add((DclFileInfoEx)_listView.Items[itemCount].Tag);
                    }
                }
                _pasteAction = PasteAction.Move;
                _updateMenuCmdBarItems(false);
			}//try
			catch (System.Exception ee)
			{
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.TraceHandledSystemExceptions(this, "_moveMenuItem_Click", ee);
			}//catch
        }//_moveMenuItem_Click

        /// <summary>
        /// Pastes each non-null clipboard entry into CurrentDirectory in list order; entries nulled
        /// by a delete are skipped. A conflict does not stop the loop: it raises a question for
        /// that entry, and the loop goes on with the next entry before the user answers.
        /// </summary>
        private void _pasteMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_copiedFileInfoList != null)
                {
                    for (int itemCount = 0; itemCount < _copiedFileInfoList.Count; itemCount++)
                    {
                        if (_copiedFileInfoList[itemCount] != null)
                        {
                            _copiedDclFileInfo = _copiedFileInfoList[itemCount];
                            // Cleared for each entry, so an overwrite prompt raised for this entry
                            // does not inherit a folder path from an earlier one.
                            ExistingFolderPath = string.Empty;

                            // if source is a directory we need to check if parent directory
                            // is the same as the target directory. So we cannot move/copy directories
                            // to where they already exist.
                            if (_copiedDclFileInfo.Type == FileType.Directory)
                            {
                                string source = _copiedDclFileInfo.FullName;
                                string dest = _dclFileSystem.CurrentDirectory;

                                // Both paths get a trailing slash so the prefix test compares
                                // whole path segments. Without it, dest '/devA/ab' would appear to
                                // start with source '/devA/a'.
                                if (!source.EndsWith("/"))
                                    source += "/";

                                if (!dest.EndsWith("/"))
                                    dest += "/";

                                // source has to be the same length or longer than dest.
                                // if the beginning of dest is the same as the beginning
                                // of source, then we consider it an overwrite action
                                // in a subdirectory and do not allow it.
                                // if the strings are exactly the start of each other,
                                // then parent directories are the same, we cannot allow
                                // an overwrite action.
                                if (dest.Length >= source.Length)
                                {
                                    // Example: source '/devA/prog/' and dest '/devA/prog/lib/'
                                    // share their first 11 characters, so pasting a folder into
                                    // itself or into one of its subfolders is refused. Because of
                                    // the return, the remaining clipboard entries are not
                                    // processed.
                                    if (String.Compare(source, dest.Substring(0, source.Length)) == 0)
                                    {
                                        string caption = _tpsRM.GetString("COMMON_TXT_FDLGERRORCAP");
                                        string message = String.Format("{0}\n\n{1}",
                                                        _tpsRM.GetString("COMMON_TXT_FDLGOPERATIONERROR"),
                                                        _tpsRM.GetString("VIEWEXP_TXT_DESTSOURCESAME"));
                                        _showErrorDialog(message, caption);
                                        return;
                                    }
                                }
                            }

                            // Move asks before replacing an existing entry of the same name, and
                            // otherwise moves directly. The answer handler restores this entry and
                            // the empty folder path captured at this point.
                            if (_pasteAction == PasteAction.Move)
                            {
                                if (_dclFileSystem.FileInfoExist(_dclFileSystem.CurrentDirectory, _copiedDclFileInfo.Name))
                                {
                                    string message = String.Empty, caption = String.Empty;

                                    if (_copiedDclFileInfo.Type == FileType.Directory)
                                    {
                                        message = String.Format(_tpsRM.GetString("VIEWEXP_TXT_MOVE_OVERWRDIRMSG"), _copiedDclFileInfo.Name);  
                                        caption = _tpsRM.GetString("VIEWEXP_TXT_OVERWRDIRCAP");
                                    }
                                    else
                                    {
                                        message = String.Format(_tpsRM.GetString("VIEWEXP_TXT_OVERWRFILEMSG"), _copiedDclFileInfo.Name);  
                                        caption = _tpsRM.GetString("VIEWEXP_TXT_OVERWRFILECAP");
                                    }

                                    GTPUMessageBox.Show(this,
                                        _overwriteAnswerHandler(),
                                        message,
                                        caption,
                                        MessageBoxIcon.Question,
                                        MessageBoxButtons.YesNo);
                                }
                                else
                                    _MoveFileOrDirectory();
                            }

                            else if (_pasteAction == PasteAction.Copy)
                            {
                                // Copy leaves conflict handling to _CopyFile and _CopyDirectory,
                                // which choose a new name or ask before overwriting. Entries of
                                // any other type are skipped.
                                if (_copiedDclFileInfo.Type == FileType.File)
                                    _CopyFile();
                                else if (_copiedDclFileInfo.Type == FileType.Directory)
                                    _CopyDirectory();
                            }
                        }//if
                    }//for
                }//if
            }//try
            catch (GeneralException ee)
            {
                // Maps the return code carried in HResult to a user text. This catch ends the
                // whole paste, so entries after the failing one are not pasted.
                string message = string.Empty, caption = string.Empty;
                _getErrorMessage(((ReturnCodeRobAPI)ee.HResult), out message, out caption) ;
                _showErrorDialog(message, caption);
                ExceptionHelp.TraceHandledSystemExceptions(this, "_pasteMenuItem_Click", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.TraceHandledSystemExceptions(this, "_pasteMenuItem_Click", ee);
            }//catch
        }//_pasteMenuItem_Click

        private void _renameMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Rename works on the list's selected item. Its extension and type are kept so the
                // name check can warn when a file's extension changes. Partition entries never
                // open the AlphaPad.
                _selFileInfo = (DclFileInfoEx)_listView.SelectedItem.Tag;
                _fileExt = _selFileInfo.Extension;
                _selItemType = _selFileInfo.Type;
				if ( _selFileInfo.Type != FileType.Partition )
					_launchAlphaPad(AlphaPadTargetType.Rename);
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_renameMenuItem_Click", ee);
            }//catch
        }//_renameMenuItem_Click

        /// <summary>
        /// Attached instead of the write commands when the user lacks the write right but may see
        /// them; it only shows the access denied warning.
        /// </summary>
        private void _uasMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                GTPUMessageBox.Show(this, null,
                                         _tpsRM.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), 
                                         _tpsRM.GetString("COMMON_TXT_FDLGWARNINGTITLE"),
                                        MessageBoxIcon.Warning,
                                        MessageBoxButtons.OK);
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_uasMenuItem_Click", ee);
            }
        }//_uasMenuItem_Click

        /// <summary>
        /// Collects the tags of all selected items into _selectedItemList, then asks once. A single
        /// item gets a warning naming it, and several items get a warning with their count.
        /// Deletion happens in _OnDeleteAnswer, and only after Yes.
        /// </summary>
        private void _deleteMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                _selectedItemList.Clear();
                for (int itemCount = 0; itemCount < _listView.Items.Count; itemCount++)
                {
                    if (_listView.Items[itemCount].Selected) //Check for selected item
                    {
                        _selectedItemList.Add((DclFileInfoEx)_listView.Items[itemCount].Tag);
                    }//if
                }//for
                // With one selected item, the message names SelectedItem's entry, which is also
                // stored in _selFileInfo for the error texts. A folder gets the directory warning
                // and a file the file warning; any other type leaves the message empty.
                if (_selectedItemList.Count == 1)
                {
                    _selFileInfo = (DclFileInfoEx)_listView.SelectedItem.Tag;
                    string message = string.Empty;
                    if (_selFileInfo.Type == FileType.Directory)
                    {
                        message = String.Format(_tpsRM.GetString("COMMON_TXT_FDLGDELETEDIRWARNING"), _selFileInfo.Name);                    
                    }//if
                    else if (_selFileInfo.Type == FileType.File)
                    {
                        message = String.Format(_tpsRM.GetString("COMMON_TXT_FDLGDELETEWARNING"),_selFileInfo.Name);
                    }//if
                    GTPUMessageBox.Show(this,
                                        new MessageBoxEventHandler(_OnDeleteAnswer),
                                        message, 
                                        _tpsRM.GetString("COMMON_TXT_FDLGWARNINGTITLE"),
                                        MessageBoxIcon.Question,
                                        MessageBoxButtons.YesNo);
                }//if
                if (_selectedItemList.Count > 1)
                {
                    string count = _selectedItemList.Count.ToString();
                    GTPUMessageBox.Show(this,
                    new MessageBoxEventHandler(_OnDeleteAnswer),
                    string.Format(_tpsRM.GetString("VIEWEXP_TXT_FDLG_MULTIPLE_DEL_WNG"), count),
                    _tpsRM.GetString("COMMON_TXT_FDLGWARNINGTITLE"),
                    MessageBoxIcon.Question,
                    MessageBoxButtons.YesNo);
                }//if
                // The home button is disabled as soon as an item whose text is HOME is chosen for
                // deletion, before the answer is known.
                if (_listView.SelectedItem.Text == "HOME")
                {
                    _homeMenuItem.Enabled = false;
                }//if
            }//try
            catch (Exception ee)
            {
                ExceptionHelp.HandleException(this, "_deleteMenuItem_Click", ee);
            }
        }//_deleteMenuItem_Click

        /// <summary>
        /// Disposes any open viewer, then creates a viewer for each selected item. The menu enables
        /// Properties only for a single selection, so normally one viewer opens, and the field
        /// keeps it for later disposal.
        /// </summary>
        private void _propertiesMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_fileInfoViewer != null)
                    _fileInfoViewer.Dispose();
                for (int itemCount = 0; itemCount < _listView.Items.Count; itemCount++)
                {
                    if ((_listView.Items[itemCount] != null) &&
                        (_listView.Items[itemCount].Selected)) //Check for selected item
                    {
                        _fileInfoViewer = new FileInfoViewer((DclFileInfoEx)_listView.Items[itemCount].Tag, _dclFileSystem);
                        _fileInfoViewer.Closed +=new EventHandler(_fileInfoViewer_Closed);
                        _fileInfoViewer.ShowMe(this);
                    }
                }
            }//try
            catch (Exception ee)
            {
                ExceptionHelp.HandleException(this, "_propertiesMenuItem_Click", ee);
            }
        }//_propertiesMenuItem_Click

        /// <summary>
        /// Disposing and clearing the field here means Dispose and the next Properties click find
        /// nothing left to dispose.
        /// </summary>
        private void _fileInfoViewer_Closed(object sender, EventArgs e)
        {
            try
            {
                if (_fileInfoViewer != null)
                {
                    _fileInfoViewer.Dispose();
                    _fileInfoViewer = null;
                }
            }//try
            catch (Exception ee)
            {
                ExceptionHelp.HandleException(this, "_fileInfoViewer_Closed", ee);
            }
        }//
        
        //--_OnDialogClosed
        private void _OnDeleteAnswer(object sender, MessageBoxEventArgs me)
        {
            // On Yes, deletes every collected entry. Clipboard entries with the same FullName are
            // set to null rather than removed, so list positions stay stable while Paste skips
            // them. _selFileInfo follows the current entry so the catch can word its message for
            // the item that failed; entries before it are already gone. The finally block always
            // empties the selection list and restores the cursor.
            try
            {
                if (me.DialogResult == DialogResult.Yes)
                {
					Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    foreach (DclFileInfoEx deleteItem in _selectedItemList)
                    {
                        if (_copiedFileInfoList != null && _copiedFileInfoList.Count > 0)
                        {
                            for (int copied = 0; copied < _copiedFileInfoList.Count; copied++)
                            {
                                if (_copiedFileInfoList[copied] != null && deleteItem.FullName == _copiedFileInfoList[copied].FullName)
                                    _copiedFileInfoList[copied] = null;
                            }//for
                        }//if
                        _selFileInfo = deleteItem;
                        if (deleteItem.Type == FileType.Directory)
                        {
                            // The path is built as Path + Name, so Path is expected to end with
                            // '/'.
                            _dclFileSystem.RemoveDirectory(deleteItem.Path + deleteItem.Name);
                        }//if
                        else if (deleteItem.Type == FileType.File)
                        {
                            _dclFileSystem.RemoveFile(deleteItem.Path + deleteItem.Name);
                        }//else
                    }//for
                    _TraverseDirectory(_dclFileSystem.CurrentDirectory);					

                    _selectedItemList.Clear();
                    _updateMenuCmdBarItems(true);
                    // Scrolls back near the last tapped position. If the list shrank so the index
                    // is now past its end, the index is decreased once. Example: index 5 with only
                    // 5 items left scrolls to index 4. An index of 0 skips the scroll and is left
                    // as it is.
                    if (_latestSelectedIndex != -1)
                    {
                        if (_latestSelectedIndex != 0)
                        {
                            if (_listView.Items.Count <= _latestSelectedIndex)
                                _latestSelectedIndex--;
                            _listView.EnsureVisible(_latestSelectedIndex);
                            _latestSelectedIndex = -1;
                        }
                    }//if
                }//if
            }//try
            catch (GeneralException ee)
            {
                string message = string.Empty, caption = string.Empty;
                ReturnCodeRobAPI error = (ReturnCodeRobAPI)ee.HResult;
                caption = _tpsRM.GetString("VIEWEXP_TXT_ERRDELCAPT") ;
            // DirIsNotEmpty and NotFound get texts specific to whether the failing entry was a
            // folder or a file. Other codes use the shared mapping, whose caption then replaces
            // the delete caption set above.
            if (error == ReturnCodeRobAPI.DirIsNotEmpty)
            {
                if (_selFileInfo.Type == FileType.Directory)
                    message = _tpsRM.GetString("VIEWEXP_TXT_ERRDELDIR");
                else if (_selFileInfo.Type == FileType.File)
                    message = _tpsRM.GetString("VIEWEXP_TXT_ERRDELFILE");
            }//if
            else if (error == ReturnCodeRobAPI.NotFound)
            {
                if (_selFileInfo.Type == FileType.Directory)
                    message = _tpsRM.GetString("VIEWEXP_TXT_ERRDELDIRLOST");
                else if (_selFileInfo.Type == FileType.File)
                    message = _tpsRM.GetString("VIEWEXP_TXT_ERRDELFILELOST");
            }//else if
            else
            {
                _getErrorMessage(error, out message, out caption);
            }
            // The message stays empty when the failing entry is neither a folder nor a file; the
            // error is then only traced.
            if (message != string.Empty)
            {
                _showErrorDialog(message, caption);
            }
            else
            {
                ExceptionHelp.TraceHandledSystemExceptions(this, "_OnDeleteAnswer", ee);
            }//else
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_OnDeleteAnswer", ee);
            }//catch
            finally
            {
                _selectedItemList.Clear();
				Cursor.Current = System.Windows.Forms.Cursors.Default;
            }//finally
        }//_OnDeleteAnswer

        /// <summary>
        /// Opens the AlphaPad for a folder name; the folder is created in _alphaPad_Closing once
        /// the name passes validation.
        /// </summary>
        private void _newFolderItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                _launchAlphaPad(AlphaPadTargetType.NewFolder);
            }
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_newFolderItem_Click", ee);
            }//catch
        }//_newFolderItem_Click

        /// <summary>
        /// MoveUp returns an empty string when there is no parent left, and the view then falls
        /// back to the device list.
        /// </summary>
        private void _upOneLevelItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                string dir = _dclFileSystem.MoveUp();
                if (dir != string.Empty)
                {
                    _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                    _updateMenuCmdBarItems(true);
                }//if
                else
                {
                    _listDevices();
                }//else
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_upOneLevelItem_Click", ee);
            }//catch
        }//_upOneLevelItem_Click
        //CR00014308
        #endregion

        #region _alphaPad event handlers

        private void _alphaPad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Validates the entered name before the pad closes. Setting Cancel keeps the pad open,
            // so the user can correct an invalid name or retry after a failed create or rename.
            // The trimmed text is used both for validation and for the file operation.
            try
            {
                AlphaPad ap = (AlphaPad)sender;
                if (ap.DialogResult == DialogResult.OK)
                {
                    if (!_directoryNameOk(ap.SelectedText.Trim()) || ap.SelectedText == String.Empty)
                    {
                        e.Cancel = true;
                        string message = _tpsRM.GetString("VIEWEXP_TXT_INVNAME") ;
                        string caption = _tpsRM.GetString("VIEWEXP_TXT_INVNAMECAPT");
                        _showErrorDialog(message, caption);
                    }//if
                    else
                    {
                        try
                        {
                            switch (_apadTargetType)
                            {
                                case AlphaPadTargetType.NewFolder:
                                    _createDirectory(ap.SelectedText.Trim());
                                    break;
                                case AlphaPadTargetType.Rename:
                                    string message = _tpsRM.GetString("VIEWEXP_TXT_WARNEXTCHNGL");
                                    string caption = _tpsRM.GetString("COMMON_TXT_FDLGCMDRENAME");
                                    string  ext = "";
                                    // For files, the new extension is the text from the last dot,
                                    // or empty when there is no dot. It is compared
                                    // case-sensitively with the old one. Example: renaming 'a.mod'
                                    // to 'a.txt', 'a.MOD' or 'a' asks first, while renaming it to
                                    // 'b.mod' happens directly. Folders are renamed without this
                                    // check.
                                    if (_selItemType == FileType.File)
                                    {
                                        if ((ap.SelectedText).Split(".".ToCharArray()).Length > 1)
                                            ext = ap.SelectedText.Substring(ap.SelectedText.LastIndexOf('.'));
                                        else
                                            ext = string.Empty;
                                        if (!ext.Equals(_fileExt))
                                        {
                                            // The new name travels as the message box state, and
                                            // _fileExtChangedHandler renames with it on Yes. The
                                            // pad is not cancelled here, so it closes meanwhile.
                                            GTPUMessageBox.Show(this,
                                                                new MessageBoxEventHandler(_fileExtChangedHandler),
                                                                message,
                                                                caption,
                                                                _tpsRM.GetImage("tpu-waringSign32.png"),
                                                                MessageBoxButtons.YesNo,
                                                                ap.SelectedText.Trim());
                                        }//if
                                        else
                                        {
                                            _renameFile(ap.SelectedText.Trim());
                                        }//else
                                    }//if
                                    else
                                        _renameFile(ap.SelectedText.Trim());
                                    break;
                            }//switch
                        }//try
                        catch (GeneralException ee)
                        {
                            e.Cancel = true;
                            string caption = string.Empty, message = string.Empty;
                            // A NotFound on rename is reported as a name clash when an entry with
                            // the new name already exists in the original folder; every other
                            // failure uses the shared code mapping.
                            if (_apadTargetType == AlphaPadTargetType.Rename && ee.HResult == (int)ReturnCodeRobAPI.NotFound)
                            {
                                if (_dclFileSystem.FileInfoExist(_selFileInfo.Path, ap.SelectedText.Trim()))
                                {
                                    message = _tpsRM.GetString("VIEWEXP_TXT_FILEEXIST");
                                    caption = _tpsRM.GetString("VIEWEXP_TXT_FILEEXISTCAPT");
                                }
                                else
                                    _getErrorMessage((ReturnCodeRobAPI)ee.HResult, out message, out caption);
                            }
                            else
                                _getErrorMessage((ReturnCodeRobAPI)ee.HResult, out message, out caption);
                                // Shown for every GeneralException caught here, whichever branch
                                // chose the text.
                                _showErrorDialog(message, caption);
                        }//catch
                    }//else
                }//if
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_alphaPad_Closing", ee);
            }//catch
        }//_alphaPad_Closing

        /// <summary>
        /// Runs after Closing has used the target type, so resetting it here cannot affect that
        /// validation. The pad is disposed because each launch creates a new one.
        /// </summary>
        private void _alphaPad_Closed(object sender, System.EventArgs e)
        {
            try
            {
                AlphaPad ap = (AlphaPad)sender;
                _apadTargetType = AlphaPadTargetType.unknown;
                ap.Dispose();
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_alphaPad_Closed", ee);
            }//catch
        }//_alphaPad_Closed
        #endregion

        #region FileDialog Option Menus
        //The prompts do not block: each answer is for the item and folder its prompt was shown for
        private MessageBoxEventHandler _overwriteAnswerHandler()
        {
            // The locals are closed over by the returned delegate, which writes them back into the
            // shared fields just before _OnOverwriteExistingCopyAnswer reads them.
            DclFileInfoEx copiedDclFileInfo = _copiedDclFileInfo;
            string existingFolderPath = ExistingFolderPath;
            return delegate(object sender, MessageBoxEventArgs me)
            {
                _copiedDclFileInfo = copiedDclFileInfo;
                ExistingFolderPath = existingFolderPath;
                _OnOverwriteExistingCopyAnswer(sender, me);
            };
        }//_overwriteAnswerHandler

        /// <summary>
        /// Acts only on Yes. A stored folder path means _CopyDirectory found its target folder
        /// already present, so that folder is removed and the source copied in its place. Otherwise
        /// the clash is with the source's own name in CurrentDirectory. A file target is removed
        /// first. A move then copies and removes the source, a file copy is repeated now that the
        /// name is free, and a folder copy is merged into the existing folder.
        /// </summary>
        private void _OnOverwriteExistingCopyAnswer(object sender, MessageBoxEventArgs me)
        {
            try
            {
                if (me.DialogResult == DialogResult.Yes)
                {
                    if (!string.IsNullOrEmpty(ExistingFolderPath))
                    {
                        _dclFileSystem.RemoveDirectory(ExistingFolderPath);

                        //Copy the requested folder over
                        _dclFileSystem.CopyDirectory(_copiedDclFileInfo.FullName, ExistingFolderPath);

                        _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                        _updateMenuCmdBarItems(false);
                        ExistingFolderPath = string.Empty;
                    }//if
                    else
                    {
                        // A source that already lives in the current folder would replace itself,
                        // so the answer is ignored.
                        if (_copiedDclFileInfo.Path == _dclFileSystem.CurrentDirectory)
                            return;
                        if (_copiedDclFileInfo.Type == FileType.File)
                        {
                            _dclFileSystem.RemoveFile(_dclFileSystem.CurrentDirectory + _copiedDclFileInfo.Name);
                        }//if

                        if (_pasteAction == PasteAction.Move)
                            _MoveFileOrDirectoryOnOverWrite();
                        else if (_copiedDclFileInfo.Type == FileType.File)
                            _CopyFile();
                        else if (_copiedDclFileInfo.Type == FileType.Directory)
                        {
                            //Source path
                            string source = _copiedDclFileInfo.FullName;
                            //Target path.
                            string target = _dclFileSystem.CurrentDirectory + _copiedDclFileInfo.Name;
                            _OverWriteDir(source, target);
                        }//else if
                        // A move has already rebuilt the list in _MoveFileOrDirectoryOnOverWrite;
                        // copies rebuild it here.
                        if (_pasteAction != PasteAction.Move)
                            _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                        _updateMenuCmdBarItems(false);
                    }//else
                }//if
            }//try
            catch (GeneralException ee)
            {
                string message = string.Empty, caption = string.Empty;
                _getErrorMessage((ReturnCodeRobAPI)ee.HResult, out message, out caption);
                _showErrorDialog(message, caption);
                ExceptionHelp.TraceHandledSystemExceptions(this, "_OnOverwriteExistingCopyAnswer", ee);
            }//catch
            catch (System.Exception ee)
            {
                _showErrorDialog();
                ExceptionHelp.TraceHandledSystemExceptions(this, "_OnOverwriteExistingCopyAnswer", ee);
            }//catch
        }//_OnOverwriteExistingCopyAnswer

        /// <summary>
        /// Merges Source into Dest recursively. Same-named files in Dest are removed and replaced,
        /// same-named subfolders are merged by recursion, and anything missing from Dest is copied.
        /// Entries found only in Dest are kept, so the result is a merge and not a mirror. Example:
        /// Source holding f.mod and sub/ over Dest holding f.mod and g.mod replaces f.mod, copies
        /// sub whole and leaves g.mod.
        /// </summary>
        private void _OverWriteDir(string Source, string Dest)
        {
            DclFileInfo[] sourceFiles = null;
            DclFileInfo[] destFiles = null;
            try
            {
                //Source directory.
                _dclFileSystem.GetFiles(string.Empty, Source, out sourceFiles);
                
                //Destination directory
                _dclFileSystem.GetFiles(string.Empty, Dest, out destFiles);
                foreach (DclFileInfo sourceInfo in sourceFiles)
                {
                    // The '.' and '..' entries in the listing are skipped, so the merge does not
                    // recurse into the folder itself or into its parent.
                    if (sourceInfo.Name != "." && sourceInfo.Name != "..")
                    {
                        if (sourceInfo.Type == FileType.File)
                        {
                            bool Fileexists = false;
                            foreach (DclFileInfo destInfo in destFiles)
                            {
                                if (destInfo.Type == FileType.File)
                                {
                                    if (sourceInfo.Name.Equals(destInfo.Name))
                                    {
                                        Fileexists = true;
                                        _dclFileSystem.RemoveFile(destInfo.FullName);
                                        _dclFileSystem.SaveFile(sourceInfo.FullName, destInfo.FullName);
                                        break;
                                    }//if
                                }//if
                            }//foreach

                            if (!Fileexists)
                            {
                                // A file missing from Dest is saved under the Path of the first
                                // destination entry plus its own name.
                                _dclFileSystem.SaveFile(sourceInfo.FullName, destFiles[0].Path + sourceInfo.Name);
                            }//if
                        }//if

                        if (sourceInfo.Type == FileType.Directory)
                        {
                            bool Direxists = false;
                            foreach (DclFileInfo destInfo in destFiles)
                            {
                                //Overwrite done on directories.
                                if (destInfo.Type == FileType.Directory)
                                {
                                    if (sourceInfo.Name.Equals(destInfo.Name))
                                    {
                                        Direxists = true;
                                        //A call to Overwrite directory.
                                        _OverWriteDir(sourceInfo.FullName, destInfo.FullName);
                                        break;
                                    }//if
                                }//if
                            }//foreach
                            if (!Direxists)
                            {
                                _dclFileSystem.CopyDirectory(sourceInfo.FullName, destFiles[0].Path + sourceInfo.Name);
                            }//if
                        }//if
                    }//if
                }//if
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_OverWriteDir", ee);
            }//catch
        }//_OverWriteDir
        #endregion
        #endregion

        #region General private methods
        /// <summary>
        /// Reads the HOME environment variable from the controller and opens that directory. An
        /// empty value leaves the current view and shows a message instead.
        /// </summary>
        private void _homeMenuItem_Click(object sender, System.EventArgs e)
        {
            string ret = string.Empty ;
            try
            {
				_dclController.GetEnvVariable("HOME", ref ret);
                if (ret != string.Empty)
                {
                    _dclFileSystem.CurrentDirectory = ret;
                    _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                    _updateMenuCmdBarItems(true);
                }//if
                else
                {
                    GTPUMessageBox.Show(this, null,
                                _tpsRM.GetString("VIEWEXP_TXT_ERRDELDIRLOST"),
                                _tpsRM.GetString("VIEWCAL_TXT_GTPUERROR"),
                                        MessageBoxIcon.Information,
                                        MessageBoxButtons.OK);
                }//else
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.HandleException(this, "_homeMenuItem_Click", ee) ;
            }//catch
        }//_homeMenuItem_Click

        /// <summary>
        /// Compares the first path segment of both paths, after skipping the empty segment that a
        /// leading slash produces. Example: '/devA/x/f.mod' and 'devA/y' both yield 'devA' and
        /// count as the same device, while '/devA/x' and '/devB/x' do not. _MoveFileOrDirectory
        /// uses the result to choose between a plain rename and copy plus delete.
        /// </summary>
        private bool SameDevice(string source, string dest)
        {
            bool ret = false;
            try
            {
                string[] s = source.Split("/".ToCharArray());
                string[] d = dest.Split("/".ToCharArray());

                int si = 0;
                int di = 0;

                if (s[si] == string.Empty)
                    si++;
                if (d[di] == string.Empty)
                    di++;

                ret = (s[si] == d[di]);
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "SameDevice", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "SameDevice", ee);
            }//catch
            return ret;
        }//SameDevice

        /// <summary>
        /// Moves the current clipboard entry into CurrentDirectory. On the same device a single
        /// RenameFile call relocates it; across devices it is copied with the copy helpers and the
        /// original is then removed. A failed removal is reported and clears the pending move.
        /// Afterwards the list is rebuilt, and the entry with the moved name is selected and
        /// scrolled into view.
        /// </summary>
        private void _MoveFileOrDirectory()
        {
            try
            {
                string message;

                // The target is CurrentDirectory + Name with no separator in between, so
                // CurrentDirectory is expected to end with '/'.
                if (SameDevice(_copiedDclFileInfo.FullName, (_dclFileSystem.CurrentDirectory + _copiedDclFileInfo.Name)))
                {
                    _dclFileSystem.RenameFile(_copiedDclFileInfo.FullName, (_dclFileSystem.CurrentDirectory + _copiedDclFileInfo.Name));
                }
                else
                {
                    if (_copiedDclFileInfo.Type == FileType.Directory)
                    {
                        _CopyDirectory();
                        try
                        {
                            //delete original directory
                            _dclFileSystem.RemoveDirectory(_copiedDclFileInfo.FullName);
                        }//try
                        catch (GeneralException ee)
                        {
                            message = string.Format(_tpsRM.GetString("VIEWEXP_TXT_ERRDELDIR_MOVE"), _copiedDclFileInfo.FullName);
                            _showErrorOnDelFail(message, ee);
                            _copiedDclFileInfo = null;
                            _pasteAction = PasteAction.Unknown;
                        }//catch
                        catch (System.Exception ee)
                        {
                            _copiedDclFileInfo = null;
                            _pasteAction = PasteAction.Unknown;
                            ExceptionHelp.GenerateException(this, "_MoveFileOrDirectory", ee);
                        }//catch
                    }//if
                    else
                    {
                        _CopyFile();
                        try
                        {
                            //delete original file
                            _dclFileSystem.RemoveFile(_copiedDclFileInfo.FullName);
                        }//try
                        catch (GeneralException ee)
                        {
                            //Messages
                            message = string.Format(_tpsRM.GetString("VIEWEXP_TXT_ERRDELFILE_MOVE"), _copiedDclFileInfo.FullName);
                            _showErrorOnDelFail(message, ee);
                            _copiedDclFileInfo = null;
                            _pasteAction = PasteAction.Unknown;
                        }//catch
                        catch (System.Exception ee)
                        {
                            _copiedDclFileInfo = null;
                            _pasteAction = PasteAction.Unknown;
                            ExceptionHelp.GenerateException(this, "_MoveFileOrDirectory", ee);
                        }//catch
                    }//else
                }//if
                _TraverseDirectory(_dclFileSystem.CurrentDirectory);

                // The name is read with a null check because a failed removal above may already
                // have cleared the field.
                string name = (_copiedDclFileInfo != null) ? _copiedDclFileInfo.Name : null;
                _copiedDclFileInfo = null;

                foreach (ListViewItem item in _listView.Items)
                {
                    if (item.Text == name)
                    {
                        // _copiedDclFileInfo now refers to the new listing entry; if no item
                        // matches, the pending action is dropped below.
                        _copiedDclFileInfo = (DclFileInfoEx)item.Tag;
                        _listView.SelectedIndex = item.Index;
                        _listView.EnsureVisible(item.Index);
                        break;
                    }//if
                }//foreach

                if (_copiedDclFileInfo == null)
                    _pasteAction = PasteAction.Unknown;

                _updateMenuCmdBarItems(false);
            }//try
            catch (GeneralException ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.ReThrowException(this, "_MoveFileOrDirectory", ee);
            }//catch
            catch (System.Exception ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.GenerateException(this, "_MoveFileOrDirectory", ee);
            }//catch
        }//_MoveFileOrDirectory

        /// <summary>
        /// Used after the user agreed to overwrite. A folder is merged into the same-named target
        /// and the original removed; a file is copied, since the caller has already removed its
        /// target, and the original removed. It never uses the same-device rename, and it reselects
        /// the moved entry the same way _MoveFileOrDirectory does.
        /// </summary>
        private void _MoveFileOrDirectoryOnOverWrite()
        {
            try
            {
                if (_copiedDclFileInfo.Type == FileType.Directory)
                {
                    //Source path
                    string source = _copiedDclFileInfo.FullName;
                    //Target path.
                    string target = _dclFileSystem.CurrentDirectory + _copiedDclFileInfo.Name;
                    _OverWriteDir(source, target);
                    //delete original directory.
                    _dclFileSystem.RemoveDirectory(_copiedDclFileInfo.FullName);
                }//if
                else
                {
                    _CopyFile();
                    //delete original file
                    _dclFileSystem.RemoveFile(_copiedDclFileInfo.FullName);
                }//else
                _TraverseDirectory(_dclFileSystem.CurrentDirectory);

                // Unlike _MoveFileOrDirectory, the name is read without a null check, because no
                // step above clears the field.
                string name = _copiedDclFileInfo.Name;
                _copiedDclFileInfo = null;

                foreach (ListViewItem item in _listView.Items)
                {
                    if (item.Text == name)
                    {
                        _copiedDclFileInfo = (DclFileInfoEx)item.Tag;
                        _listView.SelectedIndex = item.Index;
                        _listView.EnsureVisible(item.Index);
                        break;
                    }//if
                }//foreach

                if (_copiedDclFileInfo == null)
                    _pasteAction = PasteAction.Unknown;

                _updateMenuCmdBarItems(false);
            }//try
            catch (GeneralException ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.ReThrowException(this, "_MoveFileOrDirectoryOnOverWrite", ee);
            }//catch
            catch (System.Exception ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.GenerateException(this, "_MoveFileOrDirectoryOnOverWrite", ee);
            }//catch
        }//_MoveFileOrDirectoryOnOverWrite

        /// <summary>
        /// Copies the clipboard folder into CurrentDirectory. If a same-named entry exists and the
        /// source lives in another folder, the user is asked to overwrite and nothing is copied
        /// now. If the source is in this same folder, the copy gets the Copy of prefix. If that
        /// target also exists, its path is kept in ExistingFolderPath and the user is asked again;
        /// a Yes replaces it.
        /// </summary>
        private void _CopyDirectory()
        {
            try
            {
                string newFolder = string.Empty;
                System.Text.StringBuilder desPath = new	System.Text.StringBuilder(_dclFileSystem.CurrentDirectory);

                // A slash is inserted only when neither the directory nor the name supplies one,
                // so '/devA/prog' and 'lib' give '/devA/prog/lib'.
                if (!desPath.ToString().EndsWith("/") && !_copiedDclFileInfo.Name.StartsWith("/"))
                    desPath.Append("/");

                if (_dclFileSystem.FileInfoExist(_dclFileSystem.CurrentDirectory, _copiedDclFileInfo.Name))
                {
                    // Path and CurrentDirectory are compared as plain strings, so both must use
                    // the same trailing-slash form to be seen as the same folder.
                    if (_dclFileSystem.CurrentDirectory != _copiedDclFileInfo.Path)
                    {
                        GTPUMessageBox.Show(this,
                            _overwriteAnswerHandler(),
                            String.Format(_tpsRM.GetString("VIEWEXP_TXT_OVERWRDIRMSG_NEW"), _copiedDclFileInfo.Name),
                            _tpsRM.GetString("VIEWEXP_TXT_OVERWRDIRCAP"),
							MessageBoxIcon.Question,
                            MessageBoxButtons.YesNo);
                        // The answer handler has already captured the earlier value, so clearing
                        // the field here does not change what that prompt will do.
                        ExistingFolderPath = string.Empty;
                        return;
                    }
                    newFolder = _copyName + _copiedDclFileInfo.Name;
                }
                else
                {
                    newFolder = _copiedDclFileInfo.Name;
                }

                // ExistingFolderPath now names the intended target. The prompt below captures it,
                // so a Yes removes exactly this folder before copying.
                ExistingFolderPath = desPath.Append(newFolder).ToString();
                if (_dclFileSystem.DirectoryExists(ExistingFolderPath))
                {
                    GTPUMessageBox.Show(this,
                        _overwriteAnswerHandler(),
                        String.Format(_tpsRM.GetString("VIEWEXP_TXT_OVERWRDIRMSG_NEW"), newFolder),
                        _tpsRM.GetString("VIEWEXP_TXT_OVERWRDIRCAP"),
                        MessageBoxIcon.Question,
                        MessageBoxButtons.YesNo);
                    return;
                }//if                
                _dclFileSystem.CopyDirectory(_copiedDclFileInfo.FullName, ExistingFolderPath);
                _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                _updateMenuCmdBarItems(false);
            }//try
            catch (GeneralException ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.ReThrowException(this, "_CopyDirectory", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_CopyDirectory", ee);
            }//catch
        }//_CopyDirectory

        /// <summary>
        /// Copies the clipboard file into CurrentDirectory and chooses the target name. A clash
        /// with a file from another folder asks to overwrite and returns. A clash in the source's
        /// own folder uses the Copy of prefix; if that name is taken too, a number is added before
        /// the extension, counting up from 2 until a free name is found.
        /// </summary>
        private void _CopyFile()
        {
            try
            {
                System.Text.StringBuilder desPath = new	System.Text.StringBuilder(_dclFileSystem.CurrentDirectory);

                if (!desPath.ToString().EndsWith("/") && !_copiedDclFileInfo.Name.StartsWith("/"))
                    desPath.Append("/");

                if (_dclFileSystem.FileInfoExist(_dclFileSystem.CurrentDirectory, _copiedDclFileInfo.Name))
                {
                    // As in _CopyDirectory, the folder test is a plain string comparison of Path
                    // and CurrentDirectory.
                    if (_copiedDclFileInfo.Path != _dclFileSystem.CurrentDirectory)
                    {
                    GTPUMessageBox.Show(this,
                        _overwriteAnswerHandler(),
                        String.Format(_tpsRM.GetString("VIEWEXP_TXT_OVERWRFILEMSG"), _copiedDclFileInfo.Name),
                        _tpsRM.GetString("VIEWEXP_TXT_OVERWRFILECAP"),
						MessageBoxIcon.Question,
                        MessageBoxButtons.YesNo);
                        return;
                    }
                    string copyFileName = _copyName + _copiedDclFileInfo.Name;
                    if (_dclFileSystem.FileInfoExist(_dclFileSystem.CurrentDirectory, copyFileName))
                    {
                        int occurence = 2;
                        // Example: 'a.mod' already has 'Copy of a.mod', so the name splits at the
                        // last dot into 'Copy of a' and '.mod'. The first free name among 'Copy of
                        // a (2).mod', 'Copy of a (3).mod' and so on is used. Without a dot, the
                        // number goes at the end, as in 'Copy of readme (2)'.
                        int dotIndex = copyFileName.LastIndexOf(".");
                        if (dotIndex == -1)
                            dotIndex = copyFileName.Length;
                        string startFileName = copyFileName.Substring(0, dotIndex);
                        string endFileName = copyFileName.Substring(dotIndex, (copyFileName.Length - dotIndex));
                        while (_dclFileSystem.FileInfoExist(_dclFileSystem.CurrentDirectory, startFileName + " (" + occurence + ")" + endFileName))
                        {
                            occurence++;
                        }
                        desPath.Append(startFileName + " (" + occurence + ")" + endFileName);
                    }
                    else
                    {
                        desPath.Append(copyFileName);
                    }
                }
                else
                {
                    desPath.Append(_copiedDclFileInfo.Name);
                }

                _dclFileSystem.CopyFile(_copiedDclFileInfo.FullName, desPath.ToString());
                _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                _updateMenuCmdBarItems(false);
            }//try
            catch (GeneralException ee)
            {
                _copiedDclFileInfo = null;
                _pasteAction = PasteAction.Unknown;
                ExceptionHelp.ReThrowException(this, "_CopyFile", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_CopyFile", ee);
            }//catch
        }//_CopyFile

        /// <summary>
        /// Creates dirName directly under CurrentDirectory and rebuilds the list. Failures are
        /// passed on, so _alphaPad_Closing can keep the pad open and show the message.
        /// </summary>
        private void _createDirectory(string dirName)
        {
            try
            {
                _dclFileSystem.CreateDirectory(_dclFileSystem.CurrentDirectory + dirName);
                _TraverseDirectory(_dclFileSystem.CurrentDirectory); 
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_createDirectory", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_createDirectory", ee);
            }//catch
        }//_createDirectory

        /// <summary>
        /// Renames _selFileInfo to newFileName inside its own folder, adding a slash after the
        /// folder path when needed, then rebuilds the list. _selFileInfo is cleared at the end, so
        /// a later rename starts from a fresh selection.
        /// </summary>
        private void _renameFile(string newFileName) 
        {
            try
            {
                System.Text.StringBuilder _newFile = new System.Text.StringBuilder(_selFileInfo.Path);

                if (!_newFile.ToString().EndsWith("/"))
                    _newFile.Append("/");

                _newFile.Append(newFileName);
                
                _dclFileSystem.RenameFile(_selFileInfo.FullName, _newFile.ToString());
                _TraverseDirectory(_dclFileSystem.CurrentDirectory);

                _updateMenuCmdBarItems(true);
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this,"_renameFile",ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_renameFile", ee);
            }//catch
            _selFileInfo = null;
        }//_renameFile

        /// <summary>
        /// Generic error box with the operation error text, used when no return code is available.
        /// </summary>
        private void _showErrorDialog()
        {
            try
            {
                GTPUMessageBox.Show(this, null,
                                    _tpsRM.GetString("COMMON_TXT_FDLGOPERATIONERROR"),
                                    _tpsRM.GetString("COMMON_TXT_UNEXPECTEDTITLE"),
                                    MessageBoxIcon.Error,
                                    MessageBoxButtons.OK);
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_showErrorDialog", ee);
            }//catch
        }//_showErrorDialog

        private void _showErrorDialog(string errorMessage, string caption)
        {
            try
            {
                GTPUMessageBox.Show(this, null,
                                       errorMessage,
                                       caption,
                                       MessageBoxIcon.Error,
                                       MessageBoxButtons.OK);
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_showErrorDialog", ee);
            }
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_showErrorDialog", ee);
            }//catch
        }//_showErrorDialog

        /// <summary>
        /// Accepts a name only when it is not blank, neither starts nor ends with a dot, and
        /// contains no backslash and none of the characters : / * ? &lt; &gt; | or the double
        /// quote. Example: 'my.dir' passes, while '.cfg', 'old.', 'a:b' and 'a/b' fail. Any
        /// exception also yields false.
        /// </summary>
        private bool _directoryNameOk(string name)
        {
            try
            {
                if (name.Trim() == string.Empty)
                {
                    return false;
                }//if
                else if (name.StartsWith("."))
                {
                    return false;
                }//else if
                else if (name.EndsWith("."))
                {
                    return false;
                }//else if
                else if (name.IndexOf('\\') != -1)
                {
                    return false;
                }//else if
                //	" / \ * ? : < > |
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(name, "[:/\\*?<>\\|\"]");
				if (match.Value != string.Empty)
                    return false;
                return true;
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_directoryNameOk", ee);
            }//catch
            return false;
        }//_directoryNameOk

        /// <summary>
        /// Opens a new AlphaPad and records its purpose first, so the Closing handler knows what to
        /// do. A new folder starts with empty text and the folder name prompt as title. A rename
        /// starts with the current name of _selFileInfo, which must be set. An unknown purpose only
        /// writes a trace line.
        /// </summary>
        private void _launchAlphaPad(AlphaPadTargetType type)
        {
            try
            {
                if (type != AlphaPadTargetType.unknown)
                {
                    AlphaPad ap = new AlphaPad();
                    string txt = _tpsRM.GetString("COMMON_TXT_FDLGENTERFOLDERNAME") ;
                    ap.Enabled = true;
                    _apadTargetType = type;
                    switch (_apadTargetType)
                    {
                        case AlphaPadTargetType.NewFolder:
                            if (txt.Trim() != string.Empty)
                                ap.Text = txt;
                            ap.SelectedText = string.Empty;
                            break;
                        case AlphaPadTargetType.Rename:
                            ap.Text = _tpsRM.GetString("COMMON_TXT_FDLGCMDRENAME") + " " + _selFileInfo.Name;
                            ap.SelectedText = _selFileInfo.Name;
                            break;
                        default:
                            NetTrace.Write("[TpsViewFileExplorer] Launch Alphapad failed: could not determine AlphaPadTargetType.\n");
                            break;
                    }//switch
                    ap.Closing += new System.ComponentModel.CancelEventHandler(_alphaPad_Closing);
                    ap.Closed += new System.EventHandler(_alphaPad_Closed);
                    ap.ShowMe(this);
                }//if
                else
                {
                    NetTrace.Write("[TpsViewFileExplorer] Launch Alphapad failed: AlphaPadTargetType = unknown\n");
                }//else
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_launchAlphaPad", ee);
            }//catch
        }

        /// <summary>
        /// Fills the list with the controller's storage devices. Each item carries its
        /// StorageDeviceInfo as tag, an icon, a type text and the device's enabled state. When no
        /// devices are reported, the current list is left as it is. The path label and the new
        /// folder command are turned off, and the StoDev marker is stored so the next start and
        /// Activate return to this view.
        /// </summary>
        private void _listDevices()
        {
            try
            {
                List<StorageDeviceInfo> devs = _dclController.GetStorageDevices();

                if (devs.Count > 0)
                {
                    //Suspend the layout
                    _listView.SuspendLayout();

                    //Empty the listView
                    _listView.Items.Clear();

                    foreach (StorageDeviceInfo dev in devs)
                    {
						ListViewItem newItem = new ListViewItem(dev.Name);

                        newItem.ImageIndex = _getDeviceImageIndex(dev);
                        newItem.SubItems.Add(_getDeviceText(dev));
                        newItem.Tag = dev;
						newItem.Enabled = dev.Enabled;

                        _listView.Items.Add(newItem);
                    }//foreach

                    _listView.Sort();

                    //Resume the layout
                    _listView.ResumeLayout();

                    _updateMenuCmdBarItems(true);
                    UpdateNewFolderMenuAndPath(false);

                    //Store the setting
                    _tpsFPSystemSettings.SetProperty(this.GetType().ToString(), LASTPATHTAG, "StoDev");
                }//else
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_listDevices", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_listDevices", ee);
            }//catch
        }//_listDevices

		/// <summary>
		/// Chooses the image list index for a device by type, with separate indices for enabled and
		/// disabled devices, following the order loaded in _LoadImages. Every switch branch assigns
		/// a value, so the initial value is returned only if reading the device fails.
		/// </summary>
		private int _getDeviceImageIndex(StorageDeviceInfo devInfo)
        {
            int iconIndex = 15;

            try
            {
                if (devInfo.Enabled)
                {
                    switch (devInfo.Type)
                    {
                        case StorageDeviceType.Removable:
						case StorageDeviceType.USB:
							iconIndex = 9;
                            break;
                        case StorageDeviceType.RAMDisk:
                        case StorageDeviceType.HardDrive:
                            iconIndex = 10;
                            break;
                        case StorageDeviceType.Network:
                            iconIndex = 11;
                            break;
                        default:
                            iconIndex = 8;
                            break;
                    }//switch
                }//if
                else
                {
                    switch (devInfo.Type)
                    {
                        case StorageDeviceType.Removable:
						case StorageDeviceType.USB:
							iconIndex = 12;
                            break;
                        case StorageDeviceType.RAMDisk:
                        case StorageDeviceType.HardDrive:
                            iconIndex = 13;
                            break;
                        case StorageDeviceType.Network:
                            iconIndex = 14;
                            break;
                        default:
                            iconIndex = 12;
                            break;
                    }//switch
                }//else
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_getDeviceImageIndex", ee);
            }//catch

            return iconIndex;
        }//_getDeviceImageIndex

        /// <summary>
        /// Maps the device type to its resource text for the type column; any type not listed gets
        /// the unknown device text.
        /// </summary>
        private string _getDeviceText(StorageDeviceInfo devInfo)
        {
            string deviceText = _tpsRM.GetString("COMMON_TXT_DEVUNKNOWN");

            try
            {
                switch (devInfo.Type)
                {
                    case StorageDeviceType.Removable:
                        deviceText = _tpsRM.GetString("COMMON_TXT_USBDISK");
                        break;
                    case StorageDeviceType.RAMDisk:
                        deviceText = _tpsRM.GetString("COMMON_TXT_RAMDISK");
                        break;
                    case StorageDeviceType.HardDrive:
                        deviceText = _tpsRM.GetString("COMMON_TXT_HARDDRIVE");
                        break;
                    case StorageDeviceType.Network:
                        deviceText = _tpsRM.GetString("COMMON_TXT_NETWORKDRIVE");
                        break;
                    case StorageDeviceType.USB:
                        deviceText = _tpsRM.GetString("COMMON_TXT_REMOVABLE");
                        break;
                    default:
                        deviceText = _tpsRM.GetString("COMMON_TXT_DEVUNKNOWN");
                        break;
                }//switch
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_getDeviceText", ee);
            }//catch

            return deviceText;
        }//_getDeviceText

        /// <summary>
        /// Maps a file extension, compared case-insensitively, to its image list index. Example:
        /// '.mod' becomes '.MOD' and gives 4, while an empty or unknown extension keeps 2, the
        /// generic document image.
        /// </summary>
        private int _getImageIndex(string extension)
        {
            int imageIndex = 2;

            try
            {
                switch (extension.ToUpper())
                {
                    case ".CFG":
                        imageIndex = 3;
                        break;
                    case ".MOD":
                        imageIndex = 4;
                        break;
                    case ".PGF":
                        imageIndex = 5;
                        break;
                    case ".PRG":
                        imageIndex = 6;
                        break;
                    case ".SYS":
                        imageIndex = 7;
                        break;
                    default:
                        break;
                }//switch
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_getImageIndex", ee);
            }//catch

            return imageIndex;
        }//_getImageIndex

        /// <summary>
        /// Makes source the current directory and rebuilds the list from its sorted contents, with
        /// folders getting the closed folder image and files an extension image plus type text. It
        /// then updates the path label, resets the selection commands, enables the new folder
        /// command and stores the path in settings. The return value is -1 on every path, and
        /// callers here ignore it.
        /// </summary>
        private int _TraverseDirectory(string source)
        {
            try
            {
                string ext;

                //Set the current path to the source
                _dclFileSystem.CurrentDirectory = source;

                //And get the file info
                DclFileInfoExCollection fileInfoCollection = null;
                try
                {
                    _dclFileSystem.GetFiles(string.Empty, out fileInfoCollection);
                }//try
                catch (GeneralException ee)
                {
                    // A missing directory (NotFound) is shown as an empty list instead of passing
                    // the error on; every other code is passed on.
                    if (ee.HResult != (int)ReturnCodeRobAPI.NotFound)
                    {
                        ExceptionHelp.ReThrowException(this, "_TraverseDirectory", ee);
                    }//if
                }//catch
                // Sorting happens under the collection's SyncRoot, and only when there is
                // something to sort.
                if (fileInfoCollection == null)
                    fileInfoCollection = new DclFileInfoExCollection(0);
				else
				{
					//Sort the items in here!!!!
					if (fileInfoCollection.Count > 0)
						lock (fileInfoCollection.SyncRoot)
							fileInfoCollection.SortDirFiles();
				}//else

                //Suspend the layout
                _listView.SuspendLayout();

                //Empty the listView
                _listView.Items.Clear();

                // Capacity is raised up front to the number of entries, which can exceed the items
                // actually added, since some entries are skipped.
                if (_listView.Items.Count < fileInfoCollection.Count)
                    _listView.Items.Capacity = fileInfoCollection.Count;

                //Get the folder contents, for folders first

                for (int i = 0; i<fileInfoCollection.Count; i++)
                {
                    if (fileInfoCollection[i]!=null)
                    {
                        // Hidden entries are skipped. Folders whose name starts with a dot, such
                        // as '.' and '..', are left out too, and entries that are neither folders
                        // nor files are not listed.
                        if (!fileInfoCollection[i].IsHidden)
                        {
                            //Parse the folders first
                            if ((fileInfoCollection[i].Type == FileType.Directory) && (!fileInfoCollection[i].Name.StartsWith(".")))
                            {
                                ListViewItem item = new ListViewItem(fileInfoCollection[i].Name);
                                item.ImageIndex = 0;
                                item.SubItems.Add(_strFolder);
                                item.Tag = fileInfoCollection[i];
                                _listView.Items.Add(item);
                            }//if

                            //Now the files
                            else if (fileInfoCollection[i].Type == FileType.File)
                            {
                                ListViewItem item = new ListViewItem(fileInfoCollection[i].Name);

                                //Get the file extension, if the '.' is not present the file have no extension
                                int extentionIndex = fileInfoCollection[i].Name.LastIndexOf('.');
                                // Example: 'main.MOD' gives the extension '.MOD', image 4 and a
                                // type text of '.MOD' followed by the file word. A name without a
                                // dot gets an empty extension and the generic image.
                                if (extentionIndex == -1)
                                    ext = string.Empty;
                                else
                                    ext = fileInfoCollection[i].Name.Substring(extentionIndex);
                                //Retrieve the image index
                                item.ImageIndex = _getImageIndex(ext);

                                item.SubItems.Add(ext + " " + _strFile);
                                item.Tag = fileInfoCollection[i];

                                _listView.Items.Add(item);
                            }//else if

                            // Equality is tested, so the early refresh happens only once, when
                            // exactly that many items have been added.
                            if (_listView.Items.Count == _maxVisibleListViewItems)
                            {
                                //Resume the layout
                                _listView.ResumeLayout();
                                _listView.Refresh();
                                //and suspend again until done
                                _listView.SuspendLayout();
                            }//if
                        }//if
                    }//else if
                }//for

                //Resume the layout
                _listView.ResumeLayout();

                // _updateCurrentPathString fits the label to its width and may shorten the middle
                // of the path.
                _pathLbl.Text = _updateCurrentPathString();

                //Update the menu
                _updateMenuCmdBarItems(true);
                UpdateNewFolderMenuAndPath(true);

                //Store the setting
                _tpsFPSystemSettings.SetProperty(this.GetType().ToString(), LASTPATHTAG, _dclFileSystem.CurrentDirectory);
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_TraverseDirectory", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_TraverseDirectory", ee);
            }//catch

            return -1;
        }//_TraverseDirectory

        /// <summary>
        /// Turns a controller return code into a message and a caption. Timeout, full volume and
        /// existing object have dedicated texts and return true. Any other code gets the unexpected
        /// title and the generic operation error and returns false. Callers in this class use only
        /// the out values.
        /// </summary>
        private bool _getErrorMessage(ReturnCodeRobAPI error, out string message, out string caption)
        {
            message = string.Empty;
            caption = string.Empty;
            bool bSpecialCase = false;
            try
            {
                caption = _tpsRM.GetString("COMMON_TXT_UNEXPECTEDTITLE");
                switch (error)
                {
                    case ReturnCodeRobAPI.Timeout:
                        caption = _tpsRM.GetString("VIEWEXP_TXT_TIMEOUTCAPTION") ;
                        message = _tpsRM.GetString("VIEWEXP_TXT_TIMEOUTMSG") ;
                        bSpecialCase = true;
                        break;
                    case ReturnCodeRobAPI.VolFull:
                        caption = _tpsRM.GetString("VIEWEXP_TXT_DEVICEFULLCAPTION") ;
                        message = _tpsRM.GetString("VIEWEXP_TXT_DEVICEFULLMSG") ;
                        bSpecialCase = true;
                        break;
                    case ReturnCodeRobAPI.ObjectExist:
                        caption = _tpsRM.GetString("COMMON_TXT_FDLGFOLDER") ;
                        message = _tpsRM.GetString("VIEWEXP_TXT_DIREXIST");
                        bSpecialCase = true;
                        break;
                    default:
                        message = _tpsRM.GetString("COMMON_TXT_FDLGOPERATIONERROR") ;
                        break;
                }//switch
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_getErrorMessage", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_getErrorMessage", ee);
            }
            return bSpecialCase;
        }//_getErrorMessage

        #endregion

        #region Functional private methods
        /// <summary>
        /// Loads the icons in a fixed order. Each image's position is the index that
        /// _TraverseDirectory, _getImageIndex and _getDeviceImageIndex refer to, so inserting an
        /// image would shift every later index.
        /// </summary>
        private void _LoadImages()
        {
            try
            {
                _imageList = new ImageList();
                _imageList.ImageSize = new System.Drawing.Size(16, 16);

                //0
                _imageList.Images.Add(_tpsRM.GetImage("TpsOpenSaveClosedFolder.png"));
                //1
                _imageList.Images.Add(_tpsRM.GetImage("TpsOpenSaveOpenFolder.png"));
                //2
                _imageList.Images.Add(_tpsRM.GetImage("tpu-docother.png"));
                //3
                _imageList.Images.Add(_tpsRM.GetImage("tpu-doccfg.png"));
                //4
                _imageList.Images.Add(_tpsRM.GetImage("tpu-docmod.png"));
                //5
                _imageList.Images.Add(_tpsRM.GetImage("tpu-docpgf.png"));
                //6
                _imageList.Images.Add(_tpsRM.GetImage("tpu-docprg.png"));
                //7
                _imageList.Images.Add(_tpsRM.GetImage("tpu-docsys.png"));
                //8
                _imageList.Images.Add(_tpsRM.GetImage("cd1.png"));
                //9
                _imageList.Images.Add(_tpsRM.GetImage("usb.png"));
                //10
                _imageList.Images.Add(_tpsRM.GetImage("local.png"));
                //11
                _imageList.Images.Add(_tpsRM.GetImage("mounted.png"));
                //12
                _imageList.Images.Add(_tpsRM.GetImage("cd1_disabled.png"));
                //13
                _imageList.Images.Add(_tpsRM.GetImage("local_disabled.png"));
                //14
                _imageList.Images.Add(_tpsRM.GetImage("mounted_disabled.png"));
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_LoadImages", ee);
            }//catch
        }//_LoadImages

        /// <summary>
        /// Fit folder name or file name in the current path string
        /// </summary>
        /// <param name="text">The file/folder name</param>
        /// <param name="maxWidth">The max width for the file/folder name</param>
        /// <param name="graphics">Graphics for the measuring the string for the font</param>
        /// <param name="font">Font to use</param>
        /// <param name="splitText">The text to be inserted in the middle. Normally ...</param>
        /// <param name="splitPosition">The split position for the given string</param>
        /// <returns></returns>
        private string GetFitText(string text, int maxWidth, Graphics graphics, Font font, string splitText, int splitPosition)
        {
            // When the text is too wide, inserts splitText at splitPosition, then deletes
            // characters just after the inserted text one at a time until the result fits within
            // maxWidth minus two pixels. This keeps the start and the end of the text. If
            // everything after the split is gone and the text still does not fit, an empty string
            // is returned. Example: 'Path: /devA/a/b/c/f' becomes 'Path: /devA/...a/b/c/f' and
            // then loses 'a', '/', 'b' and so on.
            string fitText = text;
            try
            {
                SizeF tempSizeF = graphics.MeasureString(text, font);
                if ((int)tempSizeF.Width <= maxWidth - 2)
                {
                    return fitText;
                }//if

                System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Substring(0, splitPosition));
                int setPos = sb.Length;
                sb.Append(splitText);
                sb.Append(text.Substring(setPos, (text.Length - setPos)));
                setPos += splitText.Length;
                fitText = sb.ToString();
                tempSizeF = graphics.MeasureString(fitText, font);

                while ((int)tempSizeF.Width > maxWidth - 2)
                {
                    sb.Remove(setPos, 1);
                    fitText = sb.ToString();

                    if (setPos >= fitText.Length)
                    {
                        fitText = string.Empty;
                        break;
                    }//if
                    tempSizeF = graphics.MeasureString(fitText, font);
                }//while
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "GetFitText", ee);
            }//catch
            return fitText;
        }//GetFitText

        /// <summary>
        /// Builds the path label text and puts the split point right after the first path segment.
        /// Example: CurrentDirectory '/devA/x/y/' finds its second slash at position 5, so the
        /// split goes 6 characters past the colon text, right after '/devA/'. Without a second
        /// slash, the split falls right after the colon text.
        /// </summary>
        private string _updateCurrentPathString()
        {
            string text = string.Empty;
            try
            {
                text = _pathColon + _dclFileSystem.CurrentDirectory;
            
                using (System.Drawing.Graphics g = this.CreateGraphics())
                {
                    string currentDir = _dclFileSystem.CurrentDirectory;
                    int index = currentDir.IndexOf("/", 1, (currentDir.Length-1)) + 1 + _pathColon.Length;
                    text = GetFitText(text, _pathLbl.Width, g, _pathLbl.Font, "...", index);
                }//using
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_updateCurrentPathString" , ee);
            }//catch
            return text;
        }//_updateCurrentPathString

        //Synthasizer equavalent method to set image associated with new folder menu control
        //CR00014308
        private void UpdateNewFolderMenuAndPath( bool enabledVisible )
        {
            //Current path label
            _pathLbl.Visible = enabledVisible;

            //Enable/Disable newfolder button
            _newFolderItem.Enabled = enabledVisible;
            
            //Set the corrct image for the newfolder button
            if(_newFolderItem.Enabled== true)
                _newFolderItem.Image = _newFolderEnabledImage;
            else
                _newFolderItem.Image = _newFolderDisabledImage;
        }//UpdateNewFolderMenuAndPath

        /// <summary>
        /// When disableAll is true or no file entry is selected, Copy, Move, Rename and Delete are
        /// disabled, Paste depends on the clipboard and Properties on the selection count cached at
        /// the last tap. Otherwise the commands follow the selection: Copy, Move and Delete need a
        /// selected index, and Rename and Properties are enabled for one selected item and disabled
        /// for several. Paste is on whenever the clipboard list is non-empty, counting entries a
        /// delete has nulled.
        /// </summary>
        private void _updateMenuCmdBarItems(bool disableAll)
        {
            try
            {
                bool error = disableAll;
                if (!error)
                {
                    if ((_listView.SelectedItem != null) && (_listView.SelectedItem.Tag is DclFileInfoEx))
                    {
						_copyMenuItem.Enabled = (_listView.SelectedIndex > -1);
                        _moveMenuItem.Enabled = (_listView.SelectedIndex > -1);
                        if (_copiedFileInfoList != null)
                            _pasteMenuItem.Enabled = (_copiedFileInfoList.Count > 0);
                        _deleteMenuItem.Enabled = (_listView.SelectedIndex > -1);
                        if (_getSelectedItemCount() == 1)
                        {
                        _propertiesMenuItem.Enabled = (!(_listView.SelectedItem == null));
                            _renameMenuItem.Enabled = (_listView.SelectedIndex > -1);
                        }//if
                        if (_getSelectedItemCount() > 1)
                        {
                            //Disable these menu items for multiple selection
                            _propertiesMenuItem.Enabled = false;
                            _renameMenuItem.Enabled = false;
                        }//if
                    }//if
                    else
                    {
                        error = true;
                    }//else
                }//if

                if (error)
                {
                    _copyMenuItem.Enabled = false;
                    _moveMenuItem.Enabled = false;
                    _pasteMenuItem.Enabled = (_copiedFileInfoList.Count > 0);
                    _renameMenuItem.Enabled = false;
                    _deleteMenuItem.Enabled = false;
                    // The live count only gates this check; the value compared is the count cached
                    // by the last tap, so Properties stays off until a tap has recorded a single
                    // selection.
                    if (_getSelectedItemCount() > 0)
                        _propertiesMenuItem.Enabled = (_selectedItemsCount == 1);
                    else
                        _propertiesMenuItem.Enabled = false;
                }//if
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_updateMenuCmdBarItems", ee);
            }//catch
        }//_updateMenuCmdBarItems

        /// <summary>
        /// Restores the view from the saved setting. The device marker lists the devices and moves
        /// CurrentDirectory to the system storage device; an existing directory is opened; a
        /// directory that no longer exists falls back to HOME. When no setting exists, nothing is
        /// listed here.
        /// </summary>
        private void _initListView()
        {
            try
            {
                //Read the setting
                string lastPath = _tpsFPSystemSettings.GetProperty(this.GetType().ToString(), LASTPATHTAG);
                bool readPath = (lastPath != null && lastPath != string.Empty);

                bool setToHome = false;

                if (readPath)
                {
                    if (lastPath == "StoDev")
                    {
                        _listDevices();

                        //Change the current directory:
                        _dclFileSystem.CurrentDirectory = _dclFileSystem.SystemStorageDevice;
                    }//if
                    else if (_dclFileSystem.DirectoryExists(lastPath))
                    {
                        _dclFileSystem.CurrentDirectory = lastPath;
                        _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                    }//else if
                    else
                    {
                        setToHome = true;
                    }//else
                }//if

                if (setToHome)
                {
                    string home = string.Empty ;
                    try
                    {
                        // If HOME cannot be read, the file system's current directory is used. The
                        // chosen path is saved and stored at once, so the next start does not look
                        // for the missing directory again.
                        _dclController.GetEnvVariable("HOME", ref home);
                    }
                    catch (GeneralException)
                    {
                        home = _dclFileSystem.CurrentDirectory;
                    }//catch
                    _tpsFPSystemSettings.SetProperty(this.GetType().ToString(), LASTPATHTAG, home);
                    _tpsFPSystemSettings.StoreSettings();
                    _dclFileSystem.CurrentDirectory = home;

                    _TraverseDirectory(_dclFileSystem.CurrentDirectory);
                }//if
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "_initListView", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_initListView", ee);
            }//catch
        }//_initListView
        #endregion

        #region Setup private methods
        /// <summary>
        /// Gives the two view buttons and the list fixed Name values.
        /// </summary>
        private void _DRAVEVIONameInitialize()
        {
            _listImage.Name = "TpsFileExplorerListBtn";
            _detailsImage.Name = "TpsFileExplorerDetailsListBtn";
            _listView.Name = "TpsFileExplorerList";
        }//_DRAVEVIONameInitialize

        /// <summary>
        /// Builds the top panel with the list and details buttons and the path label, then the menu
        /// and the list view. It reads _imageList, so _LoadImages must run first. Without the write
        /// right and with the Visible view level, the command bar and new folder button are added,
        /// their write commands only warn and Properties still works; with any other level they are
        /// not added. Up and Home are always added, and the list's ItemActivate drives
        /// _listView_ItemClick.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                Text = _tpsRM.GetString("VIEWEXP_TXT_FPEXPLORER");
                this.Icon = _tpsRM.GetImage("TpsOpenSaveOpenFolder24x24.png");

                //List view button
                _listImage = new TpsCtrlPicButtonEx();
                _listImage.UpImage = _tpsRM.GetImage("TpsOpenSaveList.png");
                _listImage.DownImage = _tpsRM.GetImage("TpsOpenSaveListSel.gif");
                _listImage.ConnectionLinePos = TpsCtrlPicButtonEx.TpsCtrlPicButtonExConnectionLinePos.None;
                _listImage.Location = new Point(10, 5);
                _listImage.Click += new EventHandler(_viewInListViewChange_Click);
                _listUpImage = _listImage.UpImage;

                //Details view button
                _detailsImage = new TpsCtrlPicButtonEx();
                _detailsImage.UpImage = _tpsRM.GetImage("TpsOpenSaveDetails.png");
                _detailsImage.DownImage = _tpsRM.GetImage("TpsOpenSaveDetailsSel.png");
                _detailsImage.ConnectionLinePos = TpsCtrlPicButtonEx.TpsCtrlPicButtonExConnectionLinePos.None;
                _detailsImage.Location = new Point(_listImage.Right + 10, _listImage.Top);
                _detailsImage.Click += new EventHandler(_viewInListViewChange_Click);
                _detailsUpImage = _detailsImage.UpImage;

                //Top panel
                _topPnl = new System.Windows.Forms.Panel();
                _topPnl.BackColor = MainPanel.BackColor;
                _topPnl.Size = new Size(MainPanel.Width, _listImage.Bottom + 5);
                _topPnl.Location = new Point(0, 0);
                _topPnl.Controls.Add(_listImage);
                _topPnl.Controls.Add(_detailsImage);
                MainPanel.Controls.Add(_topPnl);

                //Current path label
                _pathLbl = new System.Windows.Forms.Label();
                _pathLbl.Font = TpsFont.Font11b;
                _pathLbl.TextAlign = ContentAlignment.TopLeft;
                SizeF textSize;
                using (Graphics g = this.CreateGraphics())
                {
                    textSize = g.MeasureString(_pathColon, _pathLbl.Font);
                }//using
                _pathLbl.Location = new Point(160, (_topPnl.Height - _pathLbl.Height) / 2);
                _pathLbl.Size = new Size(_topPnl.Width - _pathLbl.Location.X - 5, (int)textSize.Height + 2);
                _topPnl.Controls.Add(_pathLbl);

                //Menu
                this.Menu = new MainMenu();
                _menuCmdBarItem = new MenuItem();
                _menuCmdBarItem.Text = _tpsRM.GetString("VIEWEXP_TXT_MENUCMDBAR");
                _menuCmdBarItem.Toggle = true;

                MenuItem separator = new MenuItem("-");
                _copyMenuItem = new MenuItem();
                _moveMenuItem = new MenuItem();
                _pasteMenuItem = new MenuItem();
                _renameMenuItem = new MenuItem();
                _deleteMenuItem = new MenuItem();
                _propertiesMenuItem = new MenuItem();

                _menuCmdBarItem.MenuItems.Add(_copyMenuItem);
                _menuCmdBarItem.MenuItems.Add(_moveMenuItem);
                _menuCmdBarItem.MenuItems.Add(_pasteMenuItem);
                _menuCmdBarItem.MenuItems.Add(separator);
                _menuCmdBarItem.MenuItems.Add(_renameMenuItem);
                _menuCmdBarItem.MenuItems.Add(separator);
                _menuCmdBarItem.MenuItems.Add(_deleteMenuItem);
                _menuCmdBarItem.MenuItems.Add(separator);
                _menuCmdBarItem.MenuItems.Add(_propertiesMenuItem);

                _copyMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_COPY");
                _copyMenuItem.Enabled = false;
                _moveMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_MOVE");
                _moveMenuItem.Enabled = false;
                _pasteMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_PASTE");
                _pasteMenuItem.Enabled = false;
                _renameMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_RENAME");
                _renameMenuItem.Enabled = false;
                _deleteMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_DELETE");
                _deleteMenuItem.Enabled = false;
                _propertiesMenuItem.Text = _tpsRM.GetString("VIEWEXP_TXT_PROPERTIES");
                _propertiesMenuItem.Enabled = false;

                _newFolderEnabledImage = _tpsRM.GetImage("TpsOpenSaveNew.png");
                _newFolderDisabledImage = _tpsRM.GetImage("TpsOpenSaveNew-gray.png");
                _newFolderItem = new MenuItem();
                _newFolderItem.Image = _newFolderEnabledImage;

                _upOneLevelItem = new MenuItem();
                _upOneLevelItem.Image = _tpsRM.GetImage("TpsOpenSaveUp.png");
                _upOneLevelItem.Click += new EventHandler(_upOneLevelItem_Click);

                _homeMenuItem = new MenuItem();
                _homeMenuItem.Image = _tpsRM.GetImage("TpsHome.png");
                _homeMenuItem.Enabled = true;
                _homeMenuItem.Click += new EventHandler(_homeMenuItem_Click);

                CancelItemEnabled = true;
                CancelItem.Text = _tpsRM.GetString("COMMON_TXT_REFRESH");

                //UAS dependent commands
                if (_grantWRITE == null)
                {
                    if (_uasViewLevel.Equals(UASViewLevelTypes.Visible.ToString()))
                    {
                        Menu.MenuItems.Add(_menuCmdBarItem);
                        Menu.MenuItems.Add(_newFolderItem);
                        _copyMenuItem.Click += new EventHandler(_uasMenuItem_Click);
                        _moveMenuItem.Click += new EventHandler(_uasMenuItem_Click);
                        _pasteMenuItem.Click += new EventHandler(_uasMenuItem_Click);
                        _renameMenuItem.Click += new EventHandler(_uasMenuItem_Click);
                        _deleteMenuItem.Click += new EventHandler(_uasMenuItem_Click);
                        _newFolderItem.Click += new EventHandler(_uasMenuItem_Click);
                        _propertiesMenuItem.Click += new EventHandler(_propertiesMenuItem_Click);
                    }//if
                }//if
                else
                {
                    Menu.MenuItems.Add(_menuCmdBarItem);
                    Menu.MenuItems.Add(_newFolderItem);
                    _copyMenuItem.Click += new EventHandler(_copyMenuItem_Click);
                    _moveMenuItem.Click += new EventHandler(_moveMenuItem_Click);
                    _pasteMenuItem.Click += new EventHandler(_pasteMenuItem_Click);
                    _renameMenuItem.Click += new EventHandler(_renameMenuItem_Click);
                    _deleteMenuItem.Click += new EventHandler(_deleteMenuItem_Click);
                    _propertiesMenuItem.Click += new EventHandler(_propertiesMenuItem_Click);
                    _newFolderItem.Click += new EventHandler(_newFolderItem_Click);
                }//else
                Menu.MenuItems.Add(_upOneLevelItem);
                Menu.MenuItems.Add(_homeMenuItem);

                //List view
                _listView = new ListView();
                _listView.View = View.Details;
                _listView.SmallImageList = _imageList;
                _listView.Size = new Size(MainPanel.Width - 10, MainPanel.Height - _topPnl.Height - 2);
                _listView.Location = new Point((MainPanel.Width - _listView.Width) / 2, _topPnl.Bottom);
                _listView.ShowNumberOfItems = true;
                _listView.ShowSelection = true;
                _listView.ItemActivate += new EventHandler(_listView_ItemClick);
                _listView.MultiSelect = true;

                int columnWidth = _listView.Width / 3;
                _listView.Columns.Add(_tpsRM.GetString("VIEWEXP_TXT_NAMECOLHEAD"), 2 * columnWidth, HorizontalAlignment.Left);
                _listView.Columns.Add(_tpsRM.GetString("VIEWEXP_TXT_TYPECOLHEAD"), columnWidth, HorizontalAlignment.Left);
                MainPanel.Controls.Add(_listView);
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "InitializeComponent", ee);
            }//catch
        }//InitializeComponent

        #endregion

        //Handles message for name extension changed
        private void _fileExtChangedHandler(object sender, MessageBoxEventArgs e)
        {
            // On Yes, the name stored as message box state is used for the rename. On No, the
            // AlphaPad opens again for the same entry so the user can change the name.
            if (e.DialogResult == DialogResult.Yes)
            {
                _renameFile(e.State.ToString());
            }
            else
            {
                _launchAlphaPad(AlphaPadTargetType.Rename);
            }
        }

        #region Local methods
        /// <summary>
        /// Counts the items whose Selected flag is set by walking the whole list, since
        /// SelectedItem returns only one item.
        /// </summary>
        int _getSelectedItemCount()
        {
            int count = 0;
            try
            {
                for (int itemCount = 0; itemCount < _listView.Items.Count; itemCount++)
                {
                    if (_listView.Items[itemCount].Selected) //Check for selected item
                    {
                        count++;
                    }
                }
                return count;
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "_getSelectedItemCount", ee);
                return count;
            }
        }//_getSelectedItemCount

        /// <summary>
        /// A folder that is still not empty when a move tries to remove it gets an exclamation box
        /// with the move message. For any other code, the passed message is replaced by the shared
        /// mapping text before it is shown.
        /// </summary>
        private void _showErrorOnDelFail(string message, GeneralException ee)
        {
            try
            {
                string caption = string.Empty;
                ReturnCodeRobAPI error = (ReturnCodeRobAPI)ee.HResult;
                if ((error == ReturnCodeRobAPI.DirIsNotEmpty) && (_pasteAction == PasteAction.Move))
                {
                    GTPUMessageBox.Show(this, null,
                        message,
                        _tpsRM.GetString("VIEWEXP_TXT_MOVE"),
                        MessageBoxIcon.Exclamation,
                        MessageBoxButtons.OK);
                }//if
                else
                {
                    _getErrorMessage(error, out message, out caption);

                    if (message != string.Empty)
                    {
                        _showErrorDialog(message, caption);
                    }//if
                    else
                    {
                        ExceptionHelp.TraceHandledSystemExceptions(this, "_MoveFileOrDirectory", ee);
                    }	//else
                }//else
            }//try
            catch (System.Exception ex)
            {
                ExceptionHelp.GenerateException(this, "_showErrorOnDelFail", ex);
            }//catch
        }//
        #endregion

        #region TacDialog methods
        /// <summary>
        /// Writes the settings, including the last shown location, to storage.
        /// </summary>
        public void Uninstall()
        {
            try
            {
				if (_tpsFPSystemSettings != null)
					_tpsFPSystemSettings.StoreSettings();				
            }//try
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "Uninstall", ee);
            }
        }//Uninstall

        /// <summary>
        /// Accepts any site and data and reports success without further setup.
        /// </summary>
        public bool Install(object tafSite, object initData)
        {
            return true;
        }//Install

        public void OpenDialog()
        {
        }//OpenDialog

        public void CloseDialog(out object dialogResultObject)
        {
            // No result object is produced for the caller.
            dialogResultObject = null;
        }//CloseDialog
        #endregion

        #region ITacActivation methods
        //Called when the using is navigating to another panel explorer
        public void Deactivate()
        {
        }//Deactivate

		//Is the user navigating to this panel explorer
        public void Activate()
        {
            // Rebuilds the view on activation when the read right exists: the device list when the
            // stored marker says devices were last shown, otherwise the current directory read
            // again from the file system.
            try
            {
				//Check for read rights
				if (_grantREAD!=null)
				{
                    string path = _tpsFPSystemSettings.GetProperty(this.GetType().ToString(), LASTPATHTAG);
                    bool devicesWere = (path != null && path == "StoDev");

					if (devicesWere)
                        _listDevices();
					else
						_TraverseDirectory(_dclFileSystem.CurrentDirectory);
				}// if read right
            }//try
            catch (GeneralException ee)
            {
                ExceptionHelp.ReThrowException(this, "Activate", ee);
            }//catch
            catch (System.Exception ee)
            {
                ExceptionHelp.GenerateException(this, "Activate", ee);
            }//catch
        }//Activate

        #endregion
    }// TpsViewFileExplorer 
 }
