/*
 * Shows a properties dialog for one file or directory described by a DclFileInfoEx, laying out
 * caption and value label pairs on the base dialog's main panel. The constructor stores the info
 * and a resource manager, builds the labels in InitializeComponent, then fills them through
 * InitFileProperties or InitDirProperties depending on the entry type. Both fill methods load the
 * day and month name arrays from resources before convertDateTime formats any timestamp. Files get
 * type, location, size and up to three timestamps. Directories get a file and folder count and one
 * last-write timestamp, with the size hidden until the user answers Yes to the action item's
 * question, which sums file sizes recursively through the FileSystem passed to the constructor.
 * Throughout, a GeneralException goes to ExceptionHelp.ReThrowException and any other exception to
 * ExceptionHelp.GenerateException, tagged with the method name.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;


namespace DRAVEVIO.Robotics.Tps.FileExplorer
{
   /// <summary>
   /// Dialog to view the properties of a file or directory
   /// </summary>
    internal class FileInfoViewer : GTPUMasterDialog
    {
        #region Member variables

        /// <summary>
        /// Label for file type
        /// </summary>
        private Label _lblType;

        /// <summary>
        /// Label for file location
        /// </summary>
        private Label _lblLocation;

        /// <summary>
        /// Label for file size
        /// </summary>
        private Label _lblSize;

        /// <summary>
        /// Caption of the creation-time row for files; for directories InitDirProperties replaces
        /// its text so the row shows the last write time instead.
        /// </summary>
        private Label _lblCreated;

        /// <summary>
        /// Label for file last modified date and time
        /// </summary>
        private Label _lblModified;

        /// <summary>
        /// Caption of the last-access row, added to the panel only for files and hidden until a
        /// non-1601 access time is found.
        /// </summary>
        private Label _lblAccessed;

        /// <summary>
        /// Label for the file type value
        /// </summary>
        private Label _lblTypeValue;

        /// <summary>
        /// Label for the file location value
        /// </summary>
        private TpsLabel _lblLocationValue;

        /// <summary>
        /// Label for the file size value
        /// </summary>
        private Label _lblSizeValue;

        /// <summary>
        /// Value of the creation-time row for files, or of the last-write-time row for directories,
        /// since both fill methods reuse this label.
        /// </summary>
        private Label _lblCreatedValue;

        /// <summary>
        /// Label for the file last modified date and time
        /// </summary>
        private Label _lblModifiedValue;

        /// <summary>
        /// Value of the last-access row; like its caption, it is added to the panel only for files.
        /// </summary>
        private Label _lblAccessedValue;

        /// <summary>
        /// Caption of the file and folder count row, added to the panel only for directories and
        /// placed directly under the size row.
        /// </summary>
        private Label _lblContains;

        /// <summary>
        /// Holds the text built by FolderContainsString for a directory.
        /// </summary>
        private Label _lblContainsValue;

        /// <summary>
        /// The dcl file info for the current file/directory
        /// </summary>
        private DclFileInfoEx _fileInfo;

        /// <summary>
        /// The resource manager
        /// </summary>
        private TpsResourceManager _tpsRM;

        /// <summary>
        /// The dcl file system object
        /// </summary>
        private FileSystem _dclFileSys;

        ///<summary>
        ///name days of week
        ///</summary> 
        private String[] _daysName;

        ///<summary>
        ///name months of year
        ///</summary> 
        private String[] _monthsName;
        #endregion Member variables


        /// <summary>
        /// Constructor, takes the file info as an argument
        /// </summary>
        /// <param name="fileInfoEx"></param>
        public FileInfoViewer(DclFileInfoEx fileInfoEx)
        {
            try
            {
                // The info and the resource manager must be set before InitializeComponent, which
                // reads _fileInfo.Type and resource strings to choose captions and which rows to
                // add to the panel.
                _fileInfo = fileInfoEx;
                _tpsRM = new TpsResourceManager();
                // The title is the entry name, a space and the localized properties text, so a
                // file named data.txt gets "data.txt " followed by that resource string.
                Text = _fileInfo.Name + " " + _tpsRM.GetString("VIEWEXP_TXT_FIVPROPERTIES");
                this.InitializeComponent();

                // An entry whose type is neither File nor Directory keeps the labels that
                // InitializeComponent created but gets no values filled in.
                if (_fileInfo.Type == FileType.File)
                {
                    InitFileProperties();
                }
                else if (_fileInfo.Type == FileType.Directory)
                {
                    InitDirProperties();
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "FileInfoViewer", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "FileInfoViewer", e);
            }
        }

        /// <summary>
        /// Contructor with the argument of the file info and the filesystem
        /// </summary>
        /// <param name="fileInfoEx"></param>
        /// <param name="dclFileSystem"></param>
        public FileInfoViewer(DclFileInfoEx fileInfoEx, FileSystem dclFileSystem)
        {
            try
            {
                // Same sequence as the one-argument constructor; the FileSystem is stored after
                // InitializeComponent because only CalculateFolderSize uses it.
                _fileInfo = fileInfoEx;
                _tpsRM = new TpsResourceManager();
                Text = _fileInfo.Name + " " + _tpsRM.GetString("VIEWEXP_TXT_FIVPROPERTIES");
                this.InitializeComponent();
                _dclFileSys = dclFileSystem;
                if (_fileInfo.Type == FileType.File)
                {
                    InitFileProperties();
                }
                else if (_fileInfo.Type == FileType.Directory)
                {
                    InitDirProperties();
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "FileInfoViewer", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "FileInfoViewer", e);
            }
        }

        /// <summary>
        /// overriding the dispose function
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The IsDisposed check keeps a second Dispose call from disposing the labels or
                // the base dialog again.
                if (!IsDisposed)
                {
                    // Labels are released only on the disposing path; each field is set to null
                    // after disposal so no later call disposes the same control twice.
                    if (disposing)
                    {
                        if (_lblType != null) { _lblType.Dispose(); } _lblType = null;
                        if (_lblTypeValue != null) { _lblTypeValue.Dispose(); } _lblTypeValue = null;
                        if (_lblLocation != null) { _lblLocation.Dispose(); } _lblLocation = null;
                        if (_lblLocationValue != null) { _lblLocationValue.Dispose(); } _lblLocationValue = null;
                        if (_lblSize != null) { _lblSize.Dispose(); } _lblSize = null;
                        if (_lblSizeValue != null) { _lblSizeValue.Dispose(); } _lblSizeValue = null;
                        if (_lblCreated != null) { _lblCreated.Dispose(); } _lblCreated = null;
                        if (_lblCreatedValue != null) { _lblCreatedValue.Dispose(); } _lblCreatedValue = null;
                        if (_lblModified != null) { _lblModified.Dispose(); } _lblModified = null;
                        if (_lblModifiedValue != null) { _lblModifiedValue.Dispose(); } _lblModifiedValue = null;
                        if (_lblAccessed != null) { _lblAccessed.Dispose(); } _lblAccessed = null;
                        if (_lblAccessedValue != null) { _lblAccessedValue.Dispose(); } _lblAccessedValue = null;
                        if (_lblContains != null) { _lblContains.Dispose(); } _lblContains = null;
                        if (_lblContainsValue != null) { _lblContainsValue.Dispose(); } _lblContainsValue = null;
                    }
                    // The base dialog is disposed after the labels, inside the same IsDisposed
                    // guard.
                    base.Dispose(disposing);
                }
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "Dispose", e);
            }
        }

        /// <summary>
        /// overriding the action item button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void ActionItem_Click(object sender, EventArgs e)
        {
         	// The Yes/No answer is delivered to OnShowSizeClicked, which does the size
         	// calculation; InitDirProperties enables and labels this item for directories, while
         	// InitFileProperties clears and disables it for files.
         	GTPUMessageBox.Show(this,
                new MessageBoxEventHandler(OnShowSizeClicked),
                _tpsRM.GetString("VIEWEXP_TXT_SHOWSIZE_MSG"), Text,
                MessageBoxIcon.Exclamation, 
                MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// overriding the cancelItem click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void CancelItem_Click(object sender, EventArgs e)
        {
            try
            {
		        // CloseMe runs before the base handler; any exception is passed to
		        // TraceHandledSystemExceptions instead of the rethrow or generate pattern used
		        // elsewhere.
		        CloseMe();
                base.CancelItem_Click(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionHelp.TraceHandledSystemExceptions(this, "CancelItem_Click", ex);
            }
        }

        /// <summary>
        /// Sets up events and initial values for file labels
        /// </summary>
        private void InitFileProperties()
        {
            try
            {
                // The type text is the file extension, a space and a localized word, so an entry
                // with extension ".txt" shows ".txt" followed by that resource string.
                _lblTypeValue.Text = _fileInfo.Extension + " " + _tpsRM.GetString("VIEWEXP_TXT_FIVFILE");
                _lblLocationValue.Text = _fileInfo.Path;
                _lblSizeValue.Text = SizeAsString(_fileInfo.Size);

                // Both arrays must be loaded before any convertDateTime call below. The resource
                // strings are split on ';' and need at least 7 day names starting with Sunday and
                // 12 month names starting with January, matching the indexes convertDateTime uses.
                _daysName = _tpsRM.GetString("VIEWEXP_TXT_DAYSNAME").Split(';');
                _monthsName = _tpsRM.GetString("VIEWEXP_TXT_MONTHSNAME").Split(';');

                //not prog if year = 1601
                if (_fileInfo.CreationTime.Year == 1601)
                {
                    _lblCreated.Visible = false;
                    _lblCreatedValue.Text = ("");
                }
                else
                {
                    _lblCreated.Visible = true;
                    _lblCreatedValue.Text = convertDateTime(_fileInfo.CreationTime);
                    // convertDateTime ends with TimeOfDay.ToString(), which includes fractional
                    // seconds only when the ticks below one second are non-zero. Cutting at the
                    // first '.' drops them, so 10:15:30.1234567 becomes 10:15:30; with no '.' the
                    // full conversion is kept.
                    int i = _lblCreatedValue.Text.IndexOf(".");
                    if (i > 0)
                    {
                        _lblCreatedValue.Text = _lblCreatedValue.Text.Substring(0, i);
                    }
                    else
                    {
                        _lblCreatedValue.Text = convertDateTime(_fileInfo.CreationTime);
                    }
                }
                //not prog if year = 1601
                if (_fileInfo.LastWriteTime.Year == 1601)
                {
                    _lblModified.Visible = false;
                    _lblModifiedValue.Text = ("");
                }
                else
                {
                    _lblModified.Visible = true;
                    _lblModifiedValue.Text = convertDateTime(_fileInfo.LastWriteTime);
                    int i = _lblModifiedValue.Text.IndexOf(".");
                    if (i > 0)
                    {
                        _lblModifiedValue.Text = _lblModifiedValue.Text.Substring(0, i);
                    }
                    else
                    {
                        _lblModifiedValue.Text = convertDateTime(_fileInfo.LastWriteTime);
                    }
                }
                //not prog if year = 1601
                if (_fileInfo.LastAccessTime.Year == 1601)
                {
                    _lblAccessed.Visible = false;
                    _lblAccessedValue.Text = ("");
                }
                else
                {
                    _lblAccessed.Visible = true;
                    _lblAccessedValue.Text = convertDateTime(_fileInfo.LastAccessTime);
                    int i = _lblAccessedValue.Text.IndexOf(".");
                    if (i > 0)
                    {
                        _lblAccessedValue.Text = _lblAccessedValue.Text.Substring(0, i);
                    }
                    else
                    {
                        _lblAccessedValue.Text = convertDateTime(_fileInfo.LastAccessTime);
                    }
                }
                
                // Files have nothing to compute, so the action item is blanked and disabled and
                // the size prompt cannot be reached for them.
                ActionItem.Text = String.Empty;
                ActionItem.Enabled = false;
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "InitFileProperties", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "InitFileProperties", e);
            }
        }

        /// <summary>
        /// Sets up events and initial values for directory labels
        /// </summary>
        private void InitDirProperties()
        {
            try
            {
                // Directories reuse the file layout. The size row stays hidden until
                // OnShowSizeClicked, and the Created row's caption is replaced so that it shows
                // the last write time. The Modified and Accessed rows were never added to the
                // panel for directories.
                _lblTypeValue.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVFOLDER");
                _lblLocationValue.Text = _fileInfo.Path;
                ActionItem.Text = _tpsRM.GetString("VIEWEXP_TXT_CMD_SHOWSIZE");
                ActionItem.Enabled = true;
                _lblSizeValue.Visible = false;
                _lblSize.Visible = false;
                // The count comes from a separate listing opened inside FolderContainsString, not
                // from _dclFileSys.
                _lblContainsValue.Text = FolderContainsString(_fileInfo.FullName);
                _lblCreated.Text = _tpsRM.GetString("VIEWEXP_TXT_FIV_LASTWRITETIME");
                _lblCreated.Visible = true;

                _daysName = _tpsRM.GetString("VIEWEXP_TXT_DAYSNAME").Split(';');
                _monthsName = _tpsRM.GetString("VIEWEXP_TXT_MONTHSNAME").Split(';');
                //not prog if year = 1601
                if (_fileInfo.LastWriteTime.Year == 1601)
                {
                    _lblCreatedValue.Visible = false;
                    _lblCreatedValue.Text = ("");
                }
                else
                {
                    _lblCreatedValue.Visible = true;
                    _lblCreatedValue.Text = convertDateTime(_fileInfo.LastWriteTime);
                    int i = _lblCreatedValue.Text.IndexOf(".");
                    if (i > 0)
                    {
                        _lblCreatedValue.Text = _lblCreatedValue.Text.Substring(0, i);
                    }
                    else
                    {
                        _lblCreatedValue.Text = convertDateTime(_fileInfo.LastWriteTime);
                    }
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "InitDirProperties", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "InitDirProperties", e);
            }
        }

        /// <summary>
        /// Converts the file size to a readable string, either in KB, MB or GB
        /// </summary>
        /// <param name="fileSize"></param>
        private string SizeAsString(long fileSize)
        {
            // Starts empty, so if an exception is caught below and control returns, the caller
            // receives an empty string.
            string sizeStr = string.Empty;
            try
            {
                System.Text.StringBuilder text = new System.Text.StringBuilder();

                string unit = "bytes";
                float fSize = fileSize;

                //Determine how big the size is
                int i = 0;
                float fResult = 0;
                // Divides by 1024 while the quotient stays above 1, and i counts the divisions.
                // For 1536 bytes, the first pass gives 1.5 and i becomes 1; the next quotient is
                // below 1, so the loop breaks with i at 1. For exactly 1024 bytes the first
                // quotient is 1, not above 1, so i stays 0.
                for (i = 0; fSize > 1 && i < 5; i++)
                {
                    fResult = fSize / 1024f;
                    if (fResult > 1)
                        fSize = fResult;
                    else
                        break;
                }

                // The number of divisions picks the unit: 1 is KB, 2 is MB, 3 is GB and 4 is TB.
                // Zero divisions, including a size of 0, keeps bytes.
                switch (i)
                {
                    case 1:
                        unit = "KB";
                        break;
                    case 2:
                        unit = "MB";
                        break;
                    case 3:
                        unit = "GB";
                        break;
                    case 4:
                        unit = "TB";
                        break;
                    default:
                        unit = "bytes";
                        break;
                }

                //set the trailing zeros to get a nice format
                string format = "N3";
                // Byte counts are whole numbers, so they use N0 directly without trimming.
                if (unit == "bytes")
                {
                    format = "N0";
                }
                else
                {
                    // Trims trailing zeros by dropping one decimal at a time. 1.5 gives "1.500",
                    // then "1.50", then "1.5", and stops at N1. 2.0 falls all the way to N0 and
                    // shows "2".
                    if (fSize.ToString(format).EndsWith("0"))
                    {
                        format = "N2";
                        if (fSize.ToString(format).EndsWith("0"))
                        {
                            format = "N1";
                            if (fSize.ToString(format).EndsWith("0"))
                            {
                                format = "N0";
                            }
                        }
                    }
                }

                // N formats use the current culture's separators, so exactly 1024 bytes shows as
                // "1,024 bytes" under an English culture.
                text.Append(fSize.ToString(format));
                text.Append(" ");
                text.Append(unit);

                sizeStr = text.ToString();

            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "SizeAsString", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "SizeAsString", e);
            }
            return sizeStr;
        }

        /// <summary>
        /// used for viewing of the directory content so as not to show the user
        /// an empty screen
        /// </summary>
        /// <param name="pathToFolder"></param>
        /// <returns></returns>
        private string FolderContainsString(string pathToFolder)
        {
            string folderContainsString = string.Empty;
            try
            {
                // A separate FileSystem is opened and disposed here, so the current directory of
                // _dclFileSys is left untouched.
                DclFileInfo[] fileInfo = null;
                using (FileSystem fileSys = new FileSystem())
                {
                    fileSys.CurrentDirectory = pathToFolder;
                    // The listing is filled through the out parameter and read after the using
                    // block has disposed the FileSystem.
                    fileSys.GetFiles("", out fileInfo);
                }

                int filesCount = 0;
                int foldersCount = 0;
                // If GetFiles leaves fileInfo null, the foreach throws and the catch below handles
                // it, which leaves the empty string as the result.
                foreach (DclFileInfo it in fileInfo)
                {
                    if (it.Type == FileType.File)
                    {
                        ++filesCount;
                    }
                    else if (it.Type == FileType.Directory)
                    {
                        // Directories whose names start with '.' are not counted, which excludes
                        // "." and ".." along with any other dot-named folder. Files with a leading
                        // dot are still counted.
                        if (!it.Name.StartsWith("."))
                        {
                            ++foldersCount;
                        }
                    }
                }

                // Builds "<files> <word>, <folders> <word>" with localized words, for example 3
                // files and 2 folders gives "3 " + files text + ", 2 " + folders text.
                System.Text.StringBuilder containsString = new System.Text.StringBuilder(filesCount.ToString());
                containsString.Append(" ");
                containsString.Append(_tpsRM.GetString("VIEWEXP_TXT_FIVFILES"));
                containsString.Append(", ");
                containsString.Append(foldersCount.ToString());
                containsString.Append(" ");
                containsString.Append(_tpsRM.GetString("VIEWEXP_TXT_FIVFOLDERS"));

                folderContainsString = containsString.ToString();
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "FolderContainsString", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "FolderContainsString", e);
            }
            return folderContainsString;
        }


        /// <summary>
        /// Initaialize all the controls for the Dialog
        /// </summary>
        private void InitializeComponent()
        {

            try
            {
                int leftMarginPixels = 10;
                int labelWidthPixels = Width / 3 - 2 * leftMarginPixels;
                int valueWidthPixels = 2 * (Width / 3) - leftMarginPixels;

                // allocate memory for the controls
                _lblType = new Label();
                _lblLocation = new Label();
                _lblSize = new Label();
                _lblCreated = new Label();
                _lblModified = new Label();
                _lblAccessed = new Label();
                _lblTypeValue = new Label();
                _lblLocationValue = new TpsLabel();
                _lblSizeValue = new Label();
                _lblCreatedValue = new Label();
                _lblModifiedValue = new Label();
                _lblAccessedValue = new Label();
                _lblContains = new Label();
                _lblContainsValue = new Label();


                _lblType.Location = new Point(leftMarginPixels, 30);
                _lblType.Size = new Size(labelWidthPixels, 25);
                _lblType.Font = TpsFont.Font12b;
                if (_fileInfo.Type == FileType.File)
                {
                    _lblType.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVTYPEOFFILE");
                }
                else
                {
                    _lblType.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVTYPE");
                }

                _lblLocation.Location = new Point(leftMarginPixels, _lblType.Bottom + 20);
                _lblLocation.Size = new Size(labelWidthPixels, 25);
                _lblLocation.Font = TpsFont.Font12b;
                _lblLocation.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVLOCATION");

                _lblSize.Location = new Point(leftMarginPixels, _lblLocation.Bottom + 10);
                _lblSize.Size = new Size(labelWidthPixels, 25);
                _lblSize.Font = TpsFont.Font12b;
                _lblSize.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVSIZE");

                int labelHeightPixels = 20;
                if (_fileInfo.Type == FileType.Directory)
                {
                    labelHeightPixels = 60;
                }
                _lblModified.Location = new Point(leftMarginPixels, _lblSize.Bottom + labelHeightPixels);
                _lblModified.Size = new Size(labelWidthPixels, 25);
                _lblModified.Font = TpsFont.Font12b;
                _lblModified.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVMODIFIED");
                _lblModified.Visible = false;

                _lblCreated.Location = new Point(leftMarginPixels, _lblModified.Bottom + 10);
                _lblCreated.Size = new Size(labelWidthPixels, 25);
                _lblCreated.Font = TpsFont.Font12b;
                _lblCreated.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVCREATED");
                _lblCreated.Visible = false;

                _lblAccessed.Location = new Point(leftMarginPixels, _lblCreated.Bottom + 10);
                _lblAccessed.Size = new Size(labelWidthPixels, 25);
                _lblAccessed.Font = TpsFont.Font12b;
                _lblAccessed.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVACCESSED");
                _lblAccessed.Visible = false;

                _lblTypeValue.Location = new Point(_lblType.Right + leftMarginPixels, 30);
                _lblTypeValue.Size = new Size(valueWidthPixels, 25);
                _lblTypeValue.Font = TpsFont.Font12;

                _lblLocationValue.Location = new Point(_lblLocation.Right + leftMarginPixels, _lblTypeValue.Bottom + 20);
                _lblLocationValue.Size = new Size(valueWidthPixels, 25);
                _lblLocationValue.Font = TpsFont.Font12;

                _lblSizeValue.Location = new Point(_lblSize.Right + leftMarginPixels, _lblLocationValue.Bottom + 10);
                _lblSizeValue.Size = new Size(valueWidthPixels, 25);
                _lblSizeValue.Font = TpsFont.Font12;

                _lblModifiedValue.Location = new Point(_lblModified.Right + leftMarginPixels, _lblSizeValue.Bottom + labelHeightPixels);
                _lblModifiedValue.Size = new Size(valueWidthPixels, 25);
                _lblModifiedValue.Font = TpsFont.Font12;

                _lblCreatedValue.Location = new Point(_lblCreated.Right + leftMarginPixels, _lblModifiedValue.Bottom + 10);
                _lblCreatedValue.Size = new Size(valueWidthPixels, 25);
                _lblCreatedValue.Font = TpsFont.Font12;

                _lblAccessedValue.Location = new Point(_lblAccessed.Right + leftMarginPixels, _lblCreatedValue.Bottom + 10);
                _lblAccessedValue.Size = new Size(valueWidthPixels, 25);
                _lblAccessedValue.Font = TpsFont.Font12;

                _lblContains.Location = new Point(leftMarginPixels, _lblSize.Bottom + 10);
                _lblContains.Size = new Size(labelWidthPixels, 25);
                _lblContains.Font = TpsFont.Font12b;
                _lblContains.Text = _tpsRM.GetString("VIEWEXP_TXT_FIVCONTAINS");

                _lblContainsValue.Location = new Point(_lblContains.Right + leftMarginPixels, _lblSizeValue.Bottom + 10);
                _lblContainsValue.Size = new Size(valueWidthPixels, 25);
                _lblContainsValue.Font = TpsFont.Font12;
                
                // set up the main menu
                this.Menu = new DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu();
                CancelItemEnabled = true;
                CancelItem.Text = _tpsRM.GetString("COMMON_TXT_CLOSE");
                ActionItemEnabled = true;

                // add the controls to the dialog
                MainPanel.Controls.Add(_lblType);
                MainPanel.Controls.Add(_lblLocation);
                MainPanel.Controls.Add(_lblSize);
                MainPanel.Controls.Add(_lblCreated);
                MainPanel.Controls.Add(_lblTypeValue);
                MainPanel.Controls.Add(_lblLocationValue);
                MainPanel.Controls.Add(_lblSizeValue);
                MainPanel.Controls.Add(_lblCreatedValue);
                if (_fileInfo.Type == FileType.File)
                {
                    MainPanel.Controls.Add(_lblModified);
                    MainPanel.Controls.Add(_lblAccessed);
                    MainPanel.Controls.Add(_lblModifiedValue);
                    MainPanel.Controls.Add(_lblAccessedValue);
                }
                else
                {
                    MainPanel.Controls.Add(_lblContains);
                    MainPanel.Controls.Add(_lblContainsValue);
                }

                MainPanel.Invalidate();
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "InitializeComponent", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "InitializeComponent", e);
            }
        }

        /// <summary>
        /// Receives the answer to the ActionItem_Click question. Only Yes computes the size,
        /// formats it with SizeAsString and reveals the size row that InitDirProperties hid; No
        /// leaves the dialog unchanged.
        /// </summary>
        private void OnShowSizeClicked(Object sender, MessageBoxEventArgs me)
        {
            long size = 0;
            try
            {
                if (me.DialogResult == DialogResult.Yes)
                {
                    // The calculation can take a while, so a wait cursor is shown; the finally
                    // block resets it even when the calculation throws.
                    Cursor.Current = Cursors.WaitCursor;
                    size = CalculateFolderSize(_fileInfo); 
                    _lblSizeValue.Text = SizeAsString(size);
                    _lblSizeValue.Visible = true;
                    _lblSize.Visible = true;
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "OnShowSizeClicked", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "OnShowSizeClicked", e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }
        /// <summary>
        /// Determine how large the folder is by traversing all of the
        /// subdirectories in the folder
        /// </summary>
        /// <param name="folderInfo"></param>
        /// <returns></returns>
        private long CalculateFolderSize(DclFileInfoEx folderInfo)
        {
            long folderSize = 0;
            try
            {
                // The current directory of the shared FileSystem is saved here and restored after
                // the loop. This lets each recursion level hand the directory back to its parent
                // unchanged.
                string d = _dclFileSys.CurrentDirectory;
                _dclFileSys.CurrentDirectory = folderInfo.FullName;
                DclFileInfoExCollection fileInfo = null;
                // The whole listing is read before the loop, so recursive calls that move the
                // current directory do not change the entries this level iterates.
                _dclFileSys.GetFiles(String.Empty, out fileInfo);
                foreach (DclFileInfoEx it in fileInfo)
                {
                    // Skipping "." and ".." keeps the recursion from re-entering the same folder
                    // or climbing to the parent.
                    if (it.Name != "." && it.Name != "..")
                    {
                        if (it.Type == FileType.File)
                        {
                            folderSize += it.Size;
                        }
                        else if (it.Type == FileType.Directory)
                        {
                            // A subfolder adds the sum of all files beneath it, so nested folders
                            // are counted at every depth.
                            folderSize += CalculateFolderSize(it);
                        }
                    }
                }
                _dclFileSys.CurrentDirectory = d;

            }
            catch (GeneralException ge)
            {
                ExceptionHelp.ReThrowException(this, "CalculateFolderSize", ge);
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "CalculateFolderSize", e);
            }
            // If an exception is caught and control returns, the sum gathered up to the failure is
            // returned.
            return folderSize;
        }
        #region Tools

        /// <summary>
        /// Formats a timestamp with localized names from _daysName and _monthsName, so one of the
        /// Init methods must load those arrays first. Any failure, such as a name list too short
        /// for the index, is passed to GenerateException and the method returns an empty string.
        /// </summary>
        private string convertDateTime(DateTime dateAndTime)
        {
            try
            {
                string nameOfDay = String.Empty;
                string nameOfMonth = String.Empty;

                // DayOfWeek runs from Sunday to Saturday, so the day-name resource list must start
                // with Sunday.
                switch (dateAndTime.DayOfWeek)
                {
                    case DayOfWeek.Sunday:   // 0
                        nameOfDay = _daysName[0];
                        break;
                    case DayOfWeek.Monday:    // 1
                        nameOfDay = _daysName[1];
                        break;
                    case DayOfWeek.Tuesday:      // 2
                        nameOfDay = _daysName[2];
                        break;
                    case DayOfWeek.Wednesday:    // 3
                        nameOfDay = _daysName[3];
                        break;
                    case DayOfWeek.Thursday:    // 4
                        nameOfDay = _daysName[4];
                        break;
                    case DayOfWeek.Friday:   // 5
                        nameOfDay = _daysName[5];
                        break;
                    case DayOfWeek.Saturday:    // 6
                        nameOfDay = _daysName[6];
                        break;
                }

                // Month numbers 1 to 12 map to indexes 0 to 11 of the month-name list.
                switch (dateAndTime.Month)
                {
                    case 1:        // January
                        nameOfMonth = _monthsName[0];
                        break;
                    case 2:        // February
                        nameOfMonth = _monthsName[1];
                        break;
                    case 3:
                        nameOfMonth = _monthsName[2];
                        break;
                    case 4:
                        nameOfMonth = _monthsName[3];
                        break;
                    case 5:
                        nameOfMonth = _monthsName[4];
                        break;
                    case 6:
                        nameOfMonth = _monthsName[5];
                        break;
                    case 7:
                        nameOfMonth = _monthsName[6];
                        break;
                    case 8:
                        nameOfMonth = _monthsName[7];
                        break;
                    case 9:
                        nameOfMonth = _monthsName[8];
                        break;
                    case 10:
                        nameOfMonth = _monthsName[9];
                        break;
                    case 11:
                        nameOfMonth = _monthsName[10];
                        break;
                    case 12:
                        nameOfMonth = _monthsName[11];
                        break;
                }

                // The result is day name, month name with the day number, then the year and the
                // time of day, separated by commas. For day 9 at 08:05:00, this gives "<day>,
                // <month> 9, <year>, 08:05:00".
                return nameOfDay + ", " + nameOfMonth + " " + dateAndTime.Day.ToString() + ", " + dateAndTime.Year.ToString() + ", " + dateAndTime.TimeOfDay.ToString();
            }
            catch (Exception e)
            {
                ExceptionHelp.GenerateException(this, "convertDateTime", e);
                return String.Empty;
            }
        }
        #endregion
    }
}

#pragma warning restore 1591
