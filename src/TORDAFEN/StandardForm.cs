/*
 * A Windows Forms window for measuring areas and distances on photographs and drawings. It keeps
 * the working images and matrices named for mappings between coordinate spaces, plus the
 * measurement shapes for one active view and for separate north, south, east and west views. It
 * also holds zoom, scroll, hand-drag and rotation state, and the menu, toolbar, grid and panel
 * controls. Both constructors do the same startup in the same order: open a log writer, load the
 * cross cursor, build and configure the controls, hook mouse-wheel zoom, and load settings and
 * roof-angle data. Only the TrialMaker constructor also records system information and creates the
 * recent-files menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using TORDAFEN;
using System.Reflection;
using System.Drawing.Imaging;
using System.IO;
using System.Data;
using System.Resources;
using System.Data.OleDb;
using SoftwareLocker;
using PdfiumViewer;
using System.Xml.Serialization;
using System.Security;

namespace TORDAFEN
{
    #region Standard Form
    public partial class StandardForm : Form
    {
        /// <summary>
        /// Log writer opened by each constructor before anything else, so writeLog calls made
        /// during construction already have a target.
        /// </summary>
        private StreamWriter sw;
        /// <summary>
        /// Assigned only by the TrialMaker constructor; with the parameterless constructor it stays
        /// null.
        /// </summary>
        private TrialMaker tm;
        /// <summary>
        /// Set to the executing assembly in both constructors and then used to read the embedded
        /// cursor image.
        /// </summary>
        public Assembly Assem;

        #region Images

        #region Public
        /// <summary>
        /// Working bitmaps are public fields, so other classes can read or replace them directly.
        /// None is created here, so each is null until assigned.
        /// </summary>
        public Bitmap OriginalPicture;
        public Bitmap ActualPicture;
        public Bitmap TempPicture;
        public Bitmap ZoomPicture;
        public Bitmap PerspPicture;
        /// <summary>
        /// Paired double[,] fields whose names give the two directions between original and
        /// perspective coordinates. Nothing in this class keeps the pair consistent, so code that
        /// changes one must keep the other in step.
        /// </summary>
        public double[,] TMatrix_OrigToPersp;
        public double[,] TMatrix_PerspToOrig;
        /// <summary>
        /// Integer bounds kept next to the perspective bitmap and its matrices. They start at 0
        /// until assigned.
        /// </summary>
        public int MinX_PerspPicture;
        public int MinY_PerspPicture;
        public int MaxX_PerspPicture;
        public int MaxY_PerspPicture;
        /// <summary>
        /// A second pair of matrices, named for conversions between the big and small perspective
        /// images, which goes with the IsBigPersp flag.
        /// </summary>
        public double[,] TMatrix_BigToSmallPersp;
        public double[,] TMatrix_SmallToBigPersp;
        #endregion

        #region Private

        /// <summary>
        /// Starts at the FUNCTION_NOTHING constant, so no measuring function is active when the
        /// form opens.
        /// </summary>
        private int FunctionInt = FUNCTION_NOTHING;
        /// <summary>
        /// Starts at -1, a value below any valid index.
        /// </summary>
        public int AreaRemFunctionInt = -1;

        /// <summary>
        /// Empty until a picture is chosen, so an empty string means no file name has been set yet.
        /// </summary>
        private string PictureFileName = string.Empty;
        #endregion

        #endregion

        #region Measurements

        #region Public

        /// <summary>
        /// Only FAreaRem and Measurements are created up front. FObjectProy, FObject, FArea and
        /// FLineList stay null until assigned, so code that reads them must handle null.
        /// </summary>
        public MeasureObject FObjectProy;
        public MeasureObject FObject;
        public MeasureArea FArea;
        public MeasureRemArea FAreaRem = new MeasureRemArea();
        public MeasureLineList FLineList;
        /// <summary>
        /// Created once with the form, so the result list exists even before any measurement is
        /// made.
        /// </summary>
        public MeasureResultListClass Measurements = new MeasureResultListClass();
        /// <summary>
        /// Private list of MeasureObject entries, created empty with the form.
        /// </summary>
        private List<MeasureObject> BaseAreaList = new List<MeasureObject>();
        /// <summary>
        /// Both flags start false, so nothing counts as unsaved until code sets them.
        /// </summary>
        private bool NeedSaveResults = false;
        private bool NeedSaveInitialPart = false;
        /// <summary>
        /// Created empty with the form.
        /// </summary>
        private List<BuildingPartObject> PartList = new List<BuildingPartObject>();
        /// <summary>
        /// Both selection indices start at -2, a value that cannot collide with a real list index
        /// (0 or more) or with -1.
        /// </summary>
        private int selectedPartIndex = -2;
        private int selectedMeasureIndex = -2;
        /// <summary>
        /// Rectangle is the default selection shape until another is chosen.
        /// </summary>
        private StandardForm.SelectType ObjectSelectionType = StandardForm.SelectType.Rectangle;
        /// <summary>
        /// Default drawing colours, one per measurement kind: yellow for projected objects, lime
        /// green for objects, red for areas, blue for removed areas and orange for lines. They are
        /// public, so other code can change them.
        /// </summary>
        public Color ObjectProyColor = Color.Yellow;
        public Color ObjectColor = Color.LimeGreen;
        public Color AreaColor = Color.Red;
        public Color AreaRemColor = Color.Blue;
        public Color LineColor = Color.Orange;
        /// <summary>
        /// Not set by a field initializer; the constructors call readRoofAngleData after
        /// AppSettings is created.
        /// </summary>
        private DataSet roofAngleDataSet;
        #endregion

        #region Private

        #endregion

        #endregion

        #region View Type

        /// <summary>
        /// Both view flags default to false.
        /// </summary>
        private bool isSideView;
        private bool isTopView;
        /// <summary>
        /// View and selection-mode state. The three enum fields take the first member of their enum
        /// type until assigned.
        /// </summary>
        private StandardForm.MenuType CurrentMenuType;
        private StandardForm.SelectType TargetSelectionType;
        private StandardForm.SelectType RemAreaSelectionType;

        #region NSEW

        /// <summary>
        /// Public flag that, with the big/small perspective matrices, records which perspective
        /// size is in use.
        /// </summary>
        public bool IsBigPersp;
        #endregion

        #endregion

        #region Zoom
        /// <summary>
        /// Both zoom scale factors start at 1.0.
        /// </summary>
        private double IncSize = 1.0;
        private double IncSize_Persp = 1.0;
        private double ZoomRate = 0.1;
        /// <summary>
        /// Reference size of 1280 x 960. MinImageZoomSize below is exactly one tenth of it (128 x
        /// 96) and MaxImageZoomSize exactly ten times it (12800 x 9600), so all three share a 4:3
        /// aspect ratio.
        /// </summary>
        private Size ChangeSize = new Size(1280, 960);
        private int times = 9;

        /// <summary>
        /// Lower and upper zoom-image sizes. For example, 1280 / 10 = 128 and 960 / 10 = 96 for the
        /// minimum, and 1280 * 10 = 12800 and 960 * 10 = 9600 for the maximum.
        /// </summary>
        private Size MinImageZoomSize = new Size(128, 96);
        private Size MaxImageZoomSize = new Size(12800, 9600);

        /// <summary>
        /// Zoom geometry, kept in original-image terms (ZoomRect_OrigImage) and in zoom-image terms
        /// (ZoomImageSize). A Point, Rectangle or Size field starts empty (all zeros) until a zoom
        /// is set up.
        /// </summary>
        private Point ZoomMiddlePoint;
        private Rectangle ZoomRect_OrigImage;
        private Size ZoomRectSize;
        private Size ZoomImageSize;
        /// <summary>
        /// Matrices named for the two directions between original-image points and zoom-image
        /// points, paired like the perspective matrices above.
        /// </summary>
        private double[,] TMatrix_OrigToZoomPoints;
        private double[,] TMatrix_ZoomToOrigPoints;
        public Bitmap PictureZoom;
        private double ZoomVisualPercent;
        #endregion

        #region ProgressBar

        /// <summary>
        /// Progress dialog reference. It is null until a dialog is created.
        /// </summary>
        fmProgress m_fmProgress;

        #endregion

        #region Picture Regions

        /// <summary>
        /// Region data and a nested integer list, both created empty with the form, so they can be
        /// filled without a null check.
        /// </summary>
        public PictureRegions PRegions = new PictureRegions();
        public List<List<int>> SegmMatrix = new List<List<int>>();

        #endregion

        #region KSX

        /// <summary>
        /// Public float dimensions with no initializer, so both start at 0.
        /// </summary>
        public float ObjectWidth;
        public float ObjectHeight;
        public BaundwidthParameters Baundwidth = new BaundwidthParameters();
        /// <summary>
        /// Created empty. The two strings after it also start empty rather than null.
        /// </summary>
        private List<string> PictureFileNameList = new List<string>();
        private string FolderFileName = string.Empty;
        private string ActualPictureFileName = string.Empty;
        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool isPolygon = true;

        #region Img Einstellung
        /// <summary>
        /// Public flag that defaults to false. isWriteDetail also starts false.
        /// </summary>
        public bool IsPerspCorrection;
        private bool isWriteDetail = false;
        #endregion

        #endregion

        #region Configuration

        /// <summary>
        /// Threshold named for nearness to points; public, with a default of 4.
        /// </summary>
        public int NearRadius = 4;

        #endregion

        #region Cursors

        /// <summary>
        /// Loaded from an embedded GIF in each constructor, before InitializeComponent runs.
        /// </summary>
        private Cursor CrossCursor;
        private bool IsCursorNearOfPoints;

        #region "Hand"
        /// <summary>
        /// Hand-drag state: a start point and a current point, active and moving flags, and the
        /// scrollbar values saved when a drag begins. Prev_Cursor holds a cursor reference kept
        /// alongside this drag state.
        /// </summary>
        private Point HandCursor_IPoint;
        private Point HandCursor_CPoint;
        private bool HandCursor_IsActive;
        private bool HandCursor_IsMoving;
        /// <summary>
        /// Two int fields declared on one line, one for each scrollbar value.
        /// </summary>
        private int HandCursor_hScrollIValue, HandCursor_vScrollIValue;
        private Cursor Prev_Cursor;

        #endregion

        #region "Rotate View"
        /// <summary>
        /// Rotation state: an active flag, a reference point, a new point and a Rotating flag.
        /// </summary>
        private bool RotateActived;
        private Point RefPointToRotate;
        private Point NewPointToRotate;
        private bool Rotating;
        /// <summary>
        /// Angle conversion constants. Rad2Deg = 180 / pi, about 57.2958, and Deg2Rad = pi / 180,
        /// about 0.0174533; for example, 90 * Deg2Rad is pi / 2, about 1.5708.
        /// </summary>
        private const double Rad2Deg = 180.0 / Math.PI;
        private const double Deg2Rad = Math.PI / 180.0;

        #endregion

        #endregion

        #region Declaration

        /// <summary>
        /// Public declaration data, null until assigned.
        /// </summary>
        public DeclarationClass DeclarationList;

        #endregion

        #region App Settings

        /// <summary>
        /// Created in the constructors only after the controls are built, so code run by
        /// InitializeComponent cannot rely on it yet.
        /// </summary>
        public SettingsClass AppSettings;
        /// <summary>
        /// Reads the "TORDAFEN.TORDAFEN" resources from this class's assembly. A ResourceManager
        /// looks strings up for the current UI culture and falls back to neutral resources when no
        /// culture-specific value exists.
        /// </summary>
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly);

        #endregion

        #region Image Configuration

        /// <summary>
        /// File names for the single view and the four compass views, each starting empty.
        /// </summary>
        private string PictureFileNameSingle = string.Empty;
        private string PictureFileNameN = string.Empty;
        private string PictureFileNameS = string.Empty;
        private string PictureFileNameE = string.Empty;
        private string PictureFileNameW = string.Empty;

        #endregion

        #region Technical Configuration

        /// <summary>
        /// Current view type; it takes the enum's first member until assigned.
        /// </summary>
        private ViewType CurrentViewType;

        #region
        /// <summary>
        /// One bitmap per view (single, north, south, east, west) plus a combined AllPicture. All
        /// are null until loaded, and AllPictureNeedsUpdate starts false.
        /// </summary>
        public Bitmap SinglePicture;
        public Bitmap NorthPicture;
        public Bitmap SouthPicture;
        public Bitmap EastPicture;
        public Bitmap WestPicture;
        public Bitmap AllPicture;
        private bool AllPictureNeedsUpdate;

        /// <summary>
        /// Each compass view has its own group of five shapes: a projected object, an object, an
        /// area, a removed area and a line list. Unlike FAreaRem, none of these twenty fields is
        /// created here, so they are all null until assigned.
        /// </summary>
        public MeasureObject FObjectProyN;
        public MeasureObject FObjectN;
        public MeasureArea FAreaN;
        public MeasureRemArea FAreaRemN;
        public MeasureLineList FLineListN;

        public MeasureObject FObjectProyS;
        public MeasureObject FObjectS;
        public MeasureArea FAreaS;
        public MeasureRemArea FAreaRemS;
        public MeasureLineList FLineListS;

        public MeasureObject FObjectProyE;
        public MeasureObject FObjectE;
        public MeasureArea FAreaE;
        public MeasureRemArea FAreaRemE;
        public MeasureLineList FLineListE;

        public MeasureObject FObjectProyW;
        public MeasureObject FObjectW;
        public MeasureArea FAreaW;
        public MeasureRemArea FAreaRemW;
        public MeasureLineList FLineListW;

        /// <summary>
        /// Frame figure with no initializer, so it starts null.
        /// </summary>
        private FigureRectangleClass ViewFrame;
        #endregion

        #endregion

        #region Controls

        /// <summary>
        /// Tracks a control and a previous location, and starts null and (0,0).
        /// </summary>
        private Control activeControl;
        private Point previousLocation;
        /// <summary>
        /// Recent-files menu. Only the TrialMaker constructor creates it, so it is null when the
        /// parameterless constructor is used.
        /// </summary>
        protected MruStripMenu mruMenu;
        /// <summary>
        /// Registry path under the current user; the constructor appends "\MRU" to it for the
        /// recent-files list.
        /// </summary>
        private string mruRegKey = @"Software\TORDAFEN";
        /// <summary>
        /// Component container created by InitializeComponent, followed by the designer-declared
        /// controls.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton openKSXToolStripButton;
        private ToolStripButton saveKSXToolStripButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton showResultsToolStripButton;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton calculateAreaToolStripButton;
        private ToolStripButton calculateDistanceToolStripButton;
        private ToolStripButton helpToolStripButton;
        private ToolStripButton aboutToolStripButton;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openPictureToolStripMenuItemOld;
        private ToolStripMenuItem saveResultsToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem selectToolStripMenuItem;
        private ToolStripMenuItem selectScaleToolStripMenuItem;
        private ToolStripMenuItem selectScaleWithPolygon4ToolStripMenuItem;
        private ToolStripMenuItem selectScaleWithRectangleToolStripMenuItem;
        private ToolStripMenuItem selectMeasuringAreaToolStripMenuItem;
        private ToolStripMenuItem selectMeasuringAreaWithPolygonToolStripMenuItem;
        private ToolStripMenuItem selectMeasuringAreaWithRectangleToolStripMenuItem;
        private ToolStripMenuItem selectDistanceToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpF1ToolStripMenuItem;
        private ToolStripMenuItem helpAboutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem zoomToolStripMenuItem;
        private ToolStripMenuItem showResultsToolStripMenuItem;
        private ToolStripMenuItem showToolbarToolStripMenuItem;
        private ToolStripMenuItem selectRemovingAreaToolStripMenuItem;
        private ToolStripMenuItem selectRemovingAreaWithPolygonToolStripMenuItem;
        private ToolStripMenuItem selectRemovingAreaWithRectangleToolStripMenuItem;
        private ToolStripMenuItem selectRemovingAreaWithEllipseToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem toolsLensCorrectionToolStripMenuItem;
        private ToolStripMenuItem toolsPerspCorrectionToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private StatusStrip statusStrip1;
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private Panel panelWork;
        private Panel panelImage;
        private Panel panelZoom;
        private PictureBoxExtended pictureBoxImage;
        private PictureBox pictureBoxZoom;
        private OpenFileDialog openFileDialog1;
        private ToolStripMenuItem selectRemovingAreaWithRegionToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private VScrollBar vScrollBar1;
        private HScrollBar hScrollBar1;
        private SaveFileDialog saveFileDialog1;
        private ToolStripStatusLabel curPointToolStripStatusLabel;
        private ToolStripSplitButton selectScaleToolStripButton;
        private ToolStripSplitButton selectMeasuringAreaToolStripButton;
        private ToolStripSplitButton selectRemovingAreaToolStripButton;
        private ToolStripMenuItem selectScaleWithPolygon4ToolStripButton;
        private ToolStripMenuItem selectScaleWithRectangleToolStripButton;
        private ToolStripMenuItem selectMeasuringAreaWithPolygonToolStripButton;
        private ToolStripMenuItem selectMeasuringAreaWithRectangleToolStripButton;
        private ToolStripMenuItem selectRemovingAreaWithPolygonToolStripButton;
        private ToolStripMenuItem selectRemovingAreaWithRectangleToolStripButton;
        private ToolStripMenuItem selectRemovingAreaWithEllipseToolStripButton;
        private ToolStripMenuItem selectRemovingAreaWithRegionToolStripButton;
        private ToolStripStatusLabel zoomVisualPercentToolStripStatusLabel;
        private ToolStripMenuItem toolsSegmentationToolStripMenuItem;
        private ToolStripButton segmentationToolStripButton;
        private ToolStripMenuItem showPerspectiveToolStripMenuItem;
        private ToolStripMenuItem openResultsToolStripMenuItem;
        private FolderBrowserDialog folderBrowserDialog1;
        private ToolStripMenuItem testToolStripMenuItem;
        private ToolStripMenuItem testPicturesToolStripMenuItem;
        private ToolStripMenuItem testZoomToolStripMenuItem;
        private ToolStripMenuItem testObjectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem savePerspPictureWithPointsToolStripMenuItem;
        private ToolStripButton zoomToolStripButton;
        private ToolStripMenuItem calculateToolStripMenuItem;
        private ToolStripMenuItem calculateRoofAreaToolStripMenuItem;
        private ToolStripMenuItem calculateAreaToolStripMenuItem;
        private ToolStripMenuItem calculateDistanceToolStripMenuItem;
        private DataGridView partsColorDataGridView1;
        private Button addNewPartButton;
        private ColorDialog colorDialog1;
        private ToolStripMenuItem saveKSXToolStripMenuItem;
        private Label label2;
        private Label label1;
        private DataGridView resultDataGridView;
        private OpenFileDialog openFileDialog2;
        private TextBox textBoxResults;
        private Panel panelResults;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSplitButton changeToolStripButton;
        private ToolStripMenuItem changeDrawingToolStripButton;
        private ToolStripMenuItem changePhotoToolStripButton;
        private ToolStripMenuItem changeToolStripMenuItem;
        private ToolStripMenuItem changeDrawingToolStripMenuItem;
        private ToolStripMenuItem changePhotoToolStripMenuItem;
        private Button changePartButton1;
        private ComboBox changePartComboBox1;
        private Label changePartLabel;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem openKSXToolStripMenuItem;
        private ToolStripMenuItem saveImageToolStripMenuItem;
        private Label captionPersImageLabel;
        private Button deleteResultButton;
        private Label deleteResultLabel;
        private ToolTip toolTip1;
        private Panel drawingResultPanel;
        private Panel photoResultPanel;
        private Label label3;
        private Label label4;
        private Button saveInitialPartButton;
        private Button buttonUsed;
        private ToolStripMenuItem saveDetailToolStripMenuItem;
        private ToolStripMenuItem selectDistanceWithPolygonToolStripMenuItem;
        private ToolStripMenuItem selectDistanceWithLinesToolStripMenuItem;
        private Panel panelBaseDisp;
        private TextBox textBoxBaseH;
        private TextBox textBoxBaseW;
        private Label label7;
        private Label label6;
        private Label label5;
        private Panel panel1;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label12;
        private Label label11;
        private Label label14;
        private Label label13;
        private ToolStripSplitButton selectDistanceToolStripMenuButton;
        private ToolStripMenuItem selectDistanceWithPolygonToolStripButton;
        private ToolStripMenuItem selectDistanceWithLinesToolStripButton;
        private DataGridViewCheckBoxColumn isDisplay;
        private DataGridViewTextBoxColumn PartName;
        private DataGridViewTextBoxColumn PartColor;
        private ToolStripButton toolStripButtonHand;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem rotateToolStripMenuItem;
        private ToolStripMenuItem rotate90CWToolStripMenuItem;
        private ToolStripMenuItem rotate180ToolStripMenuItem;
        private ToolStripMenuItem rotateFreeToolStripMenuItem;
        private ToolStripButton rotateFreeToolStripButton;
        private ToolStripMenuItem rotate90CCWToolStripMenuItem;
        private ToolStripMenuItem newDeclarationToolStripMenuItemOld;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem openDeclarationToolStripMenuItem;
        private ToolStripButton rotateByLineToolStripButton;
        private ToolStripMenuItem rotateByLineToolStripMenuItem;
        private ToolStripButton calculateRoofAreaToolStripButton;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem toolStripMenuItemViewElevationType;
        private ToolStripMenuItem northElevationToolStripMenuItem;
        private ToolStripMenuItem southElevationToolStripMenuItem;
        private ToolStripMenuItem eastElevationToolStripMenuItem;
        private ToolStripMenuItem westElevationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem showAllElevationsToolStripMenuItem;
        private Panel panelPerspective;
        private PictureBox pictureBoxPerspective;
        private ToolStripButton toolStripButtonF;
        private ToolStripButton toolStripButtonN;
        private ToolStripButton toolStripButtonS;
        private ToolStripButton toolStripButtonE;
        private ToolStripButton toolStripButtonW;
        private Button scaleChange;
        private ToolStripButton toolStripButton4Views;
        private ToolStripMenuItem savePerspToolStripMenuItem;
        private ToolStripMenuItem showSingleImageToolStripMenuItem;
        private ToolStripMenuItem openPictureToolStripMenuItem;
        private ToolStripMenuItem openNSEWPictureToolStripMenuItem;
        private ToolStripMenuItem openPictureFToolStripMenuItem;
        private ToolStripButton openNSEWPictureToolStripButton;
        private ToolStripMenuItem declarationToolStripMenuItem;
        private ToolStripMenuItem newDeclarationToolStripMenuItem;
        private ToolStripMenuItem modifyDeclarationToolStripMenuItem;
        private ToolStripButton selectCutToolStripButton;
        private ToolStripMenuItem selectCutToolStripMenuItem;
        private ContextMenuStrip cutContextMenuStrip;
        private ToolStripMenuItem cutEToolStripMenuItem;
        private ToolStripMenuItem cutWToolStripMenuItem;
        private ToolStripMenuItem cutSToolStripMenuItem;
        private ToolStripMenuItem cutNToolStripMenuItem;
        private ToolStripButton openPictureFToolStripButton;
        private ContextMenuStrip modifyContextMenuStrip;
        private ToolStripMenuItem modifyResultName;
        private ToolStripMenuItem modifyMeasuredArea;
        private ToolStripMenuItem modifyRemovedArea;
        private ToolStripMenuItem modifyBuildingParts;
        private ToolStripMenuItem calculateRoofDistanceToolStripMenuItem;
        private ToolStripButton calculateRoofDistanceToolStripButton;
        private ToolStripMenuItem recentToolStripMenuItem;
        private ToolStripButton saveImageToolStripButton;
        private ToolStripButton recentToolStripButton;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn areaResult;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn partID;
        private DataGridViewTextBoxColumn resultType;
        private DataGridViewTextBoxColumn resultID;
        private DataGridViewTextBoxColumn ViewID;

        #endregion

        public StandardForm()
        {
            // The log folder is created beside the executable if it is missing. CreateDirectory
            // throws if the folder cannot be created, so construction stops there.
            string LogDirectory = Application.StartupPath + @"\Logs";
            if (!Directory.Exists(LogDirectory))
            {
                Directory.CreateDirectory(LogDirectory);
            }
            // Builds the log file name from the local time. The "u" format gives "yyyy-MM-dd
            // HH:mm:ssZ". Colons are replaced because Windows file names cannot contain them, and
            // the next line drops the trailing "Z", so the name becomes, for example, "yyyy-MM-dd
            // HH-mm-ss.log".
            DateTime CurrentDT = System.DateTime.Now;
            string CurrentDateTime = CurrentDT.ToString("u");
            // After the replace the text ends with "Z". Substring(0, Length - 1) removes that one
            // character before ".log" is appended.
            string PathWithFile = LogDirectory + @"\" + CurrentDateTime.Replace(':', '-');
            PathWithFile = PathWithFile.Substring(0, PathWithFile.Length - 1) + ".log";
            // append is false, so two starts within the same second use the same name, and the
            // later one overwrites the earlier log. The file is written as UTF-16
            // (Encoding.Unicode).
            sw = new StreamWriter(PathWithFile, false, System.Text.Encoding.Unicode);

            // The cursor image is read from the assembly's embedded resources.
            // GetManifestResourceStream returns null when the name is not found, and
            // Image.FromStream then throws, so a missing resource stops construction before any
            // control exists.
            this.Assem = Assembly.GetExecutingAssembly();
            // The stream is left open on purpose: GDI+ needs the source stream for as long as an
            // image created from it is alive.
            System.IO.Stream stream = Assem.GetManifestResourceStream("TORDAFEN.Resources.CrossCursor.gif");
            Object ob = System.Drawing.Image.FromStream(stream);
            Bitmap bm = (Bitmap)ob;
            // The hotspot is placed at the image centre using integer division; for example, a 32
            // x 32 image gives a hotspot at (16, 16), and a 31-pixel side gives 15.
            CrossCursor = Utils.CreateCursor(bm, bm.Width / 2, bm.Height / 2);

            // InitializeComponent creates every control. The calls after it use those controls, so
            // they must stay below it.
            InitializeComponent();
            // Grid setup, culture adjustment and initial menu states run in this order, right
            // after the controls exist.
            InitializeDataGrid();
            AdjustCulture();

            Initial_MenuOptionsStatus();

            // The zoom panel fills its parent and is brought to the front of the z-order, but
            // starts hidden, so the normal image panel is what shows first.
            panelZoom.Dock = DockStyle.Fill;
            panelZoom.BringToFront();
            panelZoom.Visible = false;

            // Wheel events on the form are routed to the zoom handler.
            this.MouseWheel += new MouseEventHandler(MouseWheel_Zoom);

            // The status labels for the current point and the zoom percent start blank.
            curPointToolStripStatusLabel.Text = "";
            zoomVisualPercentToolStripStatusLabel.Text = "";

            // Settings are created before readRoofAngleData runs, so that step can read them if it
            // needs to.
            AppSettings = new SettingsClass();
            readRoofAngleData();
            // The opening entry is written last, once construction has succeeded.
            writeLog("-- Opening the Application");

        }
        /// <summary>
        /// Does the same startup steps as the parameterless constructor, and also keeps the
        /// TrialMaker, logs its system information and builds the recent-files menu.
        /// </summary>
        public StandardForm(TrialMaker t)
        {
            // The log writer must exist before writeLog is called two lines below, which is why
            // this block comes first.
            string LogDirectory = Application.StartupPath + @"\Logs";
            if (!Directory.Exists(LogDirectory))
            {
                Directory.CreateDirectory(LogDirectory);
            }
            DateTime CurrentDT = System.DateTime.Now;
            string CurrentDateTime = CurrentDT.ToString("u");
            string PathWithFile = LogDirectory + @"\" + CurrentDateTime.Replace(':', '-');
            PathWithFile = PathWithFile.Substring(0, PathWithFile.Length - 1) + ".log";
            sw = new StreamWriter(PathWithFile, false, System.Text.Encoding.Unicode);

            // tm is stored before use, so it is non-null only on this construction path.
            tm = t;
            // Logs the string returned by GetAllSystemInfo as the first entry, before any control
            // is created.
            writeLog(t.GetAllSystemInfo());

            // Loads the cross cursor the same way as the other constructor, with the same centred
            // hotspot.
            this.Assem = Assembly.GetExecutingAssembly();
            System.IO.Stream stream = Assem.GetManifestResourceStream("TORDAFEN.Resources.CrossCursor.gif");
            Object ob = System.Drawing.Image.FromStream(stream);
            Bitmap bm = (Bitmap)ob;
            CrossCursor = Utils.CreateCursor(bm, bm.Width / 2, bm.Height / 2);

            // Control creation and the setup that depends on it, in the same order as the
            // parameterless constructor.
            InitializeComponent();
            InitializeDataGrid();
            AdjustCulture();

            Initial_MenuOptionsStatus();

            panelZoom.Dock = DockStyle.Fill;
            panelZoom.BringToFront();
            panelZoom.Visible = false;

            this.MouseWheel += new MouseEventHandler(MouseWheel_Zoom);

            curPointToolStripStatusLabel.Text = "";
            zoomVisualPercentToolStripStatusLabel.Text = "";

            AppSettings = new SettingsClass();
            readRoofAngleData();

            // Created after InitializeComponent, because it is attached to
            // recentToolStripMenuItem, which must already exist. Picked entries go to OnMruFile.
            // The key is mruRegKey plus "\MRU", and the last two arguments are passed as given.
            mruMenu = new MruStripMenu(recentToolStripMenuItem, new MruStripMenu.ClickedHandler(OnMruFile), mruRegKey + @"\MRU", true, 5);
            writeLog("-- Opening the Application");

        }

        /// <summary>
        /// Runs when the form loads, after construction, and sets the change button's icon to the
        /// drawing mode.
        /// </summary>
        private void StandardForm_Load(object sender, EventArgs e)
        {
            setChangeMenuIconToDrawing();
        }
    }

    #endregion
}
