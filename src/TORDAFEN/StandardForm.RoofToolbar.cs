/*
 * Measures roof slopes and handles the toolbar for the main form. The area and distance menus
 * first ask whether to measure plainly or on a roof, then whether the view is side or top. They
 * then call calcRoofArea or calcRoofDistance with the field set of the current view. calcRoofArea
 * turns the chosen angle into a factor (1/sin for side view, 1/cos for top view), scales the
 * measured area by it and subtracts the removed areas; calcRoofDistance only records the angle on
 * the line list and totals the lines. Both read the view flags the handlers set first and reset
 * the shared FunctionInt afterwards. Unless the user cancels or the mode is already active, the
 * mode switches clear all measurements and scale objects and rebuild the menus; toolbar buttons
 * forward to menu handlers and swap embedded icons when a selection shape is chosen.
 */
#region Using directives
using TORDAFEN;
using SoftwareLocker;
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using PdfiumViewer;
using System.Resources;
using System.Text;
#endregion

namespace TORDAFEN
{
    public partial class StandardForm
    {
        //***1, Menu type
        enum MenuType
        {
            /// <summary>
            /// CurrentMenuType holds one of these. In Drawing mode calcRoofArea uses the measured
            /// points as drawn, and in Photo mode it first maps them through the perspective
            /// transform.
            /// </summary>
            Drawing = 0,
            Photo = 1
        };
		
		//***2, Select type
        public enum SelectType
        {
            /// <summary>
            /// Shape kept in ObjectSelectionType, TargetSelectionType and RemAreaSelectionType. The
            /// scale button tests for Rectangle and the area buttons test for Polygon, so any other
            /// value takes the else branch.
            /// </summary>
            Polygon = 0,
            Rectangle = 1
        }

        //***3, Result type (BuildingPartObject.findResultIndex: 0 areas, else lines)
        enum MeasureType
        {
            Area = 0,
            Distance = 1
        }

