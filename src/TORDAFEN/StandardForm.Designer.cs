using System.Drawing;
using System.Windows.Forms;

namespace TORDAFEN
{
    partial class StandardForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the controls, nests them and joins each to its handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openKSXToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveKSXToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.showResultsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.calculateAreaToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.calculateDistanceToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.aboutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPictureToolStripMenuItemOld = new System.Windows.Forms.ToolStripMenuItem();
            this.saveResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectScaleWithPolygon4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectScaleWithRectangleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMeasuringAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMeasuringAreaWithPolygonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMeasuringAreaWithRectangleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectDistanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpF1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpAboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithPolygonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithRectangleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithEllipseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsLensCorrectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsPerspCorrectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.panelWork = new System.Windows.Forms.Panel();
            this.panelImage = new System.Windows.Forms.Panel();
            this.panelZoom = new System.Windows.Forms.Panel();
            this.pictureBoxImage = new TORDAFEN.PictureBoxExtended();
            this.pictureBoxZoom = new System.Windows.Forms.PictureBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.selectRemovingAreaWithRegionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.curPointToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.selectScaleToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
            this.selectMeasuringAreaToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
            this.selectRemovingAreaToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
            this.selectScaleWithPolygon4ToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectScaleWithRectangleToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMeasuringAreaWithPolygonToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectMeasuringAreaWithRectangleToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithPolygonToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithRectangleToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithEllipseToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemovingAreaWithRegionToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomVisualPercentToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolsSegmentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.segmentationToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.showPerspectiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testPicturesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.savePerspPictureWithPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.calculateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateRoofAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateDistanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.partsColorDataGridView1 = new System.Windows.Forms.DataGridView();
            this.addNewPartButton = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.saveKSXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.resultDataGridView = new System.Windows.Forms.DataGridView();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.textBoxResults = new System.Windows.Forms.TextBox();
            this.panelResults = new System.Windows.Forms.Panel();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.changeToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
            this.changeDrawingToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.changePhotoToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.changeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePhotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePartButton1 = new System.Windows.Forms.Button();
            this.changePartComboBox1 = new System.Windows.Forms.ComboBox();
            this.changePartLabel = new System.Windows.Forms.Label();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.openKSXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.captionPersImageLabel = new System.Windows.Forms.Label();
            this.deleteResultButton = new System.Windows.Forms.Button();
            this.deleteResultLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.drawingResultPanel = new System.Windows.Forms.Panel();
            this.photoResultPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.saveInitialPartButton = new System.Windows.Forms.Button();
            this.buttonUsed = new System.Windows.Forms.Button();
            this.saveDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectDistanceWithPolygonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectDistanceWithLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBaseDisp = new System.Windows.Forms.Panel();
            this.textBoxBaseH = new System.Windows.Forms.TextBox();
            this.textBoxBaseW = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.selectDistanceToolStripMenuButton = new System.Windows.Forms.ToolStripSplitButton();
            this.selectDistanceWithPolygonToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.selectDistanceWithLinesToolStripButton = new System.Windows.Forms.ToolStripMenuItem();
            this.isDisplay = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStripButtonHand = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate90CWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate180ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateFreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateFreeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.rotate90CCWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDeclarationToolStripMenuItemOld = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.openDeclarationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateByLineToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.rotateByLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateRoofAreaToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemViewElevationType = new System.Windows.Forms.ToolStripMenuItem();
            this.northElevationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.southElevationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eastElevationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.westElevationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.showAllElevationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelPerspective = new System.Windows.Forms.Panel();
            this.pictureBoxPerspective = new System.Windows.Forms.PictureBox();
            this.toolStripButtonF = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonN = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonS = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonE = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonW = new System.Windows.Forms.ToolStripButton();
            this.scaleChange = new System.Windows.Forms.Button();
            this.toolStripButton4Views = new System.Windows.Forms.ToolStripButton();
            this.savePerspToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSingleImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openNSEWPictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPictureFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openNSEWPictureToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.declarationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDeclarationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyDeclarationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectCutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.selectCutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPictureFToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.modifyContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.modifyResultName = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyMeasuredArea = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyRemovedArea = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyBuildingParts = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateRoofDistanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateRoofDistanceToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.recentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.recentToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.areaResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.partID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resultType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resultID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ViewID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelWork.SuspendLayout();
            this.panelImage.SuspendLayout();
            this.panelZoom.SuspendLayout();
            this.panelResults.SuspendLayout();
            this.drawingResultPanel.SuspendLayout();
            this.photoResultPanel.SuspendLayout();
            this.panelBaseDisp.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelPerspective.SuspendLayout();
            this.cutContextMenuStrip.SuspendLayout();
            this.modifyContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.partsColorDataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPerspective)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.changeToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.selectToolStripMenuItem,
            this.calculateToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.testToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openPictureToolStripMenuItem,
            this.openPictureToolStripMenuItemOld,
            this.openPictureFToolStripMenuItem,
            this.openNSEWPictureToolStripMenuItem,
            this.openResultsToolStripMenuItem,
            this.toolStripSeparator1,
            this.openKSXToolStripMenuItem,
            this.recentToolStripMenuItem,
            this.saveKSXToolStripMenuItem,
            this.saveResultsToolStripMenuItem,
            this.saveDetailToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.savePerspToolStripMenuItem,
            this.toolStripSeparator13,
            this.declarationToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // openPictureToolStripMenuItem
            // 
            this.openPictureToolStripMenuItem.Name = "openPictureToolStripMenuItem";
            this.openPictureToolStripMenuItem.Click += new System.EventHandler(this.openPictureToolStripMenuItem_Click);
            // 
            // openPictureToolStripMenuItemOld
            // 
            this.openPictureToolStripMenuItemOld.Visible = false;
            this.openPictureToolStripMenuItemOld.Name = "openPictureToolStripMenuItemOld";
            // 
            // openPictureFToolStripMenuItem
            // 
            this.openPictureFToolStripMenuItem.Name = "openPictureFToolStripMenuItem";
            this.openPictureFToolStripMenuItem.Click += new System.EventHandler(this.openPictureFToolStripMenuItem_Click);
            // 
            // openNSEWPictureToolStripMenuItem
            // 
            this.openNSEWPictureToolStripMenuItem.Name = "openNSEWPictureToolStripMenuItem";
            this.openNSEWPictureToolStripMenuItem.Click += new System.EventHandler(this.openNSEWPictureToolStripMenuItem_Click);
            // 
            // openResultsToolStripMenuItem
            // 
            this.openResultsToolStripMenuItem.Name = "openResultsToolStripMenuItem";
            this.openResultsToolStripMenuItem.Click += new System.EventHandler(this.openResultsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // openKSXToolStripMenuItem
            // 
            this.openKSXToolStripMenuItem.Name = "openKSXToolStripMenuItem";
            this.openKSXToolStripMenuItem.Click += new System.EventHandler(this.openKSXToolStripMenuItem_Click);
            // 
            // recentToolStripMenuItem
            // 
            this.recentToolStripMenuItem.Name = "recentToolStripMenuItem";
            // 
            // saveKSXToolStripMenuItem
            // 
            this.saveKSXToolStripMenuItem.Name = "saveKSXToolStripMenuItem";
            this.saveKSXToolStripMenuItem.Click += new System.EventHandler(this.saveKSXToolStripMenuItem_Click);
            // 
            // saveResultsToolStripMenuItem
            // 
            this.saveResultsToolStripMenuItem.Name = "saveResultsToolStripMenuItem";
            this.saveResultsToolStripMenuItem.Click += new System.EventHandler(this.saveTestResultsToolStripMenuItem_Click);
            // 
            // saveDetailToolStripMenuItem
            // 
            this.saveDetailToolStripMenuItem.Name = "saveDetailToolStripMenuItem";
            this.saveDetailToolStripMenuItem.Click += new System.EventHandler(this.saveDetailToolStripMenuItem_Click);
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // savePerspToolStripMenuItem
            // 
            this.savePerspToolStripMenuItem.Name = "savePerspToolStripMenuItem";
            this.savePerspToolStripMenuItem.Click += new System.EventHandler(this.savePerspToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            // 
            // declarationToolStripMenuItem
            // 
            this.declarationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newDeclarationToolStripMenuItem,
            this.modifyDeclarationToolStripMenuItem,
            this.newDeclarationToolStripMenuItemOld,
            this.openDeclarationToolStripMenuItem});
            this.declarationToolStripMenuItem.Name = "declarationToolStripMenuItem";
            // 
            // newDeclarationToolStripMenuItem
            // 
            this.newDeclarationToolStripMenuItem.Name = "newDeclarationToolStripMenuItem";
            this.newDeclarationToolStripMenuItem.Click += new System.EventHandler(this.newDeclarationToolStripMenuItem_Click);
            // 
            // modifyDeclarationToolStripMenuItem
            // 
            this.modifyDeclarationToolStripMenuItem.Name = "modifyDeclarationToolStripMenuItem";
            this.modifyDeclarationToolStripMenuItem.Click += new System.EventHandler(this.modifyDeclarationToolStripMenuItem_Click);
            // 
            // newDeclarationToolStripMenuItemOld
            // 
            this.newDeclarationToolStripMenuItemOld.Visible = false;
            this.newDeclarationToolStripMenuItemOld.Name = "newDeclarationToolStripMenuItemOld";
            this.newDeclarationToolStripMenuItemOld.Click += new System.EventHandler(this.newDeclarationToolStripMenuItemOld_Click);
            // 
            // openDeclarationToolStripMenuItem
            // 
            this.openDeclarationToolStripMenuItem.Visible = false;
            this.openDeclarationToolStripMenuItem.Name = "openDeclarationToolStripMenuItem";
            this.openDeclarationToolStripMenuItem.Click += new System.EventHandler(this.openDeclarationToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // changeToolStripMenuItem
            // 
            this.changeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeDrawingToolStripMenuItem,
            this.changePhotoToolStripMenuItem});
            this.changeToolStripMenuItem.Name = "changeToolStripMenuItem";
            // 
            // changeDrawingToolStripMenuItem
            // 
            this.changeDrawingToolStripMenuItem.Name = "changeDrawingToolStripMenuItem";
            this.changeDrawingToolStripMenuItem.Click += new System.EventHandler(this.changeDrawingToolStripMenuItem_Click);
            // 
            // changePhotoToolStripMenuItem
            // 
            this.changePhotoToolStripMenuItem.Name = "changePhotoToolStripMenuItem";
            this.changePhotoToolStripMenuItem.Click += new System.EventHandler(this.changePhotoToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToolStripMenuItem,
            this.showResultsToolStripMenuItem,
            this.showToolbarToolStripMenuItem,
            this.showPerspectiveToolStripMenuItem,
            this.rotateToolStripMenuItem,
            this.showSingleImageToolStripMenuItem,
            this.toolStripMenuItemViewElevationType,
            this.toolStripSeparator3,
            this.languageToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // showResultsToolStripMenuItem
            // 
            this.showResultsToolStripMenuItem.Checked = true;
            this.showResultsToolStripMenuItem.Name = "showResultsToolStripMenuItem";
            this.showResultsToolStripMenuItem.Click += new System.EventHandler(this.showResultsToolStripMenuItem_Click);
            // 
            // showToolbarToolStripMenuItem
            // 
            this.showToolbarToolStripMenuItem.Checked = true;
            this.showToolbarToolStripMenuItem.Name = "showToolbarToolStripMenuItem";
            this.showToolbarToolStripMenuItem.Click += new System.EventHandler(this.showToolbarToolStripMenuItem_Click);
            // 
            // showPerspectiveToolStripMenuItem
            // 
            this.showPerspectiveToolStripMenuItem.Name = "showPerspectiveToolStripMenuItem";
            this.showPerspectiveToolStripMenuItem.Click += new System.EventHandler(this.showPerspectiveToolStripMenuItem_Click);
            // 
            // rotateToolStripMenuItem
            // 
            this.rotateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotate90CWToolStripMenuItem,
            this.rotate90CCWToolStripMenuItem,
            this.rotate180ToolStripMenuItem,
            this.rotateFreeToolStripMenuItem,
            this.rotateByLineToolStripMenuItem});
            this.rotateToolStripMenuItem.Name = "rotateToolStripMenuItem";
            // 
            // rotate90CWToolStripMenuItem
            // 
            this.rotate90CWToolStripMenuItem.Name = "rotate90CWToolStripMenuItem";
            this.rotate90CWToolStripMenuItem.Click += new System.EventHandler(this.rotate90CWToolStripMenuItem_Click);
            // 
            // rotate90CCWToolStripMenuItem
            // 
            this.rotate90CCWToolStripMenuItem.Name = "rotate90CCWToolStripMenuItem";
            this.rotate90CCWToolStripMenuItem.Click += new System.EventHandler(this.rotate90CCWToolStripMenuItem_Click);
            // 
            // rotate180ToolStripMenuItem
            // 
            this.rotate180ToolStripMenuItem.Name = "rotate180ToolStripMenuItem";
            this.rotate180ToolStripMenuItem.Click += new System.EventHandler(this.rotate180ToolStripMenuItem_Click);
            // 
            // rotateFreeToolStripMenuItem
            // 
            this.rotateFreeToolStripMenuItem.Name = "rotateFreeToolStripMenuItem";
            this.rotateFreeToolStripMenuItem.Click += new System.EventHandler(this.rotateFreeToolStripMenuItem_Click);
            // 
            // rotateByLineToolStripMenuItem
            // 
            this.rotateByLineToolStripMenuItem.Name = "rotateByLineToolStripMenuItem";
            this.rotateByLineToolStripMenuItem.Click += new System.EventHandler(this.rotateByLineToolStripMenuItem_Click);
            // 
            // showSingleImageToolStripMenuItem
            // 
            this.showSingleImageToolStripMenuItem.Name = "showSingleImageToolStripMenuItem";
            this.showSingleImageToolStripMenuItem.Click += new System.EventHandler(this.showSingleImageToolStripMenuItem_Click);
            // 
            // toolStripMenuItemViewElevationType
            // 
            this.toolStripMenuItemViewElevationType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.northElevationToolStripMenuItem,
            this.southElevationToolStripMenuItem,
            this.eastElevationToolStripMenuItem,
            this.westElevationToolStripMenuItem,
            this.toolStripSeparator15,
            this.showAllElevationsToolStripMenuItem});
            this.toolStripMenuItemViewElevationType.Name = "toolStripMenuItemViewElevationType";
            // 
            // northElevationToolStripMenuItem
            // 
            this.northElevationToolStripMenuItem.Name = "northElevationToolStripMenuItem";
            this.northElevationToolStripMenuItem.Click += new System.EventHandler(this.northElevationToolStripMenuItem_Click);
            // 
            // southElevationToolStripMenuItem
            // 
            this.southElevationToolStripMenuItem.Name = "southElevationToolStripMenuItem";
            this.southElevationToolStripMenuItem.Click += new System.EventHandler(this.southElevationToolStripMenuItem_Click);
            // 
            // eastElevationToolStripMenuItem
            // 
            this.eastElevationToolStripMenuItem.Name = "eastElevationToolStripMenuItem";
            this.eastElevationToolStripMenuItem.Click += new System.EventHandler(this.eastElevationToolStripMenuItem_Click);
            // 
            // westElevationToolStripMenuItem
            // 
            this.westElevationToolStripMenuItem.Name = "westElevationToolStripMenuItem";
            this.westElevationToolStripMenuItem.Click += new System.EventHandler(this.westElevationToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            // 
            // showAllElevationsToolStripMenuItem
            // 
            this.showAllElevationsToolStripMenuItem.Name = "showAllElevationsToolStripMenuItem";
            this.showAllElevationsToolStripMenuItem.Click += new System.EventHandler(this.showAllElevationsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectScaleToolStripMenuItem,
            this.selectMeasuringAreaToolStripMenuItem,
            this.selectRemovingAreaToolStripMenuItem,
            this.selectDistanceToolStripMenuItem,
            this.selectCutToolStripMenuItem});
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            // 
            // selectScaleToolStripMenuItem
            // 
            this.selectScaleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectScaleWithPolygon4ToolStripMenuItem,
            this.selectScaleWithRectangleToolStripMenuItem});
            this.selectScaleToolStripMenuItem.Name = "selectScaleToolStripMenuItem";
            // 
            // selectScaleWithPolygon4ToolStripMenuItem
            // 
            this.selectScaleWithPolygon4ToolStripMenuItem.Name = "selectScaleWithPolygon4ToolStripMenuItem";
            this.selectScaleWithPolygon4ToolStripMenuItem.Click += new System.EventHandler(this.selectScaleWithPolygon4ToolStripMenuItem_Click);
            // 
            // selectScaleWithRectangleToolStripMenuItem
            // 
            this.selectScaleWithRectangleToolStripMenuItem.Name = "selectScaleWithRectangleToolStripMenuItem";
            this.selectScaleWithRectangleToolStripMenuItem.Click += new System.EventHandler(this.selectScaleWithRectangleToolStripMenuItem_Click);
            // 
            // selectMeasuringAreaToolStripMenuItem
            // 
            this.selectMeasuringAreaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectMeasuringAreaWithPolygonToolStripMenuItem,
            this.selectMeasuringAreaWithRectangleToolStripMenuItem});
            this.selectMeasuringAreaToolStripMenuItem.Name = "selectMeasuringAreaToolStripMenuItem";
            // 
            // selectMeasuringAreaWithPolygonToolStripMenuItem
            // 
            this.selectMeasuringAreaWithPolygonToolStripMenuItem.Name = "selectMeasuringAreaWithPolygonToolStripMenuItem";
            this.selectMeasuringAreaWithPolygonToolStripMenuItem.Click += new System.EventHandler(this.selectMeasuringAreaWithPolygonToolStripMenuItem_Click);
            // 
            // selectMeasuringAreaWithRectangleToolStripMenuItem
            // 
            this.selectMeasuringAreaWithRectangleToolStripMenuItem.Name = "selectMeasuringAreaWithRectangleToolStripMenuItem";
            this.selectMeasuringAreaWithRectangleToolStripMenuItem.Click += new System.EventHandler(this.selectMeasuringAreaWithRectangleToolStripMenuItem_Click);
            // 
            // selectRemovingAreaToolStripMenuItem
            // 
            this.selectRemovingAreaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectRemovingAreaWithPolygonToolStripMenuItem,
            this.selectRemovingAreaWithRectangleToolStripMenuItem,
            this.selectRemovingAreaWithEllipseToolStripMenuItem,
            this.selectRemovingAreaWithRegionToolStripMenuItem});
            this.selectRemovingAreaToolStripMenuItem.Name = "selectRemovingAreaToolStripMenuItem";
            // 
            // selectRemovingAreaWithPolygonToolStripMenuItem
            // 
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Name = "selectRemovingAreaWithPolygonToolStripMenuItem";
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Click += new System.EventHandler(this.selectRemovingAreaWithPolygonToolStripMenuItem_Click);
            // 
            // selectRemovingAreaWithRectangleToolStripMenuItem
            // 
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Name = "selectRemovingAreaWithRectangleToolStripMenuItem";
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Click += new System.EventHandler(this.selectRemovingAreaWithRectangleToolStripMenuItem_Click);
            // 
            // selectRemovingAreaWithEllipseToolStripMenuItem
            // 
            this.selectRemovingAreaWithEllipseToolStripMenuItem.Name = "selectRemovingAreaWithEllipseToolStripMenuItem";
            // 
            // selectRemovingAreaWithRegionToolStripMenuItem
            // 
            this.selectRemovingAreaWithRegionToolStripMenuItem.Name = "selectRemovingAreaWithRegionToolStripMenuItem";
            this.selectRemovingAreaWithRegionToolStripMenuItem.Click += new System.EventHandler(this.selectRemovingAreaWithRegionToolStripMenuItem_Click);
            // 
            // selectDistanceToolStripMenuItem
            // 
            this.selectDistanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectDistanceWithPolygonToolStripMenuItem,
            this.selectDistanceWithLinesToolStripMenuItem});
            this.selectDistanceToolStripMenuItem.Name = "selectDistanceToolStripMenuItem";
            // 
            // selectDistanceWithPolygonToolStripMenuItem
            // 
            this.selectDistanceWithPolygonToolStripMenuItem.Name = "selectDistanceWithPolygonToolStripMenuItem";
            this.selectDistanceWithPolygonToolStripMenuItem.Click += new System.EventHandler(this.selectDistanceWithPolygonToolStripMenuItem_Click);
            // 
            // selectDistanceWithLinesToolStripMenuItem
            // 
            this.selectDistanceWithLinesToolStripMenuItem.Name = "selectDistanceWithLinesToolStripMenuItem";
            this.selectDistanceWithLinesToolStripMenuItem.Click += new System.EventHandler(this.selectDistanceWithLinesToolStripMenuItem_Click);
            // 
            // selectCutToolStripMenuItem
            // 
            this.selectCutToolStripMenuItem.Name = "selectCutToolStripMenuItem";
            this.selectCutToolStripMenuItem.Click += new System.EventHandler(this.selectCutToolStripMenuItem_Click);
            // 
            // calculateToolStripMenuItem
            // 
            this.calculateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculateRoofAreaToolStripMenuItem,
            this.calculateRoofDistanceToolStripMenuItem,
            this.calculateAreaToolStripMenuItem,
            this.calculateDistanceToolStripMenuItem});
            this.calculateToolStripMenuItem.Name = "calculateToolStripMenuItem";
            // 
            // calculateRoofAreaToolStripMenuItem
            // 
            this.calculateRoofAreaToolStripMenuItem.Name = "calculateRoofAreaToolStripMenuItem";
            this.calculateRoofAreaToolStripMenuItem.Click += new System.EventHandler(this.calculateRoofAreaToolStripMenuItem_Click);
            // 
            // calculateRoofDistanceToolStripMenuItem
            // 
            this.calculateRoofDistanceToolStripMenuItem.Name = "calculateRoofDistanceToolStripMenuItem";
            this.calculateRoofDistanceToolStripMenuItem.Click += new System.EventHandler(this.calculateRoofDistanceToolStripMenuItem_Click);
            // 
            // calculateAreaToolStripMenuItem
            // 
            this.calculateAreaToolStripMenuItem.Name = "calculateAreaToolStripMenuItem";
            this.calculateAreaToolStripMenuItem.Click += new System.EventHandler(this.calculateAreaToolStripMenuItem_Click);
            // 
            // calculateDistanceToolStripMenuItem
            // 
            this.calculateDistanceToolStripMenuItem.Name = "calculateDistanceToolStripMenuItem";
            this.calculateDistanceToolStripMenuItem.Click += new System.EventHandler(this.calculateDistanceToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsLensCorrectionToolStripMenuItem,
            this.toolsPerspCorrectionToolStripMenuItem,
            this.toolsSegmentationToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            // 
            // toolsLensCorrectionToolStripMenuItem
            // 
            this.toolsLensCorrectionToolStripMenuItem.Name = "toolsLensCorrectionToolStripMenuItem";
            // 
            // toolsPerspCorrectionToolStripMenuItem
            // 
            this.toolsPerspCorrectionToolStripMenuItem.Name = "toolsPerspCorrectionToolStripMenuItem";
            this.toolsPerspCorrectionToolStripMenuItem.Click += new System.EventHandler(this.toolsPerspCorrectionToolStripMenuItem_Click);
            // 
            // toolsSegmentationToolStripMenuItem
            // 
            this.toolsSegmentationToolStripMenuItem.Name = "toolsSegmentationToolStripMenuItem";
            this.toolsSegmentationToolStripMenuItem.Click += new System.EventHandler(this.toolsSegmentationToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpF1ToolStripMenuItem,
            this.toolStripSeparator8,
            this.helpAboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // helpF1ToolStripMenuItem
            // 
            this.helpF1ToolStripMenuItem.Name = "helpF1ToolStripMenuItem";
            this.helpF1ToolStripMenuItem.Click += new System.EventHandler(this.helpF1ToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // helpAboutToolStripMenuItem
            // 
            this.helpAboutToolStripMenuItem.Name = "helpAboutToolStripMenuItem";
            this.helpAboutToolStripMenuItem.Click += new System.EventHandler(this.helpAboutToolStripMenuItem_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testPicturesToolStripMenuItem,
            this.testZoomToolStripMenuItem,
            this.testObjectToolStripMenuItem,
            this.toolStripSeparator9,
            this.savePerspPictureWithPointsToolStripMenuItem});
            this.testToolStripMenuItem.Text = "テスト";
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            // 
            // testPicturesToolStripMenuItem
            // 
            this.testPicturesToolStripMenuItem.Text = "テスト画像";
            this.testPicturesToolStripMenuItem.Name = "testPicturesToolStripMenuItem";
            this.testPicturesToolStripMenuItem.Click += new System.EventHandler(this.testPicturesToolStripMenuItem_Click);
            // 
            // testZoomToolStripMenuItem
            // 
            this.testZoomToolStripMenuItem.Text = "テスト ズーム";
            this.testZoomToolStripMenuItem.Name = "testZoomToolStripMenuItem";
            this.testZoomToolStripMenuItem.Click += new System.EventHandler(this.testZoomToolStripMenuItem_Click);
            // 
            // testObjectToolStripMenuItem
            // 
            this.testObjectToolStripMenuItem.Text = "テスト 基準";
            this.testObjectToolStripMenuItem.Name = "testObjectToolStripMenuItem";
            this.testObjectToolStripMenuItem.Click += new System.EventHandler(this.testObjectToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // savePerspPictureWithPointsToolStripMenuItem
            // 
            this.savePerspPictureWithPointsToolStripMenuItem.Text = "正面化画像を点付きで保存";
            this.savePerspPictureWithPointsToolStripMenuItem.Name = "savePerspPictureWithPointsToolStripMenuItem";
            this.savePerspPictureWithPointsToolStripMenuItem.Click += new System.EventHandler(this.testSavePerspPictureWithPointsToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openKSXToolStripButton,
            this.openPictureFToolStripButton,
            this.openNSEWPictureToolStripButton,
            this.saveKSXToolStripButton,
            this.saveImageToolStripButton,
            this.recentToolStripButton,
            this.toolStripSeparator11,
            this.changeToolStripButton,
            this.toolStripSeparator10,
            this.toolStripButtonF,
            this.toolStripButtonN,
            this.toolStripButtonS,
            this.toolStripButtonE,
            this.toolStripButtonW,
            this.toolStripButton4Views,
            this.toolStripSeparator4,
            this.zoomToolStripButton,
            this.toolStripButtonHand,
            this.toolStripSeparator12,
            this.rotateFreeToolStripButton,
            this.rotateByLineToolStripButton,
            this.selectCutToolStripButton,
            this.toolStripSeparator5,
            this.selectScaleToolStripButton,
            this.selectMeasuringAreaToolStripButton,
            this.selectRemovingAreaToolStripButton,
            this.selectDistanceToolStripMenuButton,
            this.toolStripSeparator14,
            this.calculateAreaToolStripButton,
            this.calculateDistanceToolStripButton,
            this.calculateRoofAreaToolStripButton,
            this.calculateRoofDistanceToolStripButton,
            this.segmentationToolStripButton,
            this.showResultsToolStripButton,
            this.helpToolStripButton,
            this.aboutToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Name = "toolStrip1";
            // 
            // openKSXToolStripButton
            // 
            this.openKSXToolStripButton.Name = "openKSXToolStripButton";
            this.openKSXToolStripButton.Click += new System.EventHandler(this.openKSXToolStripButton_Click);
            // 
            // openPictureFToolStripButton
            // 
            this.openPictureFToolStripButton.Name = "openPictureFToolStripButton";
            this.openPictureFToolStripButton.Click += new System.EventHandler(this.openPictureFToolStripButton_Click);
            // 
            // openNSEWPictureToolStripButton
            // 
            this.openNSEWPictureToolStripButton.Name = "openNSEWPictureToolStripButton";
            this.openNSEWPictureToolStripButton.Click += new System.EventHandler(this.openNSEWPictureToolStripButton_Click);
            // 
            // saveKSXToolStripButton
            // 
            this.saveKSXToolStripButton.Name = "saveKSXToolStripButton";
            this.saveKSXToolStripButton.Click += new System.EventHandler(this.saveKSXToolStripButton_Click);
            // 
            // saveImageToolStripButton
            // 
            this.saveImageToolStripButton.Name = "saveImageToolStripButton";
            this.saveImageToolStripButton.Click += new System.EventHandler(this.saveImageToolStripButton_Click);
            // 
            // recentToolStripButton
            // 
            this.recentToolStripButton.Visible = false;
            this.recentToolStripButton.Name = "recentToolStripButton";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // changeToolStripButton
            // 
            this.changeToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeDrawingToolStripButton,
            this.changePhotoToolStripButton});
            this.changeToolStripButton.Name = "changeToolStripButton";
            // 
            // changeDrawingToolStripButton
            // 
            this.changeDrawingToolStripButton.Name = "changeDrawingToolStripButton";
            this.changeDrawingToolStripButton.Click += new System.EventHandler(this.changeDrawingToolStripButton_Click);
            // 
            // changePhotoToolStripButton
            // 
            this.changePhotoToolStripButton.Name = "changePhotoToolStripButton";
            this.changePhotoToolStripButton.Click += new System.EventHandler(this.changePhotoToolStripButton_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // toolStripButtonF
            // 
            this.toolStripButtonF.Checked = true;
            this.toolStripButtonF.Text = "単";
            this.toolStripButtonF.Name = "toolStripButtonF";
            this.toolStripButtonF.Click += new System.EventHandler(this.toolStripButtonF_Click);
            // 
            // toolStripButtonN
            // 
            this.toolStripButtonN.Text = "北";
            this.toolStripButtonN.Name = "toolStripButtonN";
            this.toolStripButtonN.Click += new System.EventHandler(this.toolStripButtonN_Click);
            // 
            // toolStripButtonS
            // 
            this.toolStripButtonS.Text = "南";
            this.toolStripButtonS.Name = "toolStripButtonS";
            this.toolStripButtonS.Click += new System.EventHandler(this.toolStripButtonS_Click);
            // 
            // toolStripButtonE
            // 
            this.toolStripButtonE.Text = "東";
            this.toolStripButtonE.Name = "toolStripButtonE";
            this.toolStripButtonE.Click += new System.EventHandler(this.toolStripButtonE_Click);
            // 
            // toolStripButtonW
            // 
            this.toolStripButtonW.Text = "西";
            this.toolStripButtonW.Name = "toolStripButtonW";
            this.toolStripButtonW.Click += new System.EventHandler(this.toolStripButtonW_Click);
            // 
            // toolStripButton4Views
            // 
            this.toolStripButton4Views.Text = "４面";
            this.toolStripButton4Views.Name = "toolStripButton4Views";
            this.toolStripButton4Views.Click += new System.EventHandler(this.toolStripButton4Views_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // zoomToolStripButton
            // 
            this.zoomToolStripButton.Name = "zoomToolStripButton";
            this.zoomToolStripButton.Click += new System.EventHandler(this.zoomToolStripButton_Click);
            // 
            // toolStripButtonHand
            // 
            this.toolStripButtonHand.Name = "toolStripButtonHand";
            this.toolStripButtonHand.Click += new System.EventHandler(this.toolStripButtonHand_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            // 
            // rotateFreeToolStripButton
            // 
            this.rotateFreeToolStripButton.Name = "rotateFreeToolStripButton";
            this.rotateFreeToolStripButton.Click += new System.EventHandler(this.rotateFreeToolStripButton_Click);
            // 
            // rotateByLineToolStripButton
            // 
            this.rotateByLineToolStripButton.Name = "rotateByLineToolStripButton";
            this.rotateByLineToolStripButton.Click += new System.EventHandler(this.rotateByLineToolStripButton_Click);
            // 
            // selectCutToolStripButton
            // 
            this.selectCutToolStripButton.Name = "selectCutToolStripButton";
            this.selectCutToolStripButton.Click += new System.EventHandler(this.selectCutToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // selectScaleToolStripButton
            // 
            this.selectScaleToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectScaleWithPolygon4ToolStripButton,
            this.selectScaleWithRectangleToolStripButton});
            this.selectScaleToolStripButton.Name = "selectScaleToolStripButton";
            this.selectScaleToolStripButton.ButtonClick += new System.EventHandler(this.selectScaleToolStripButton_Click);
            // 
            // selectScaleWithPolygon4ToolStripButton
            // 
            this.selectScaleWithPolygon4ToolStripButton.Name = "selectScaleWithPolygon4ToolStripButton";
            this.selectScaleWithPolygon4ToolStripButton.Click += new System.EventHandler(this.selectScaleWithPolygon4ToolStripButton_Click);
            // 
            // selectScaleWithRectangleToolStripButton
            // 
            this.selectScaleWithRectangleToolStripButton.Name = "selectScaleWithRectangleToolStripButton";
            this.selectScaleWithRectangleToolStripButton.Click += new System.EventHandler(this.selectScaleWithRectangleToolStripButton_Click);
            // 
            // selectMeasuringAreaToolStripButton
            // 
            this.selectMeasuringAreaToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectMeasuringAreaWithPolygonToolStripButton,
            this.selectMeasuringAreaWithRectangleToolStripButton});
            this.selectMeasuringAreaToolStripButton.Name = "selectMeasuringAreaToolStripButton";
            this.selectMeasuringAreaToolStripButton.ButtonClick += new System.EventHandler(this.selectMeasuringAreaToolStripButton_Click);
            // 
            // selectMeasuringAreaWithPolygonToolStripButton
            // 
            this.selectMeasuringAreaWithPolygonToolStripButton.Name = "selectMeasuringAreaWithPolygonToolStripButton";
            this.selectMeasuringAreaWithPolygonToolStripButton.Click += new System.EventHandler(this.selectMeasuringAreaWithPolygonToolStripButton_Click);
            // 
            // selectMeasuringAreaWithRectangleToolStripButton
            // 
            this.selectMeasuringAreaWithRectangleToolStripButton.Name = "selectMeasuringAreaWithRectangleToolStripButton";
            this.selectMeasuringAreaWithRectangleToolStripButton.Click += new System.EventHandler(this.selectMeasuringAreaWithRectangleToolStripButton_Click);
            // 
            // selectRemovingAreaToolStripButton
            // 
            this.selectRemovingAreaToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectRemovingAreaWithPolygonToolStripButton,
            this.selectRemovingAreaWithRectangleToolStripButton,
            this.selectRemovingAreaWithEllipseToolStripButton,
            this.selectRemovingAreaWithRegionToolStripButton});
            this.selectRemovingAreaToolStripButton.Name = "selectRemovingAreaToolStripButton";
            this.selectRemovingAreaToolStripButton.ButtonClick += new System.EventHandler(this.selectRemovingAreaToolStripButton_Click);
            // 
            // selectRemovingAreaWithPolygonToolStripButton
            // 
            this.selectRemovingAreaWithPolygonToolStripButton.Name = "selectRemovingAreaWithPolygonToolStripButton";
            this.selectRemovingAreaWithPolygonToolStripButton.Click += new System.EventHandler(this.selectRemovingAreaWithPolygonToolStripButton_Click);
            // 
            // selectRemovingAreaWithRectangleToolStripButton
            // 
            this.selectRemovingAreaWithRectangleToolStripButton.Name = "selectRemovingAreaWithRectangleToolStripButton";
            this.selectRemovingAreaWithRectangleToolStripButton.Click += new System.EventHandler(this.selectRemovingAreaWithRectangleToolStripButton_Click);
            // 
            // selectRemovingAreaWithEllipseToolStripButton
            // 
            this.selectRemovingAreaWithEllipseToolStripButton.Name = "selectRemovingAreaWithEllipseToolStripButton";
            // 
            // selectRemovingAreaWithRegionToolStripButton
            // 
            this.selectRemovingAreaWithRegionToolStripButton.Name = "selectRemovingAreaWithRegionToolStripButton";
            // 
            // selectDistanceToolStripMenuButton
            // 
            this.selectDistanceToolStripMenuButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectDistanceWithPolygonToolStripButton,
            this.selectDistanceWithLinesToolStripButton});
            this.selectDistanceToolStripMenuButton.Name = "selectDistanceToolStripMenuButton";
            this.selectDistanceToolStripMenuButton.ButtonClick += new System.EventHandler(this.selectDistanceToolStripButton_Click);
            // 
            // selectDistanceWithPolygonToolStripButton
            // 
            this.selectDistanceWithPolygonToolStripButton.Name = "selectDistanceWithPolygonToolStripButton";
            this.selectDistanceWithPolygonToolStripButton.Click += new System.EventHandler(this.selectDistanceWithPolygonToolStripButton_Click);
            // 
            // selectDistanceWithLinesToolStripButton
            // 
            this.selectDistanceWithLinesToolStripButton.Name = "selectDistanceWithLinesToolStripButton";
            this.selectDistanceWithLinesToolStripButton.Click += new System.EventHandler(this.selectDistanceWithLinesToolStripButton_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            // 
            // calculateAreaToolStripButton
            // 
            this.calculateAreaToolStripButton.Name = "calculateAreaToolStripButton";
            this.calculateAreaToolStripButton.Click += new System.EventHandler(this.calculateAreaToolStripButton_Click);
            // 
            // calculateDistanceToolStripButton
            // 
            this.calculateDistanceToolStripButton.Name = "calculateDistanceToolStripButton";
            this.calculateDistanceToolStripButton.Click += new System.EventHandler(this.calculateDistanceToolStripButton_Click);
            // 
            // calculateRoofAreaToolStripButton
            // 
            this.calculateRoofAreaToolStripButton.Name = "calculateRoofAreaToolStripButton";
            this.calculateRoofAreaToolStripButton.Click += new System.EventHandler(this.calculateRoofAreaToolStripButton_Click);
            // 
            // calculateRoofDistanceToolStripButton
            // 
            this.calculateRoofDistanceToolStripButton.Name = "calculateRoofDistanceToolStripButton";
            this.calculateRoofDistanceToolStripButton.Click += new System.EventHandler(this.calculateRoofDistanceToolStripButton_Click);
            // 
            // segmentationToolStripButton
            // 
            this.segmentationToolStripButton.Name = "segmentationToolStripButton";
            this.segmentationToolStripButton.Click += new System.EventHandler(this.segmentationToolStripButton_Click);
            // 
            // showResultsToolStripButton
            // 
            this.showResultsToolStripButton.Name = "showResultsToolStripButton";
            this.showResultsToolStripButton.Click += new System.EventHandler(this.showResultsToolStripButton_Click);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // aboutToolStripButton
            // 
            this.aboutToolStripButton.Name = "aboutToolStripButton";
            this.aboutToolStripButton.Click += new System.EventHandler(this.aboutToolStripButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.curPointToolStripStatusLabel,
            this.zoomVisualPercentToolStripStatusLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // curPointToolStripStatusLabel
            // 
            this.curPointToolStripStatusLabel.Name = "curPointToolStripStatusLabel";
            // 
            // zoomVisualPercentToolStripStatusLabel
            // 
            this.zoomVisualPercentToolStripStatusLabel.Name = "zoomVisualPercentToolStripStatusLabel";
            // 
            // panelWork
            // 
            this.panelWork.Controls.Add(this.panelZoom);
            this.panelWork.Controls.Add(this.panelImage);
            this.panelWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWork.Name = "panelWork";
            // 
            // panelZoom
            // 
            this.panelZoom.Controls.Add(this.pictureBoxZoom);
            this.panelZoom.Controls.Add(this.vScrollBar1);
            this.panelZoom.Controls.Add(this.hScrollBar1);
            this.panelZoom.Name = "panelZoom";
            // 
            // pictureBoxZoom
            // 
            this.pictureBoxZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxZoom.Cursor = System.Windows.Forms.Cursors.Cross;
            this.pictureBoxZoom.Name = "pictureBoxZoom";
            this.pictureBoxZoom.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxZoom_MouseClick);
            this.pictureBoxZoom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxZoom_MouseDown);
            this.pictureBoxZoom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxZoom_MouseMove);
            this.pictureBoxZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxZoom_MouseUp);
            this.pictureBoxZoom.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxZoom_Paint);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar1.Visible = false;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HandleScroll);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Visible = false;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HandleScroll);
            // 
            // panelImage
            // 
            this.panelImage.Controls.Add(this.pictureBoxImage);
            this.panelImage.AutoScroll = true;
            this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelImage.Name = "panelImage";
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseClick);
            this.pictureBoxImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseDown);
            this.pictureBoxImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseMove);
            this.pictureBoxImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseUp);
            this.pictureBoxImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxImage_Paint);
            // 
            // panelResults
            // 
            this.panelResults.Controls.Add(this.label1);
            this.panelResults.Controls.Add(this.partsColorDataGridView1);
            this.panelResults.Controls.Add(this.addNewPartButton);
            this.panelResults.Controls.Add(this.buttonUsed);
            this.panelResults.Controls.Add(this.saveInitialPartButton);
            this.panelResults.Controls.Add(this.panelBaseDisp);
            this.panelResults.Controls.Add(this.drawingResultPanel);
            this.panelResults.Controls.Add(this.photoResultPanel);
            this.panelResults.Controls.Add(this.captionPersImageLabel);
            this.panelResults.Controls.Add(this.panelPerspective);
            this.panelResults.AutoScroll = true;
            this.panelResults.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelResults.Width = 340;
            this.panelResults.Name = "panelResults";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            // 
            // partsColorDataGridView1
            // 
            this.partsColorDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.isDisplay,
            this.PartName,
            this.PartColor});
            this.partsColorDataGridView1.AllowUserToAddRows = false;
            this.partsColorDataGridView1.AllowUserToDeleteRows = false;
            this.partsColorDataGridView1.AllowUserToResizeRows = false;
            this.partsColorDataGridView1.ColumnHeadersVisible = false;
            this.partsColorDataGridView1.RowHeadersVisible = false;
            this.partsColorDataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.partsColorDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.partsColorDataGridView1.Location = new System.Drawing.Point(5, 22);
            this.partsColorDataGridView1.Size = new System.Drawing.Size(310, 170);
            this.partsColorDataGridView1.Name = "partsColorDataGridView1";
            this.partsColorDataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.partsColorDataGridView1_CellClick);
            this.partsColorDataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.partsColorDataGridView1_CellValueChanged);
            this.partsColorDataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.partsColorDataGridView1_CurrentCellDirtyStateChanged);
            this.partsColorDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.partsColorDataGridView1_CurrentCellDirtyStateChanged);
            // 
            // isDisplay
            // 
            this.isDisplay.Width = 29;
            this.isDisplay.Name = "isDisplay";
            // 
            // PartName
            // 
            this.PartName.ReadOnly = true;
            this.PartName.Name = "PartName";
            // 
            // PartColor
            // 
            this.PartColor.ReadOnly = true;
            this.PartColor.Width = 25;
            this.PartColor.Name = "PartColor";
            // 
            // addNewPartButton
            // 
            this.addNewPartButton.Location = new System.Drawing.Point(5, 196);
            this.addNewPartButton.Size = new System.Drawing.Size(100, 25);
            this.addNewPartButton.Text = "部位の追加";
            this.addNewPartButton.Name = "addNewPartButton";
            this.addNewPartButton.Click += new System.EventHandler(this.addNewPartButton_Click);
            // 
            // buttonUsed
            // 
            this.buttonUsed.Location = new System.Drawing.Point(110, 196);
            this.buttonUsed.Size = new System.Drawing.Size(100, 25);
            this.buttonUsed.Text = "部位の設定";
            this.buttonUsed.Name = "buttonUsed";
            this.buttonUsed.Click += new System.EventHandler(this.buttonUsed_Click);
            // 
            // saveInitialPartButton
            // 
            this.saveInitialPartButton.Location = new System.Drawing.Point(215, 196);
            this.saveInitialPartButton.Size = new System.Drawing.Size(100, 25);
            this.saveInitialPartButton.Name = "saveInitialPartButton";
            this.saveInitialPartButton.Click += new System.EventHandler(this.saveInitialPartButton_Click);
            // 
            // panelBaseDisp
            // 
            this.panelBaseDisp.Controls.Add(this.label5);
            this.panelBaseDisp.Controls.Add(this.label6);
            this.panelBaseDisp.Controls.Add(this.textBoxBaseW);
            this.panelBaseDisp.Controls.Add(this.label7);
            this.panelBaseDisp.Controls.Add(this.textBoxBaseH);
            this.panelBaseDisp.Controls.Add(this.scaleChange);
            this.panelBaseDisp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBaseDisp.Location = new System.Drawing.Point(5, 226);
            this.panelBaseDisp.Size = new System.Drawing.Size(310, 56);
            this.panelBaseDisp.Name = "panelBaseDisp";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 3);
            this.label5.Name = "label5";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 29);
            this.label6.Name = "label6";
            // 
            // textBoxBaseW
            // 
            this.textBoxBaseW.Location = new System.Drawing.Point(40, 26);
            this.textBoxBaseW.ReadOnly = true;
            this.textBoxBaseW.Size = new System.Drawing.Size(70, 19);
            this.textBoxBaseW.Name = "textBoxBaseW";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(115, 29);
            this.label7.Name = "label7";
            // 
            // textBoxBaseH
            // 
            this.textBoxBaseH.Location = new System.Drawing.Point(152, 26);
            this.textBoxBaseH.ReadOnly = true;
            this.textBoxBaseH.Size = new System.Drawing.Size(70, 19);
            this.textBoxBaseH.Name = "textBoxBaseH";
            // 
            // scaleChange
            // 
            this.scaleChange.Enabled = false;
            this.scaleChange.Location = new System.Drawing.Point(228, 24);
            this.scaleChange.Size = new System.Drawing.Size(78, 25);
            this.scaleChange.Name = "scaleChange";
            this.scaleChange.Click += new System.EventHandler(this.scaleChange_Click);
            // 
            // drawingResultPanel
            // 
            this.drawingResultPanel.Controls.Add(this.label3);
            this.drawingResultPanel.Controls.Add(this.resultDataGridView);
            this.drawingResultPanel.Controls.Add(this.changePartLabel);
            this.drawingResultPanel.Controls.Add(this.changePartComboBox1);
            this.drawingResultPanel.Controls.Add(this.changePartButton1);
            this.drawingResultPanel.Controls.Add(this.deleteResultLabel);
            this.drawingResultPanel.Controls.Add(this.deleteResultButton);
            this.drawingResultPanel.Location = new System.Drawing.Point(5, 286);
            this.drawingResultPanel.Size = new System.Drawing.Size(310, 300);
            this.drawingResultPanel.Name = "drawingResultPanel";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 3);
            this.label3.Name = "label3";
            // 
            // resultDataGridView
            // 
            this.resultDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.areaResult,
            this.dataGridViewTextBoxColumn2,
            this.partID,
            this.resultType,
            this.resultID,
            this.ViewID});
            this.resultDataGridView.AllowUserToAddRows = false;
            this.resultDataGridView.AllowUserToDeleteRows = false;
            this.resultDataGridView.AllowUserToResizeRows = false;
            this.resultDataGridView.ColumnHeadersVisible = false;
            this.resultDataGridView.ReadOnly = true;
            this.resultDataGridView.RowHeadersVisible = false;
            this.resultDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.resultDataGridView.Location = new System.Drawing.Point(0, 20);
            this.resultDataGridView.Size = new System.Drawing.Size(310, 180);
            this.resultDataGridView.Name = "resultDataGridView";
            this.resultDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.resultDataGridView_CellClick);
            this.resultDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.resultDataGridView_CellContentClick);
            this.resultDataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.resultDataGridView_MouseUp);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.Width = 170;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.HeaderText = "名称";
            // 
            // areaResult
            // 
            this.areaResult.Width = 110;
            this.areaResult.Name = "areaResult";
            this.areaResult.HeaderText = "計測結果";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.Width = 25;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.HeaderText = "色";
            // 
            // partID
            // 
            this.partID.Visible = false;
            this.partID.Name = "partID";
            // 
            // resultType
            // 
            this.resultType.Visible = false;
            this.resultType.Name = "resultType";
            // 
            // resultID
            // 
            this.resultID.Visible = false;
            this.resultID.Name = "resultID";
            // 
            // ViewID
            // 
            this.ViewID.Visible = false;
            this.ViewID.Name = "ViewID";
            // 
            // changePartLabel
            // 
            this.changePartLabel.AutoSize = true;
            this.changePartLabel.Enabled = false;
            this.changePartLabel.Location = new System.Drawing.Point(0, 208);
            this.changePartLabel.Name = "changePartLabel";
            // 
            // changePartComboBox1
            // 
            this.changePartComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.changePartComboBox1.Enabled = false;
            this.changePartComboBox1.Location = new System.Drawing.Point(0, 226);
            this.changePartComboBox1.Size = new System.Drawing.Size(200, 20);
            this.changePartComboBox1.Name = "changePartComboBox1";
            // 
            // changePartButton1
            // 
            this.changePartButton1.Enabled = false;
            this.changePartButton1.Location = new System.Drawing.Point(210, 224);
            this.changePartButton1.Size = new System.Drawing.Size(100, 25);
            this.changePartButton1.Name = "changePartButton1";
            this.changePartButton1.Click += new System.EventHandler(this.changePartButton1_Click);
            // 
            // deleteResultLabel
            // 
            this.deleteResultLabel.AutoSize = true;
            this.deleteResultLabel.Enabled = false;
            this.deleteResultLabel.Location = new System.Drawing.Point(0, 260);
            this.deleteResultLabel.Name = "deleteResultLabel";
            // 
            // deleteResultButton
            // 
            this.deleteResultButton.Enabled = false;
            this.deleteResultButton.Location = new System.Drawing.Point(210, 255);
            this.deleteResultButton.Size = new System.Drawing.Size(100, 25);
            this.deleteResultButton.Name = "deleteResultButton";
            this.deleteResultButton.Click += new System.EventHandler(this.deleteResultButton_Click);
            // 
            // photoResultPanel
            // 
            this.photoResultPanel.Controls.Add(this.label4);
            this.photoResultPanel.Controls.Add(this.panel1);
            this.photoResultPanel.Controls.Add(this.label2);
            this.photoResultPanel.Controls.Add(this.textBoxResults);
            this.photoResultPanel.Location = new System.Drawing.Point(5, 286);
            this.photoResultPanel.Size = new System.Drawing.Size(310, 300);
            this.photoResultPanel.Visible = false;
            this.photoResultPanel.Name = "photoResultPanel";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 3);
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label14);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(0, 20);
            this.panel1.Size = new System.Drawing.Size(310, 56);
            this.panel1.Name = "panel1";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 3);
            this.label10.Name = "label10";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 29);
            this.label9.Name = "label9";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(40, 29);
            this.label11.Name = "label11";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(90, 29);
            this.label12.Name = "label12";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(115, 29);
            this.label8.Name = "label8";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(152, 29);
            this.label13.Name = "label13";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(202, 29);
            this.label14.Name = "label14";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 82);
            this.label2.Name = "label2";
            // 
            // textBoxResults
            // 
            this.textBoxResults.Location = new System.Drawing.Point(0, 100);
            this.textBoxResults.Multiline = true;
            this.textBoxResults.ReadOnly = true;
            this.textBoxResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxResults.Size = new System.Drawing.Size(310, 195);
            this.textBoxResults.Name = "textBoxResults";
            this.textBoxResults.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBoxResults_MouseClick);
            // 
            // captionPersImageLabel
            // 
            this.captionPersImageLabel.AutoSize = true;
            this.captionPersImageLabel.Location = new System.Drawing.Point(5, 590);
            this.captionPersImageLabel.Visible = false;
            this.captionPersImageLabel.Name = "captionPersImageLabel";
            // 
            // panelPerspective
            // 
            this.panelPerspective.Controls.Add(this.pictureBoxPerspective);
            this.panelPerspective.AutoScroll = true;
            this.panelPerspective.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPerspective.Location = new System.Drawing.Point(5, 608);
            this.panelPerspective.Size = new System.Drawing.Size(310, 230);
            this.panelPerspective.Visible = false;
            this.panelPerspective.Name = "panelPerspective";
            this.panelPerspective.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelPerspective_MouseDown);
            this.panelPerspective.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPerspective_MouseMove);
            this.panelPerspective.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelPerspective_MouseUp);
            // 
            // pictureBoxPerspective
            // 
            this.pictureBoxPerspective.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPerspective.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxPerspective.Name = "pictureBoxPerspective";
            this.pictureBoxPerspective.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPerspective_MouseDown);
            this.pictureBoxPerspective.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPerspective_MouseMove);
            this.pictureBoxPerspective.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPerspective_MouseUp);
            // 
            // cutContextMenuStrip
            // 
            this.cutContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutEToolStripMenuItem,
            this.cutWToolStripMenuItem,
            this.cutSToolStripMenuItem,
            this.cutNToolStripMenuItem});
            this.cutContextMenuStrip.Name = "cutContextMenuStrip";
            this.cutContextMenuStrip.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cutContextMenuStrip_Closing);
            // 
            // cutEToolStripMenuItem
            // 
            this.cutEToolStripMenuItem.Text = "東";
            this.cutEToolStripMenuItem.Name = "cutEToolStripMenuItem";
            this.cutEToolStripMenuItem.Click += new System.EventHandler(this.cutEToolStripMenuItem_Click);
            // 
            // cutWToolStripMenuItem
            // 
            this.cutWToolStripMenuItem.Text = "西";
            this.cutWToolStripMenuItem.Name = "cutWToolStripMenuItem";
            this.cutWToolStripMenuItem.Click += new System.EventHandler(this.cutWToolStripMenuItem_Click);
            // 
            // cutSToolStripMenuItem
            // 
            this.cutSToolStripMenuItem.Text = "南";
            this.cutSToolStripMenuItem.Name = "cutSToolStripMenuItem";
            this.cutSToolStripMenuItem.Click += new System.EventHandler(this.cutSToolStripMenuItem_Click);
            // 
            // cutNToolStripMenuItem
            // 
            this.cutNToolStripMenuItem.Text = "北";
            this.cutNToolStripMenuItem.Name = "cutNToolStripMenuItem";
            this.cutNToolStripMenuItem.Click += new System.EventHandler(this.cutNToolStripMenuItem_Click);
            // 
            // modifyContextMenuStrip
            // 
            this.modifyContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyResultName,
            this.modifyMeasuredArea,
            this.modifyRemovedArea,
            this.modifyBuildingParts});
            this.modifyContextMenuStrip.Name = "modifyContextMenuStrip";
            // 
            // modifyResultName
            // 
            this.modifyResultName.Name = "modifyResultName";
            this.modifyResultName.Click += new System.EventHandler(this.modifyResultName_Click);
            // 
            // modifyMeasuredArea
            // 
            this.modifyMeasuredArea.Name = "modifyMeasuredArea";
            this.modifyMeasuredArea.Click += new System.EventHandler(this.modifyMeasuredArea_Click);
            // 
            // modifyRemovedArea
            // 
            this.modifyRemovedArea.Name = "modifyRemovedArea";
            this.modifyRemovedArea.Click += new System.EventHandler(this.modifyRemovedArea_Click);
            // 
            // modifyBuildingParts
            // 
            this.modifyBuildingParts.Name = "modifyBuildingParts";
            this.modifyBuildingParts.Click += new System.EventHandler(this.modifyBuildingParts_Click);
            // 
            // StandardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.panelWork);
            this.Controls.Add(this.panelResults);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "StandardForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StandardForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StandardForm_FormClosed);
            this.Load += new System.EventHandler(this.StandardForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StandardForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StandardForm_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPerspective)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.partsColorDataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelWork.ResumeLayout(false);
            this.panelWork.PerformLayout();
            this.panelImage.ResumeLayout(false);
            this.panelImage.PerformLayout();
            this.panelZoom.ResumeLayout(false);
            this.panelZoom.PerformLayout();
            this.panelResults.ResumeLayout(false);
            this.panelResults.PerformLayout();
            this.drawingResultPanel.ResumeLayout(false);
            this.drawingResultPanel.PerformLayout();
            this.photoResultPanel.ResumeLayout(false);
            this.photoResultPanel.PerformLayout();
            this.panelBaseDisp.ResumeLayout(false);
            this.panelBaseDisp.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelPerspective.ResumeLayout(false);
            this.panelPerspective.PerformLayout();
            this.cutContextMenuStrip.ResumeLayout(false);
            this.modifyContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void pictureBoxImage_ProcessMouseClick_OALR(object sender, MouseEventArgs e,
            ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            switch (FunctionInt)
            {
                case Constants.FUNCTION_OBJECT_POINT1:
                    if (fo is MeasureObjectPolygon4)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            if (!fo.Completed)
                            {
                                fo.AddPoint(e.X, e.Y);
                                ((MeasureObjectPolygon4)fo).ChangeCursorPoint(e.X, e.Y);
                                pictureBoxImage.Invalidate();
                            }
                            if (fo.Completed)
                            {
                                if (!fo.HasDimentions)
                                {
                                    DimensionForm df = new DimensionForm();
                                    df.Fig = fo;
                                    df.DesktopLocation = Utils.DimensionFormLocation(panelImage, pictureBoxImage, fo, df.Width, df.Height);
                                    DialogResult result1 = df.ShowDialog(this);
                                    if (result1 == DialogResult.OK)
                                    {
                                        writeLog("-- Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
                                        ObjectSelection_MenuOptionsStatus();
                                        if (CurrentMenuType == MenuType.Photo)
                                        {
                                            CalculatePerspective_Matrix(fo);
                                            CalculatePerspective_Image(fo);
                                            ShowPerspectivePictureBox(true);
                                        }
                                        textBoxBaseW.Text = fo.Width.ToString();
                                        textBoxBaseH.Text = fo.Height.ToString();
                                        scaleChange.Enabled = true;
                                        setCursor(System.Windows.Forms.Cursors.Default);
                                        ObjectSelection_MenuOptionsStatus();
                                    }
                                    else
                                    {
                                        if (result1 == DialogResult.Cancel)
                                        {
                                            fo.DeletteAll();
                                            fo = null;
                                            FunctionInt = Constants.FUNCTION_NONE;
                                            pictureBoxImage.Invalidate();
                                            writeLog("-- Width and Height dimentions cancelled");
                                        }
                                    }
                                }
                            }
                        }
                        writeLog("-- Object Point: " + e.X.ToString() + " , " + e.Y.ToString());
                    }
                    break;
                case Constants.FUNCTION_AREA_POINT:
                    if (fa is MeasureAreaPolygon)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            if (fa.Completed)
                                fa.DeletteAll();
                            if (fa.Points.Count > 0 && e.Button == System.Windows.Forms.MouseButtons.Right)
                                fa.Complete();
                            else
                                fa.AddPoint(e.X, e.Y);
                            pictureBoxImage.Invalidate();
                            if (fa.Completed)
                                AreaSelection_MenuOptionsStatus();
                            writeLog("-- Area Point: " + e.X.ToString() + " , " + e.Y.ToString());
                        }
                    }
                    break;
                case Constants.FUNCTION_AREAREM_POINT:
                    if (aR is MeasureRemAreaPolygon)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            MeasureArea ma = aR.GetLastArea();
                            if ((ma == null) || (ma.Completed))
                            {
                                aR.AddArea(new MeasureAreaPolygon(AreaRemColor));
                                aR.Completed = false;
                            }
                            ma = aR.GetLastArea();
                            if (!ma.Completed)
                            {
                                if (ma.Points.Count > 0 && e.Button == System.Windows.Forms.MouseButtons.Right)
                                    ma.Complete();
                                else
                                    ma.AddPointInsideArea(e.X, e.Y, fa);
                                pictureBoxImage.Invalidate();
                            }
                            aR.Completed = ma.Completed;
                            writeLog("-- AreaRem Point: " + e.X.ToString() + " , " + e.Y.ToString());
                        }
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON1:
                    if (!IsCursorNearOfPoints)
                    {
                        MeasureLine ml = fll.GetLastFigure();
                        if ((ml == null) || (ml.Completed))
                        {
                            fll.AddFigure(new MeasureSegmentedLine(LineColor));
                            ml = fll.GetLastFigure();
                        }
                        if (!ml.Completed)
                        {
                            if (ml.Points.Count > 0 && e.Button == System.Windows.Forms.MouseButtons.Right)
                                ml.Complete();
                            else
                                ml.AddPoint(e.X, e.Y);
                            pictureBoxImage.Invalidate();
                        }
                        if (ml.Completed)
                        {
                            setCursor(CrossCursor);
                            LineSelection_MenuOptionsStatus();
                        }
                        writeLog("-- Line Point: " + e.X.ToString() + " , " + e.Y.ToString());
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON2:
                    if (!IsCursorNearOfPoints)
                    {
                        MeasureLine ml = fll.GetLastFigure();
                        if ((ml == null) || (ml.Completed))
                        {
                            fll.AddFigure(new MeasurePolyLine(LineColor));
                            ml = fll.GetLastFigure();
                        }
                        if (!ml.Completed)
                        {
                            if (ml.Points.Count > 0 && e.Button == System.Windows.Forms.MouseButtons.Right)
                                ml.Complete();
                            else
                                ml.AddPoint(e.X, e.Y);
                            pictureBoxImage.Invalidate();
                        }
                        if (ml.Completed)
                        {
                            setCursor(CrossCursor);
                            LineSelection_MenuOptionsStatus();
                        }
                        writeLog("-- Line Point: " + e.X.ToString() + " , " + e.Y.ToString());
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON3:
                    if (!IsCursorNearOfPoints)
                    {
                        MeasureLine ml = fll.GetLastFigure();
                        if ((ml == null) || (ml.Completed))
                        {
                            fll.AddFigure(new MeasurePolyLine(LineColor));
                            ml = fll.GetLastFigure();
                        }
                        if (!ml.Completed)
                        {
                            if (ml.Points.Count > 0 && e.Button == System.Windows.Forms.MouseButtons.Right)
                            {
                                if (ml.Points.Count == 1)
                                    ml.AddPoint(e.X, e.Y);

                                ml.Complete();
                            }
                            else
                                ml.AddPoint(e.X, e.Y);
                            pictureBoxImage.Invalidate();
                        }
                        if (ml.Completed)
                        {
                            setCursor(System.Windows.Forms.Cursors.Default);
                        }
                        writeLog("-- Line Point: " + e.X.ToString() + " , " + e.Y.ToString());
                    }
                    break;
                case Constants.FUNCTION_WALLREGION_ADD1:
                    Point p = new Point(e.X, e.Y);
                    if ((ModifierKeys & System.Windows.Forms.Keys.Control) != System.Windows.Forms.Keys.Control)
                    {
                        r.DesactivateAllRegions();
                        Point t = Utils.TransformPointWithMatrix_Min(p, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
                        r.ActivateRegionByPoint(t);
                    }
                    else
                    {
                        Point t = Utils.TransformPointWithMatrix_Min(p, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
                        int pos = r.IsActivateRegionByPoint(t);
                        if (pos == -1)
                            r.ActivateRegionByPoint(t);
                        else
                            r.DesactivateOneRegion(pos);
                    }
                    pictureBoxZoom.Invalidate();
                    writeLog("-- Region Point: " + e.X.ToString() + " , " + e.Y.ToString());
                    break;
            }
        }

        private void pictureBoxImage_MouseClick(object sender, MouseEventArgs e)
        {
            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            if ((pictureBoxImage.Image != null) && ((p.X >= 0) && (p.X < pictureBoxImage.Image.Width)) &&
                ((p.Y >= 0) && (p.Y < pictureBoxImage.Image.Height)))
            {




                switch (CurrentViewType)
                {
                    case ViewType.All: break;
                    case ViewType.None: pictureBoxImage_ProcessMouseClick_OALR(sender, e,
                        ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions); break;
                    case ViewType.North: pictureBoxImage_ProcessMouseClick_OALR(sender, e,
                        ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions); break;
                    case ViewType.South: pictureBoxImage_ProcessMouseClick_OALR(sender, e,
                        ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions); break;
                    case ViewType.East: pictureBoxImage_ProcessMouseClick_OALR(sender, e,
                        ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions); break;
                    case ViewType.West: pictureBoxImage_ProcessMouseClick_OALR(sender, e,
                        ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions); break;
                }
            }
        }

        private void pictureBoxImage_ProcessMouseDown_OALR(object sender, MouseEventArgs e, 
            ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            switch (FunctionInt)
            {
                case Constants.FUNCTION_VIEW_RECTANGLE:
                    if (!IsCursorNearOfPoints)
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            if (ViewFrame != null)
                            {
                                ViewFrame.IsPainting = true;
                                ViewFrame.AddPoint(p.X, p.Y);
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_OBJECT_POINT1:
                    if (fo is MeasureObjectPolygon4)
                    {
                        if (IsCursorNearOfPoints)
                            fo.IsChangePosOfPoint = true;
                    }
                    if (fo is MeasureObjectRectangle)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            ((MeasureObjectRectangle)fo).IsPainting = true;
                            fo.AddPoint(p.X, p.Y);
                            fo.Complete();
                            pictureBoxImage.Invalidate();
                        }
                        else
                        {
                            fo.IsChangePosOfPoint = true;
                        }
                    }
                    break;
                case Constants.FUNCTION_AREA_POINT:
                    if (fa is MeasureAreaPolygon)
                    {
                        if (IsCursorNearOfPoints)
                            fa.IsChangePosOfPoint = true;
                    }
                    if (fa is MeasureAreaRectangle)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            fa.DeletteAll();
                            ((MeasureAreaRectangle)fa).IsPainting = true;
                            fa.AddPoint(p.X, p.Y);
                            fa.Complete();
                            pictureBoxImage.Invalidate();
                        }
                        else
                        {
                            fa.IsChangePosOfPoint = true;
                        }
                    }
                    break;
                case Constants.FUNCTION_AREAREM_POINT:
                    if (aR is MeasureRemAreaPolygon)
                    {
                        if (IsCursorNearOfPoints)
                            aR.IsChangePosOfPoint = true;
                    }
                    if (aR is MeasureRemAreaRectangle)
                    {
                        if (!IsCursorNearOfPoints)
                        {
                            aR.Completed = false;
                            aR.AddArea(new MeasureAreaRectangle(AreaRemColor));
                            MeasureArea ma = aR.GetLastArea();
                            ((MeasureAreaRectangle)ma).IsPainting = true;
                            ma.AddPointInsideArea(p.X, p.Y, fa);
                            ma.Complete();
                            pictureBoxImage.Invalidate();
                        }
                        else
                        {
                            aR.IsChangePosOfPoint = true;
                        }
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON1:
                    if (IsCursorNearOfPoints)
                        fll.IsChangePosOfPoint = true;
                    break;
                case Constants.FUNCTION_LINE_POLYGON2:
                    if (IsCursorNearOfPoints)
                        fll.IsChangePosOfPoint = true;
                    break;
                default:
                    break;
            }
        }

        private void pictureBoxImage_MouseDown(object sender, MouseEventArgs e)
        {

            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            if ((pictureBoxImage.Image != null) && ((p.X >= 0) && (p.X < pictureBoxImage.Image.Width)) &&
                ((p.Y >= 0) && (p.Y < pictureBoxImage.Image.Height)))
            {
                switch (CurrentViewType)
                {
                    case ViewType.None: pictureBoxImage_ProcessMouseDown_OALR(sender, e,
                        ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions); break;
                    case ViewType.North: pictureBoxImage_ProcessMouseDown_OALR(sender, e, 
                        ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions); break;
                    case ViewType.South: pictureBoxImage_ProcessMouseDown_OALR(sender, e, 
                        ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions); break;
                    case ViewType.East: pictureBoxImage_ProcessMouseDown_OALR(sender, e, 
                        ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions); break;
                    case ViewType.West: pictureBoxImage_ProcessMouseDown_OALR(sender, e, 
                        ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions); break;
                    case ViewType.All:
                        MeasureObject foX = null;
                        MeasureArea faX = null;
                        MeasureRemArea aRX = null;
                        MeasureLineList fllX = null;
                        PictureRegions rX = null;
                        pictureBoxImage_ProcessMouseDown_OALR(sender, e,
                            ref foX, ref faX, ref aRX, ref fllX, ref rX);
                        break;
                }
            }
        }

        private void pictureBoxImage_ProcessMouseMove_OALR(object sender, MouseEventArgs e, ref MeasureObject fo, ref MeasureArea fa, 
            ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            this.curPointToolStripStatusLabel.Text = " (" + p.X + " , " + p.Y + ")";
            switch (FunctionInt)
            {
                case Constants.FUNCTION_VIEW_RECTANGLE:
                    pictureBoxImage.Invalidate();
                    if (ViewFrame != null)
                    {
                        if  (ViewFrame.IsPainting)
                        {
                                ViewFrame.DeletteRangeOfPoints(Constants.POINT_POSITION_SE, Constants.POINT_POSITION_NW);
                                ViewFrame.AddPoint(p.X, p.Y);
                                pictureBoxImage.Invalidate();
                        }
                    }
                    break;
                case Constants.FUNCTION_OBJECT_POINT1:
                    if (fo is MeasureObjectPolygon4)
                    {
                        ((MeasureObjectPolygon4)fo).ChangeCursorPoint(p.X, p.Y);
                        pictureBoxImage.Invalidate();
                        if ((fo.Completed) && (!fo.IsChangePosOfPoint))
                        {
                            Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                            if (fo.IsMouseNearOfPoint(pm, NearRadius))
                            {
                                setCursor(System.Windows.Forms.Cursors.Hand);
                                IsCursorNearOfPoints = true;
                            }
                            else
                            {
                                setCursor(System.Windows.Forms.Cursors.Default);
                                IsCursorNearOfPoints = false;
                            }
                        }
                        if (fo.IsChangePosOfPoint)
                        {
                            fo.ChangePoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                        }
                    }
                    if (fo is MeasureObjectRectangle)
                    {
                        if (((MeasureObjectRectangle)fo).IsPainting)
                        {
                            fo.DeletteRangeOfPoints(Constants.POINT_POSITION_SE, Constants.POINT_POSITION_NW);
                            fo.AddPoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                        }
                        else
                        {
                            if (fo.Completed)
                            {
                                if (!fo.IsChangePosOfPoint)
                                {
                                    Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                                    if (fo.IsMouseNearOfPoint(pm, NearRadius))
                                    {
                                        setCursor(System.Windows.Forms.Cursors.Hand);
                                        IsCursorNearOfPoints = true;
                                    }
                                    else
                                    {
                                        setCursor(System.Windows.Forms.Cursors.Default);
                                        IsCursorNearOfPoints = false;
                                    }
                                }
                                else
                                {
                                    fo.ChangePoint(p.X, p.Y);
                                    pictureBoxImage.Invalidate();
                                }
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_AREA_POINT:
                    if (fa is MeasureAreaPolygon)
                    {
                        ((MeasureAreaPolygon)fa).ChangeCursorPoint(p.X, p.Y);
                        pictureBoxImage.Invalidate();
                        if ((fa.Completed) && (!fa.IsChangePosOfPoint))
                        {
                            Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                            if (fa.IsMouseNearOfPoint(pm, NearRadius))
                            {
                                setCursor(System.Windows.Forms.Cursors.Hand);
                                IsCursorNearOfPoints = true;
                            }
                            else
                            {
                                setCursor(System.Windows.Forms.Cursors.Default);
                                IsCursorNearOfPoints = false;
                            }
                        }
                        if (fa.IsChangePosOfPoint)
                        {
                            fa.ChangePoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                        }
                    }
                    if (fa is MeasureAreaRectangle)
                    {
                        if (((MeasureAreaRectangle)fa).IsPainting)
                        {
                            fa.DeletteRangeOfPoints(Constants.POINT_POSITION_SE, Constants.POINT_POSITION_NW);
                            fa.AddPoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                        }
                        else
                        {
                            if (fa.Completed)
                            {
                                if (!fa.IsChangePosOfPoint)
                                {
                                    Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                                    if (fa.IsMouseNearOfPoint(pm, NearRadius))
                                    {
                                        setCursor(System.Windows.Forms.Cursors.Hand);
                                        IsCursorNearOfPoints = true;
                                    }
                                    else
                                    {
                                        setCursor(System.Windows.Forms.Cursors.Default);
                                        IsCursorNearOfPoints = false;
                                    }
                                }
                                else
                                {
                                    fa.ChangePoint(p.X, p.Y);
                                    pictureBoxImage.Invalidate();
                                }
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_AREAREM_POINT:
                    if (aR is MeasureRemAreaPolygon)
                    {
                        ((MeasureRemAreaPolygon)aR).ChangeCursorPoint(p.X, p.Y, fa);
                        pictureBoxImage.Invalidate();
                        if ((aR.Completed) && (!aR.IsChangePosOfPoint))
                        {
                            Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                            if (aR.IsMouseNearOfPoint(pm, NearRadius))
                            {
                                setCursor(System.Windows.Forms.Cursors.Hand);
                                IsCursorNearOfPoints = true;
                            }
                            else
                            {
                                setCursor(CrossCursor);
                                IsCursorNearOfPoints = false;
                            }
                        }
                        if (aR.IsChangePosOfPoint)
                        {
                            MeasureArea ma = aR.GetAreaToChange();
                            if (ma != null)
                            {
                                ma.ChangePointInsideArea(p.X, p.Y, fa);
                                pictureBoxImage.Invalidate();
                            }
                        }
                    }
                    if (aR is MeasureRemAreaRectangle)
                    {
                        MeasureArea ma = aR.GetLastArea();
                        if (fa.IsFigInsideArea(p.X, p.Y, ma))
                        {
                            if ((ma != null) && (((MeasureAreaRectangle)ma).IsPainting))
                            {
                                ma.DeletteRangeOfPoints(Constants.POINT_POSITION_SE, Constants.POINT_POSITION_NW);
                                ma.AddPoint(p.X, p.Y);
                                pictureBoxImage.Invalidate();
                            }
                            else
                            {
                                if ((ma != null) && (!((MeasureAreaRectangle)ma).IsPainting) && (aR.Completed))
                                {
                                    if ((aR.Completed) && (!aR.IsChangePosOfPoint ))
                                    {
                                        Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                                        if (aR.IsMouseNearOfPoint(pm, NearRadius))
                                        {
                                            setCursor(System.Windows.Forms.Cursors.Hand);
                                            IsCursorNearOfPoints = true;
                                        }
                                        else
                                        {
                                            setCursor(CrossCursor);
                                            IsCursorNearOfPoints = false;
                                        }
                                    }
                                    if (aR.IsChangePosOfPoint)
                                    {
                                        MeasureArea ma2 = aR.GetAreaToChange();
                                        if (ma2 != null)
                                        {
                                            ma2.ChangePointInsideArea(p.X, p.Y, fa);
                                            pictureBoxImage.Invalidate();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON1:
                    fll.ChangeCursorPoint(p.X, p.Y);
                    pictureBoxImage.Invalidate();
                    if ((fll.Completed) && (!fll.IsChangePosOfPoint))
                    {
                        Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                        if (fll.IsMouseNearOfPoint(pm, NearRadius))
                        {
                            setCursor(System.Windows.Forms.Cursors.Hand);
                            IsCursorNearOfPoints = true;
                        }
                        else
                        {
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                        }
                    }
                    if (fll.IsChangePosOfPoint)
                    {
                        fll.ChangePoint(p.X, p.Y);
                        pictureBoxImage.Invalidate();
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON2:
                    fll.ChangeCursorPoint(p.X, p.Y);
                    pictureBoxImage.Invalidate();
                    if ((fll.Completed) && (!fll.IsChangePosOfPoint))
                    {
                        Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                        if (fll.IsMouseNearOfPoint(pm, NearRadius))
                        {
                            setCursor(System.Windows.Forms.Cursors.Hand);
                            IsCursorNearOfPoints = true;
                        }
                        else
                        {
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                        }
                    }
                    if (fll.IsChangePosOfPoint)
                    {
                        fll.ChangePoint(p.X, p.Y);
                        pictureBoxImage.Invalidate();
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON3:
                    MeasureLine l = fll.GetLastFigure();
                    l.ChangeCursorPoint(p.X, p.Y);
                    pictureBoxImage.Invalidate();
                    if ((l.Completed) && (!l.IsChangePosOfPoint))
                    {
                        Point pm = pictureBoxImage.PointToClient(Cursor.Position);
                        if (l.IsMouseNearOfPoint(pm, NearRadius))
                        {
                            setCursor(System.Windows.Forms.Cursors.Hand);
                            IsCursorNearOfPoints = true;
                        }
                        else
                        {
                            setCursor(System.Windows.Forms.Cursors.Default);
                            IsCursorNearOfPoints = false;
                        }
                    }
                    if (l.IsChangePosOfPoint)
                    {
                        l.ChangePoint(p.X, p.Y);
                        pictureBoxImage.Invalidate();
                    }
                    break;
                default:
                    break;
            }
        }

        private void pictureBoxImage_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            if ((pictureBoxImage.Image != null) && ((p.X >= 0) && (p.X < pictureBoxImage.Image.Width)) &&
                ((p.Y >= 0) && (p.Y < pictureBoxImage.Image.Height)))
            {
                switch (CurrentViewType)
                {
                    case ViewType.None: pictureBoxImage_ProcessMouseMove_OALR(sender, e,
                        ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions); break;
                    case ViewType.North: pictureBoxImage_ProcessMouseMove_OALR(sender, e, 
                        ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions); break;
                    case ViewType.South: pictureBoxImage_ProcessMouseMove_OALR(sender, e,
                        ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions); break;
                    case ViewType.East: pictureBoxImage_ProcessMouseMove_OALR(sender, e, 
                        ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions); break;
                    case ViewType.West: pictureBoxImage_ProcessMouseMove_OALR(sender, e, 
                        ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions); break;
                    case ViewType.All:
                        MeasureObject foX = null;
                        MeasureArea faX = null;
                        MeasureRemArea aRX = null;
                        MeasureLineList fllX = null;
                        PictureRegions rX = null;
                        pictureBoxImage_ProcessMouseMove_OALR(sender, e,
                            ref foX, ref faX, ref aRX, ref fllX, ref rX);
                        break;
                }
            }
        }

        private void pictureBoxImage_ProcessMouseUp_OALR(object sender, MouseEventArgs e, ref MeasureObject fo, ref MeasureArea fa,
            ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            Point p = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
            switch (FunctionInt)
            {
                case Constants.FUNCTION_VIEW_RECTANGLE:
                    if (ViewFrame != null)
                    {
                        if (ViewFrame.IsPainting)
                        {
                            ViewFrame.IsPainting = false;
                            setCursor(System.Windows.Forms.Cursors.Default);

                            // y aqui mostramos un menu con la opcion crop
                            cutContextMenuStrip.Show(pictureBoxImage, new Point(e.X, e.Y));
                        }
                    }
                    break;
                case Constants.FUNCTION_OBJECT_POINT1:
                    if (fo is MeasureObjectPolygon4)
                    {
                        if (fo.IsChangePosOfPoint)
                        {
                            fo.ChangePoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                            fo.IsChangePosOfPoint = false;
                            CalculatePerspective_Matrix(fo);
                            CalculatePerspective_Image(fo);
                            if (this.panelPerspective.Visible)
                                ShowPerspectivePictureBox(false);
                        }
                    }
                    if (fo is MeasureObjectRectangle)
                    {
                        if (((MeasureObjectRectangle)fo).IsPainting)
                        {
                            ((MeasureObjectRectangle)fo).IsPainting = false;
                            DimensionForm df = new DimensionForm();
                            df.Fig = fo;
                            df.DesktopLocation = Utils.DimensionFormLocation(panelImage, pictureBoxImage, fo, df.Width, df.Height);
                            DialogResult result1 = df.ShowDialog(this);
                            switch (result1)
                            {
                                case DialogResult.OK:
                                    writeLog("-- Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
                                    ObjectSelection_MenuOptionsStatus();
                                    if (CurrentMenuType == MenuType.Photo)
                                    {
                                        CalculatePerspective_Matrix(fo);
                                        CalculatePerspective_Image(fo);
                                        ShowPerspectivePictureBox(true);
                                    }
                                    textBoxBaseW.Text = fo.Width.ToString();
                                    textBoxBaseH.Text = fo.Height.ToString();
                                    scaleChange.Enabled = true;
                                    setCursor(System.Windows.Forms.Cursors.Default);
                                    ObjectSelection_MenuOptionsStatus();
                                    break;
                                case DialogResult.Cancel:
                                    fo.DeletteAll();
                                    fo = null;
                                    FunctionInt = Constants.FUNCTION_NONE;
                                    pictureBoxImage.Invalidate();
                                    writeLog("-- Width and Height dimentions cancelled");
                                    break;
                            }
                            setCursor(System.Windows.Forms.Cursors.Default);
                        }
                        else
                        {
                            if (fo.IsChangePosOfPoint)
                            {
                                fo.IsChangePosOfPoint = false;
                                CalculatePerspective_Matrix(fo);
                                CalculatePerspective_Image(fo);
                                if (this.panelPerspective.Visible)
                                    ShowPerspectivePictureBox(false);
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_AREA_POINT:
                    if (fa is MeasureAreaPolygon)
                    {
                        if (fa.IsChangePosOfPoint)
                        {
                            fa.ChangePoint(p.X, p.Y);
                            pictureBoxImage.Invalidate();
                            fa.IsChangePosOfPoint = false;
                        }
                    }
                    if (fa is MeasureAreaRectangle)
                    {
                        if (((MeasureAreaRectangle)fa).IsPainting)
                        {
                            ((MeasureAreaRectangle)fa).IsPainting = false;
                            AreaSelection_MenuOptionsStatus();
                        }
                        else
                        {
                            if (fa.IsChangePosOfPoint)
                            {
                                fa.IsChangePosOfPoint = false;
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_AREAREM_POINT:
                    if (aR is MeasureRemAreaPolygon)
                    {
                        if (aR.IsChangePosOfPoint)
                        {
                            MeasureArea ma = aR.GetAreaToChange();
                            if (ma != null)
                            {
                                ma.ChangePointInsideArea(p.X, p.Y, fa);
                                pictureBoxImage.Invalidate();
                            }
                            aR.IsChangePosOfPoint = false;
                        }
                    }
                    if (aR is MeasureRemAreaRectangle)
                    {
                        MeasureArea ma = aR.GetLastArea();
                        if (((MeasureAreaRectangle)ma).IsPainting)
                        {
                            ((MeasureAreaRectangle)ma).IsPainting = false;
                            aR.Completed = true;
                            aR.View = CurrentViewType;
                        }
                        else
                        {
                            if (aR.IsChangePosOfPoint)
                            {
                                aR.IsChangePosOfPoint = false;
                            }
                        }
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON1:
                    if (fll.IsChangePosOfPoint)
                    {
                        fll.IsChangePosOfPoint = false;
                    }
                    break;
                case Constants.FUNCTION_LINE_POLYGON2:
                    if (fll.IsChangePosOfPoint)
                    {
                        fll.IsChangePosOfPoint = false;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