        /// <summary>
        /// Asks for a roof angle, then computes the sloped area for one view in order: the scale
        /// object, then the measured area scaled by the slope factor, then the removed areas. It
        /// shows fa.AreaValue minus aR.TotalAreaValue. If the dialog is not confirmed with OK,
        /// nothing changes. Otherwise FunctionInt is reset and the menus are refreshed after the
        /// calculation.
        /// </summary>
        private void calcRoofArea(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
        {
            // The dialog is built from the first table of roofAngleDataSet; selectedAngleValue is
            // treated as degrees by the radian conversion below.
            CalcRoofSettingDialog cr = new CalcRoofSettingDialog(roofAngleDataSet.Tables[0]);
            if (cr.ShowDialog() == DialogResult.OK)
            {
                double angle = cr.selectedAngleValue;
                double sideViewKeisu = 0;
                double topViewKeisu = 0;
                // Example: 30 degrees gives rad ≈ 0.5236. Since sin = 0.5, sideViewKeisu = 2.0,
                // and since cos ≈ 0.8660, topViewKeisu ≈ 1.1547.
                double rad = Math.PI * angle / 180.0;
                try
                {
                    sideViewKeisu = 1.0 / Math.Sin(rad);
                    topViewKeisu = 1.0 / Math.Cos(rad);
                }
                catch (DivideByZeroException dbze)
                {
                    MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    writeLog("Error in calcRoofToolStripMenuItem_Click " + dbze.Message);
                    return;
                }
                double rResult = 0;
                try
                {
                    // Both the measured area and the removal record get the angle, and aR takes
                    // fa's view before its own calculation runs.
                    fa.RoofAngle = cr.selectedAngleValue;
                    aR.RoofAngle = cr.selectedAngleValue;
                    aR.View = fa.View;
                    // The pitch text prefix depends on the view flag. The handlers in this file
                    // set exactly one flag before calling, so exactly one branch applies.
                    if (isSideView)
                    {
                        fa.PitchOfRoof = "立 " + cr.selectedAngleName;
                        aR.PitchOfRoof = "立 " + cr.selectedAngleName;
                    }
                    if (isTopView)
                    {
                        fa.PitchOfRoof = "伏 " + cr.selectedAngleName;
                        aR.PitchOfRoof = "伏 " + cr.selectedAngleName;
                    }
                    setCursor(Cursors.Default);
                    // FunctionInt is handed to showResultDrawing as its function argument and is
                    // set back to FUNCTION_NOTHING after the try block.
                    FunctionInt = 6;
                    List<Point> pl = null;

					// Drawing mode uses the scale object's points as they are. Photo mode maps
					// them with the form's current perspective matrices and offsets, so pl is in
					// perspective-picture coordinates.
					if(CurrentMenuType == MenuType.Drawing)
                    { 
                        pl = fo.Points;
                    }
					else if(CurrentMenuType == MenuType.Photo)
                    {
                        pl = fo.TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    
                    }

                    // Runs before fo.AreaValue is read, because that value is passed to every area
                    // calculation below. The green area and the pixel count are both taken over
                    // pl.
                    fo.CalculateRealArea();
                    double persGreenAreaValue = fo.CalculateGreenArea(pl);
                    int persPixelCnt = fo.CalculatePixelsCount(pl);
                    List<Point> pll = null;

					// Same mode choice for the measured area's points, which fa.CalculateRealArea
					// takes together with the scale object's area and green area.
					if (CurrentMenuType == MenuType.Drawing)
                    { 
                        pll = fa.Points;
                    }
					else if(CurrentMenuType == MenuType.Photo)
                    {
                        pll = fa.TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    }
		
                    fa.CalculateRealArea(fo.AreaValue, persGreenAreaValue, pll);

                    // Slope correction applies only to fa. With 30 degrees, 10 m² measured in top
                    // view becomes about 11.547 m², and in side view it becomes 20 m².
                    if (isSideView)
                    {
                        fa.AreaValue = fa.AreaValue * sideViewKeisu;
                    }
                    if (isTopView)
                    {
                        fa.AreaValue = fa.AreaValue * topViewKeisu;
                    }

					// Drawing mode computes the removed areas without perspective correction;
					// Photo mode passes the same transform and offsets used for the points above.
					if(CurrentMenuType == MenuType.Drawing)
                    {
                        aR.CalculateRealAreaWoPerspectiveCorrection(fo.AreaValue, persGreenAreaValue, persPixelCnt, v);
                    }
                    else if(CurrentMenuType == MenuType.Photo)
                    {
                        aR.CalculateRealAreaWithPerspectiveCorrection(fo.AreaValue, persGreenAreaValue, persPixelCnt, v, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    
                    	// Only in Photo mode, and only when regions exist, the area of the
                    	// activated regions is added to the removed total, so it is subtracted
                    	// from the result too. That area is derived from the scale object's area
                    	// and pixel count.
                    	if (r != null && r.RegionList.Count > 0)
                    	{
                            aR.TotalAreaValue += r.CalculateRealAreaOfActivateRegions_PixelsCount(fo.AreaValue, persPixelCnt);
                    	}
                    }

                    // Example: fa.AreaValue 11.547 and aR.TotalAreaValue 1.5 give rResult 10.047,
                    // which is passed on together with aR.Overlap.
                    rResult = fa.AreaValue - aR.TotalAreaValue;
                    showResultDrawing(rResult, FunctionInt, aR.Overlap, ref fo, ref fa, ref aR, ref fll, ref r, v);

                }
                catch (IndexOutOfRangeException ioore)
                {
                    MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    writeLog("Error in calcRoofToolStripMenuItem_Click " + ioore.Message);
                    writeLog(ioore.StackTrace);
                }
                // Runs after a normal finish and after a caught IndexOutOfRangeException; in the
                // latter case the logged rResult may still be 0. Other exception types propagate
                // and skip these steps.
                FunctionInt = FUNCTION_NOTHING;
                pictureBoxImage.Invalidate();
                AreaCalculation_MenuOptionsStatus();
                writeLog("-- DRoof Area Results: " + rResult.ToString() + " ㎡");
            }
        }


        /// <summary>
        /// Distance counterpart of calcRoofArea. It stores the angle and pitch text on fll and
        /// shows the total from getTotalLength(fo, fll). No slope factor is computed in this
        /// method, so the angle reaches the length calculation only through fll.RoofAngle. The area
        /// arguments go to showResultDrawing untouched, with overlap fixed to false.
        /// </summary>
        private void calcRoofDistance(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
        {
            CalcRoofSettingDialog cr = new CalcRoofSettingDialog(roofAngleDataSet.Tables[0]);
            if (cr.ShowDialog() == DialogResult.OK)
            {
                double rResult = 0;
                try
                {
                    setCursor(Cursors.Default);
                    FunctionInt = 7;
                    fll.RoofAngle = cr.selectedAngleValue;
                    if (isSideView)
                    {
                        fll.PitchOfRoof = "立 " + cr.selectedAngleName;
                    }
                    if (isTopView)
                    {
                        fll.PitchOfRoof = "伏 " + cr.selectedAngleName;
                    }
                    rResult = getTotalLength(fo,fll);
					showResultDrawing(rResult, FunctionInt, false, ref fo, ref fa, ref aR, ref fll, ref r, v);

					
                }
                catch (IndexOutOfRangeException ioore)
                {
                    MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    writeLog("Error in calcRoofDistanceToolStripMenuItem_Click " + ioore.Message);
                    writeLog(ioore.StackTrace);
                }
                // Cleanup runs after a caught IndexOutOfRangeException as well. It refreshes the
                // distance menu state, and the log uses fixed-point format, unlike the area log.
                FunctionInt = FUNCTION_NOTHING;
                pictureBoxImage.Invalidate();
                DistanceCalculation_MenuOptionsStatus();
                writeLog("-- Drawing Distance Results: " + rResult.ToString("F") + " m");
            }

        }

        /// <summary>
        /// Side-view area entry. It sets the flags calcRoofArea reads, locks the tab buttons,
        /// clears any selected measurement, calculates for the current view and reopens area
        /// selection.
        /// </summary>
        private void sideViewAreaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            writeLog("-- sideViewAreaToolStripMenuItem_Click");
            isTopView = false;
            isSideView = true;
            setTabButtonMenuEnabled(false);

            // -2 is the no-selection value here. Any other index is passed to
            // showMeasurementResult with false before the calculation and then cleared.
            if (selectedMeasureIndex != -2)
            {
                showMeasurementResult(selectedMeasureIndex, false);
                selectedMeasureIndex = -2;
            }

            // ViewType.None uses the unsuffixed fields and the four compass views use their N, S,
            // E and W fields; PRegions is shared by all. Any other value calls nothing, but the
            // menu updates below still run.
            switch (CurrentViewType)
            {
                case ViewType.None:
                    calcRoofArea(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                    break;
                case ViewType.North:
                    calcRoofArea(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                    break;
                case ViewType.South:
                    calcRoofArea(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                    break;
                case ViewType.East:
                    calcRoofArea(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                    break;
                case ViewType.West:
                    calcRoofArea(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                    break;
            }
           
            // These menus are enabled even when the angle dialog was not confirmed, because
            // calcRoofArea returns without error in that case.
            declarationToolStripMenuItem.Enabled = true;
            saveDetailToolStripMenuItem.Enabled = true;
            // Restarts measuring-area selection with the current TargetSelectionType shape.
            selectMeasuringAreaToolStripButton_Click(sender, e);
        }

        /// <summary>
        /// Same steps as the side-view handler with the flags swapped, so calcRoofArea applies the
        /// top-view prefix and the 1/cos factor.
        /// </summary>
        private void topViewAreaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            writeLog("-- topViewAreaToolStripMenuItem_Click");
            isTopView = true;
            isSideView = false;
            setTabButtonMenuEnabled(false);

            if (selectedMeasureIndex != -2)
            {
                showMeasurementResult(selectedMeasureIndex, false);
                selectedMeasureIndex = -2;
            }

            switch (CurrentViewType)
            {
                case ViewType.None:
                    calcRoofArea(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                    break;
                case ViewType.North:
                    calcRoofArea(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                    break;
                case ViewType.South:
                    calcRoofArea(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                    break;
                case ViewType.East:
                    calcRoofArea(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                    break;
                case ViewType.West:
                    calcRoofArea(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                    break;
            }
                 
            declarationToolStripMenuItem.Enabled = true;
            saveDetailToolStripMenuItem.Enabled = true;
            selectMeasuringAreaToolStripButton_Click(sender, e);
        }

        /// <summary>
        /// Yes on the first question runs the ordinary area calculation. No opens the side/top
        /// dialog for the current mode, where Yes means side view and No means top view; any other
        /// result does nothing.
        /// </summary>
        private void calculateRoofAreaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DialogResult dres = MessageBox.Show(rm.GetString("String183", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dres == DialogResult.Yes)
            {
                calculateAreaToolStripMenuItem_Click(sender, e);
            }
            else if (dres == DialogResult.No)
            {
				if(CurrentMenuType == MenuType.Drawing)
				{
					roofTopSideSelectDrawing roofTopSideDialog = new roofTopSideSelectDrawing();
                    DialogResult ret = roofTopSideDialog.ShowDialog();
                    if (ret == DialogResult.Yes)
                    {
                        sideViewAreaToolStripMenuItem_Click(sender, e);
                    }
                    else if (ret == DialogResult.No)
                    {
                        topViewAreaToolStripMenuItem_Click(sender, e);
                    }
				}
				else if(CurrentMenuType == MenuType.Photo)
				{
					roofTopSideSelectPhoto roofTopSideDialog = new roofTopSideSelectPhoto();
                    DialogResult ret = roofTopSideDialog.ShowDialog();
                    if (ret == DialogResult.Yes)
                    {
                        sideViewAreaToolStripMenuItem_Click(sender, e);
                    }
                    else if (ret == DialogResult.No)
                    {
                        topViewAreaToolStripMenuItem_Click(sender, e);
                    }
				}
            }
        }

        /// <summary>
        /// Same steps as the area handlers, but calls calcRoofDistance. Afterwards it restarts
        /// distance selection, by polygon when isPolygon is set and by lines otherwise.
        /// </summary>
        private void sideViewDistanceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            writeLog("-- sideViewDistanceToolStripMenuItem_Click");
            isTopView = false;
            isSideView = true;
            setTabButtonMenuEnabled(false);

            if (selectedMeasureIndex != -2)
            {
                showMeasurementResult(selectedMeasureIndex, false);
                selectedMeasureIndex = -2;
            }

            switch (CurrentViewType)
            {
                case ViewType.None:
                    calcRoofDistance(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                    break;
                case ViewType.North:
                    calcRoofDistance(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                    break;
                case ViewType.South:
                    calcRoofDistance(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                    break;
                case ViewType.East:
                    calcRoofDistance(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                    break;
                case ViewType.West:
                    calcRoofDistance(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                    break;
            }
                   
            declarationToolStripMenuItem.Enabled = true;
            saveDetailToolStripMenuItem.Enabled = true;
            if (isPolygon)
                selectDistanceWithPolygonToolStripMenuItem_Click(sender, e);
            else
                selectDistanceWithLinesToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Top-view counterpart of the side-view distance handler; only the view flags differ.
        /// </summary>
        private void topViewDistanceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            writeLog("-- topViewDistanceToolStripMenuItem_Click");
            isTopView = true;
            isSideView = false;
            setTabButtonMenuEnabled(false);

            if (selectedMeasureIndex != -2)
            {
                showMeasurementResult(selectedMeasureIndex, false);
                selectedMeasureIndex = -2;
            }

            switch (CurrentViewType)
            {
                case ViewType.None:
                    calcRoofDistance(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                    break;
                case ViewType.North:
                    calcRoofDistance(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                    break;
                case ViewType.South:
                    calcRoofDistance(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                    break;
                case ViewType.East:
                    calcRoofDistance(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                    break;
                case ViewType.West:
                    calcRoofDistance(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                    break;
            }
               
            declarationToolStripMenuItem.Enabled = true;
            saveDetailToolStripMenuItem.Enabled = true;
            
            if (isPolygon)
                selectDistanceWithPolygonToolStripMenuItem_Click(sender, e);
            else
                selectDistanceWithLinesToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Mirrors the roof area menu. Yes runs the plain distance calculation, while No asks for
        /// side view (Yes) or top view (No) with the dialog for the current mode.
        /// </summary>
        private void calculateRoofDistanceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DialogResult dres = MessageBox.Show(rm.GetString("String183", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dres == DialogResult.Yes)
            {
                calculateDistanceToolStripMenuItem_Click(sender, e);
            }
            else if (dres == DialogResult.No)
            {
				if(CurrentMenuType == MenuType.Drawing)
				{
					roofTopSideSelectDrawing roofTopSideDialog = new roofTopSideSelectDrawing();
                    DialogResult ret = roofTopSideDialog.ShowDialog();
                    if (ret == DialogResult.Yes)
                    {
                        sideViewDistanceToolStripMenuItem_Click(sender, e);
                    }
                    else if (ret == DialogResult.No)
                    {
                        topViewDistanceToolStripMenuItem_Click(sender, e);
                    }
				}
				else if(CurrentMenuType == MenuType.Photo)
				{
					roofTopSideSelectPhoto roofTopSideDialog = new roofTopSideSelectPhoto();
                    DialogResult ret = roofTopSideDialog.ShowDialog();
                    if (ret == DialogResult.Yes)
                    {
                        sideViewDistanceToolStripMenuItem_Click(sender, e);
                    }
                    else if (ret == DialogResult.No)
                    {
                        topViewDistanceToolStripMenuItem_Click(sender, e);
                    }
				}
            }
        }


        /// <summary>
        /// Switches to drawing mode. The scale icon and type are set to Rectangle before the mode
        /// check, so they are reset even when drawing mode is already active. When results exist or
        /// are unsaved, Yes saves first and continues, No continues without saving, and Cancel
        /// keeps photo mode.
        /// </summary>
        private void changeDrawingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            writeLog("-- changeDrawingToolStripMenuItem_Click");
            SelectType photoSelectionType = ObjectSelectionType;
            setChangeMenuIconToDrawing();
            setObjectSelectionMenuType(SelectType.Rectangle);
			
            if (CurrentMenuType == MenuType.Drawing)
            {
                writeLog("-- Already drawing");
                return;
            }

            if (Measurements.ResultList.Count > 0 || NeedSaveResults)
            {
                DialogResult sres = MessageBox.Show(rm.GetString("String090", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (sres == DialogResult.Yes)
                {
                    saveKSXToolStripMenuItem_Click(sender, e);
                }
                else if (sres == DialogResult.Cancel)
                {
                    // The mode stays photo, so its icon and scale type come back.
                    setChangeMenuIconToPhoto();
                    setObjectSelectionMenuType(photoSelectionType);
                    writeLog("-- drawingToolStripMenuItem2_Click Canceled");
                    return;
                }
            }
            // From here the switch goes ahead. All single-image and four-view data, results and
            // both picture boxes are cleared, and the menus are rebuilt with the perspective menu
            // hidden.
            NeedSaveResults = false;
            
            clearCurrentDataForSingleImage();
            clearCurrentDataFor4Views();
            clearResults();
            checkEnableShow4Views();
            pictureBoxImage.Image = null;
            pictureBoxImage.Invalidate();
           	pictureBoxZoom.Image = null;
            pictureBoxZoom.Invalidate();

			setReadWritePartMenuVisible(true);
            setSaveResultMenuEnable();
            setRoofMenuVisible(true);
			setPerspectiveMenuVisible(false);
			setReadResultMenuVisible(false);
            setAreaMenuEnable(false);
            
            setChangeMenuIconToDrawing();
            // The mode changes only after the clearing and before readInitialPartData runs.
            CurrentMenuType = MenuType.Drawing;
            readInitialPartData();

            drawingResultPanel.Visible = true;
            photoResultPanel.Visible = false;

            // The open-picture item gets a different resource text in each mode.
            openPictureToolStripMenuItem.Text = rm.GetString("String114", CultureClass.culture);

            FunctionInt = FUNCTION_NOTHING;
            setCursor(Cursors.Default);
            // Only the drawing switch hides the perspective picture box; both switches then delete
            // the measurements and all scale objects.
            HidePerspectivePictureBox();
            Measurements.DeleteAll();
            DeleteAllScales();
            pictureBoxZoom.Invalidate();
        }

        /// <summary>
        /// Mirror of the drawing switch with Polygon as the scale selection type and the
        /// perspective menu shown. On Cancel, the drawing icon and the previous selection type are
        /// put back.
        /// </summary>
        private void changePhotoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            writeLog("-- changePhotoToolStripMenuItem_Click");
            SelectType drawingSelectionType = ObjectSelectionType;
			
            setChangeMenuIconToPhoto();
            setObjectSelectionMenuType(SelectType.Polygon);
			
            if (CurrentMenuType == MenuType.Photo)
            {
                writeLog("-- Already photo");
                return;
            }

            if (Measurements.ResultList.Count > 0 || NeedSaveResults)
            {
                DialogResult sres = MessageBox.Show(rm.GetString("String090", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (sres == DialogResult.Yes)
                {
                    saveKSXToolStripMenuItem_Click(sender, e);
                }
                else if (sres == DialogResult.Cancel)
                {
                    setChangeMenuIconToDrawing();
                    setObjectSelectionMenuType(drawingSelectionType);
                    writeLog("-- drawingToolStripMenuItem2_Click Canceled");
                    return;
                }
            }
            NeedSaveResults = false;

            clearCurrentDataForSingleImage();
            clearCurrentDataFor4Views();
            clearResults();
            checkEnableShow4Views();
            pictureBoxImage.Image = null;
            pictureBoxImage.Invalidate();
           	pictureBoxZoom.Image = null;
            pictureBoxZoom.Invalidate();
			
			setReadWritePartMenuVisible(true);
            setSaveResultMenuEnable();
            setRoofMenuVisible(true);
			setPerspectiveMenuVisible(true);
			setReadResultMenuVisible(false);
            setAreaMenuEnable(false);
            
            setChangeMenuIconToPhoto();
            CurrentMenuType = MenuType.Photo;
            readInitialPartData();

            // Both mode switches show the drawing result panel and hide the photo result panel.
            drawingResultPanel.Visible = true;
            photoResultPanel.Visible = false;

            openPictureToolStripMenuItem.Text = rm.GetString("String016", CultureClass.culture);

            FunctionInt = FUNCTION_NOTHING;
            setCursor(Cursors.Default);
            Measurements.DeleteAll();
            DeleteAllScales();
            pictureBoxZoom.Invalidate();
        }

        /// <summary>
        /// Calls DeletteAll on the scale object of each of the five views and nulls the field;
        /// fields that are already null are skipped. Afterwards all five FObject fields are null.
        /// </summary>
        private void DeleteAllScales() {
            if (FObject != null) {
                FObject.DeletteAll();
                FObject = null;
            }
            if (FObjectN != null) {
                FObjectN.DeletteAll();
                FObjectN = null;
            }
            if (FObjectS != null) {
                FObjectS.DeletteAll();
                FObjectS = null;
            }
            if (FObjectE != null) {
                FObjectE.DeletteAll();
                FObjectE = null;
            }
            if (FObjectW != null) {
                FObjectW.DeletteAll();
                FObjectW = null;
            }
        }

        /// <summary>
        /// Starts the help file named by a resource string inside the application's start folder.
        /// The log line is written only if Process.Start returns without throwing.
        /// </summary>
        private void helpF1ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\" + rm.GetString("String101", CultureClass.culture);
                System.Diagnostics.Process.Start(startInfo);
                sw.WriteLine("-- Opening Help File");
                sw.Flush();
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                // Native error 2 is the Win32 file-not-found code and gets a message and a log
                // line. Other Win32Exception codes are caught without a message, and other
                // exception types are not caught here.
                if (we.NativeErrorCode == 2)
                {
                    MessageBox.Show(rm.GetString("String045", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    sw.WriteLine("-- Help file is not found");
                    sw.Flush();
                }
            }
        }

        private void helpAboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutTordafen ai = new AboutTordafen();
            ai.ShowDialog();
        }

        #region Button event handlers

        /// <summary>
        /// Most buttons in this region forward straight to the menu handler of the same function.
        /// </summary>
        private void openKSXToolStripButton_Click(object sender, System.EventArgs e)
        {
            openKSXToolStripMenuItem_Click(sender, e);
        }

        private void saveKSXToolStripButton_Click(object sender, System.EventArgs e)
        {
            saveKSXToolStripMenuItem_Click(sender, e);
        }

        private void zoomToolStripButton_Click(object sender, System.EventArgs e)
        {
            zoomToolStripMenuItem_Click(sender, e);
        }

        private void showResultsToolStripButton_Click(object sender, System.EventArgs e)
        {
            showResultsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Rectangle opens the rectangle scale tool; any other value opens the Polygon4 handler.
        /// </summary>
        private void selectScaleToolStripButton_Click(object sender, System.EventArgs e)
        {
			if(ObjectSelectionType == SelectType.Rectangle)
			{
				selectScaleWithRectangleToolStripMenuItem_Click(sender, e);
			}
			else
			{
				selectScaleWithPolygon4ToolStripMenuItem_Click(sender, e);
			}
        }

        /// <summary>
        /// Sets the scale button icon from an embedded resource and records the type.
        /// GetManifestResourceStream returns null for a name that is not embedded, so these names
        /// must match the embedded files exactly. The stream stays open, as Image.FromStream needs
        /// for the life of the image.
        /// </summary>
        private void setObjectSelectionMenuType(SelectType newType)
        {
            if (newType == SelectType.Polygon)
            {
                System.IO.Stream myStream2 = Assem.GetManifestResourceStream("TORDAFEN.Resources.kijyuntaakakukei_icon.png");
                this.selectScaleToolStripButton.Image = System.Drawing.Image.FromStream(myStream2) as System.Drawing.Bitmap;
            }
            else
            {
                System.IO.Stream myStream3 = Assem.GetManifestResourceStream("TORDAFEN.Resources.kijyun_icon.png");
                this.selectScaleToolStripButton.Image = System.Drawing.Image.FromStream(myStream3) as System.Drawing.Bitmap;
            }
            ObjectSelectionType = newType;
        }

        /// <summary>
        /// Unlike selectScaleToolStripButton_Click, these two set the type first, so later clicks
        /// on the main scale button reuse the chosen shape.
        /// </summary>
        private void selectScaleWithPolygon4ToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectScaleWithPolygon4ToolStripButton_Click");
            setObjectSelectionMenuType(SelectType.Polygon);
            selectScaleWithPolygon4ToolStripMenuItem_Click(sender, e);
        }

        private void selectScaleWithRectangleToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectScaleWithRectangleToolStripButton_Click");
            setObjectSelectionMenuType(SelectType.Rectangle);
            selectScaleWithRectangleToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Polygon opens the polygon tool; any other value opens the rectangle tool.
        /// </summary>
        private void selectMeasuringAreaToolStripButton_Click(object sender, System.EventArgs e)
        {
			if(TargetSelectionType == SelectType.Polygon)
			{
				selectMeasuringAreaWithPolygonToolStripMenuItem_Click(sender, e);
			}
			else
			{
				selectMeasuringAreaWithRectangleToolStripMenuItem_Click(sender, e);
			}
        }
        
        /// <summary>
        /// The icon and TargetSelectionType are set before selection starts, so the main area
        /// button and the restart after a roof area calculation use this shape.
        /// </summary>
        private void selectMeasuringAreaWithPolygonToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectMeasuringAreaWithPolygonToolStripButton_Click");
            System.IO.Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.area_takakukei_icon.png");
            this.selectMeasuringAreaToolStripButton.Image = System.Drawing.Image.FromStream(myStream) as System.Drawing.Bitmap;
            TargetSelectionType = SelectType.Polygon;
            selectMeasuringAreaWithPolygonToolStripMenuItem_Click(sender, e);
        }

        private void selectMeasuringAreaWithRectangleToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectMeasuringAreaWithRectangleToolStripButton_Click");
            System.IO.Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.area_shikaku_icon.png");
            this.selectMeasuringAreaToolStripButton.Image = System.Drawing.Image.FromStream(myStream) as System.Drawing.Bitmap;
            TargetSelectionType = SelectType.Rectangle;
            selectMeasuringAreaWithRectangleToolStripMenuItem_Click(sender, e);
        }

	
        /// <summary>
        /// Same pattern for removal areas, keyed on RemAreaSelectionType; the two shape buttons
        /// below set it and its icon first.
        /// </summary>
        private void selectRemovingAreaToolStripButton_Click(object sender, System.EventArgs e)
        {
			if(RemAreaSelectionType == SelectType.Polygon)
			{
				selectRemovingAreaWithPolygonToolStripMenuItem_Click(sender, e);
			}
			else
			{
				selectRemovingAreaWithRectangleToolStripMenuItem_Click(sender, e);
			}
        }

        private void selectRemovingAreaWithPolygonToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectRemovingAreaWithPolygonToolStripButton_Click");
            System.IO.Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.nozoku_takakukei_icon.png");
            this.selectRemovingAreaToolStripButton.Image = System.Drawing.Image.FromStream(myStream) as System.Drawing.Bitmap;
            RemAreaSelectionType = SelectType.Polygon;
            selectRemovingAreaWithPolygonToolStripMenuItem_Click(sender, e);
        }

        private void selectRemovingAreaWithRectangleToolStripButton_Click(object sender, System.EventArgs e)
        {
            writeLog("-- selectRemovingAreaWithRectangleToolStripButton_Click");
            System.IO.Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.nozoku_shikaku_icon.png");
            this.selectRemovingAreaToolStripButton.Image = System.Drawing.Image.FromStream(myStream) as System.Drawing.Bitmap;
            RemAreaSelectionType = SelectType.Rectangle;
            selectRemovingAreaWithRectangleToolStripMenuItem_Click(sender, e);
        }

        private void calculateAreaToolStripButton_Click(object sender, System.EventArgs e)
        {
            calculateAreaToolStripMenuItem_Click(sender, e);
        }

        private void calculateDistanceToolStripButton_Click(object sender, System.EventArgs e)
        {
            calculateDistanceToolStripMenuItem_Click(sender, e);
        }

        private void helpToolStripButton_Click(object sender, System.EventArgs e)
        {
            helpF1ToolStripMenuItem_Click(sender, e);
        }

        private void aboutToolStripButton_Click(object sender, System.EventArgs e)
        {
            helpAboutToolStripMenuItem_Click(sender, e);
        }
        #endregion
    }
}
