/*
 * Puts the form into its selection modes (base scale rectangle, measuring area, removal area, wall
 * region, distance lines) and runs the area and distance calculations on the current view. Most
 * handlers switch on CurrentViewType to pick that view's own fields (FObject, FArea, FAreaRem,
 * FLineList or their N, S, E, W twins) and pass them by ref, so a helper can swap the instance a
 * field holds; PRegions is the one set passed for every view. The selection handlers set
 * FunctionInt, the cursor and the toolbar icon, then invalidate whichever picture box is visible.
 * The calculate handlers call calcArea or calcDistance, which hand results to showResultDrawing,
 * reset FunctionInt and refresh the menus, and then re-enter the matching selection mode. In Photo
 * mode, points go through TMatrix_OrigToPersp and the perspective bounds that
 * CalculatePerspective_Matrix fills, so it must run before any Photo calculation; Drawing mode
 * uses the raw points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using SoftwareLocker;
using System.Resources;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;


namespace TORDAFEN
{
	public partial class StandardForm : Form
	{

		/// <summary>
		/// Select a closed zone with poly as the base area
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void selectScaleWithRectangleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Stays true unless the user is asked and declines; the question is only put when the
			// base object of the current view already has dimensions.
			bool isOKtoContinue = true;
			// Only the object matching CurrentViewType counts: in the North view a dimensioned
			// FObjectS raises no prompt, only FObjectN does.
			if ((FObject != null && FObject.HasDimentions && CurrentViewType == ViewType.None) ||
					(FObjectN != null && FObjectN.HasDimentions && CurrentViewType == ViewType.North) ||
					(FObjectS != null && FObjectS.HasDimentions && CurrentViewType == ViewType.South) ||
					(FObjectE != null && FObjectE.HasDimentions && CurrentViewType == ViewType.East) ||
					(FObjectW != null && FObjectW.HasDimentions && CurrentViewType == ViewType.West))
            {
                // Yes clears both base size boxes, so new width and height must be entered for the
                // new rectangle; No leaves every field untouched and the handler does nothing
                // more.
                if (MessageBox.Show("基準値を変更しますか？", selectScaleToolStripButton.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    isOKtoContinue = true;
                    textBoxBaseW.Text = "";
                    textBoxBaseH.Text = "";

                }
                else
                {
                    isOKtoContinue = false;
                }
			}

			if (isOKtoContinue)
            {
				writeLog("-- selectScaleWithRectangleToolStripMenuItem_Click ");
				// Rotate-by-line is unchecked so it is not left on while rectangle selection
				// becomes the active FunctionInt.
				rotateByLineToolStripButton.Checked = false;
                FunctionInt = FUNCTION_RECTANGLE_SELECTION;
                // The toolbar button's image is loaded from an embedded resource stream so the
                // button shows which base-selection mode is active.
                Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.kijyun_icon.png");
				selectScaleToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap;
				DeActivateHand();
				setCursor(CrossCursor);

                // Each case hands its view's fields by ref so initializeObjectWithRectangle can
                // put new objects in them; a view whose picture is not loaded, or ViewType.All,
                // leaves all fields as they were.
                switch (CurrentViewType)
                {
                    case ViewType.None:
                        if (SinglePicture != null)
                        {
                            initializeObjectWithRectangle(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                        }
                        break;
                    case ViewType.North:
                        if (NorthPicture != null)
                        {
                            initializeObjectWithRectangle(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                        }
                        break;
                    case ViewType.South:
                        if (SouthPicture != null)
                        {
                            initializeObjectWithRectangle(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                        }
                        break;
                    case ViewType.East:
                        if (EastPicture != null)
                        {
                            initializeObjectWithRectangle(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                        }
                        break;
                    case ViewType.West:
                        if (WestPicture != null)
                        {
                            initializeObjectWithRectangle(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                        }
                        break;
                    case ViewType.All:
                        break;
                }

                // Only the picture box on screen is repainted, so the reset selection shows up in
                // whichever one the user is looking at.
                if (pictureBoxZoom.Visible)
                    pictureBoxZoom.Invalidate();
                else
                    pictureBoxImage.Invalidate();

                // Menu states are recomputed after the base object has been reinitialised, so
                // commands that relied on the old base reflect the new state.
                OpenPicture_MenuOptionsStatus();
                writeLog("-- selectScaleWithRectangleToolStripMenuItem_Click end");
			}                       
		}

		/// <summary>
		/// This function applies the perspective calculation using the obtained coordinates in the measured object
		/// </summary>
		/// <param name="fo"></param>
		void CalculatePerspective_Matrix(MeasureObject fo)
		{
			// sw is the writestream to the LOG, for debugging purposes.
			// TMatrix_PersToOrig: Output matrix obtainded through perspective transformation. 
			// TMatrix_OrigToPersp: Output matrix obtained from its inverse.
			// Pass by reference the limits of the Perspective Picture
			Utils.MakePerspectiveMatrix(ActualPicture, fo, this.sw, ref TMatrix_OrigToPersp, ref TMatrix_PerspToOrig, ref MinX_PerspPicture, ref MinY_PerspPicture, ref MaxX_PerspPicture, ref MaxY_PerspPicture);
			
			// Each time it is calculated, we need to supress the Persp Pic
			if (PerspPicture != null)
			{
				// A new matrix makes any earlier perspective image stale, so it is released here
				// and the field set to null, leaving no reference to a disposed bitmap.
				PerspPicture.Dispose();
				PerspPicture = null;
			}
			writeLog("-- PerspMatrix Calculation Completed");
		}

		/// <summary>
		/// This function calculates the Perspective coordinates, and also the scale factor for displaying
		/// </summary>
		/// <param name="fo"></param>
		void CalculatePerspective_Image(MeasureObject fo)
		{
			// Change mouse to waiting
			Cursor TCursor = this.Cursor;
			// The previous cursor is kept in TCursor and put back after the image is built,
			// because MakePerspectivePicture2 can take a noticeable time.
			this.Cursor = Cursors.WaitCursor;
			// The old perspective bitmap is released before the field is overwritten, so its
			// resources are not held until collection.
			if (PerspPicture != null)
				PerspPicture.Dispose();

			// Reads TMatrix_PerspToOrig and the Min/Max bounds written by
			// CalculatePerspective_Matrix, so that method must run first; IsBigPersp and the
			// big/small matrices come back by ref and are the values calcArea later passes to
			// TransformPoints.
			PerspPicture = Utils.MakePerspectivePicture2(ActualPicture, TMatrix_PerspToOrig, fo, MinX_PerspPicture, MinY_PerspPicture, MaxX_PerspPicture, MaxY_PerspPicture, ref IsBigPersp,
						ref TMatrix_BigToSmallPersp, ref TMatrix_SmallToBigPersp);

			// Restore the original cursor
			this.Cursor = TCursor;

			writeLog("-- PerspImage Calculation Completed");
		}

		/// <summary>
		/// Rebuilds the view's base object from the first entry of BaseAreaList and clears that
		/// view's area, removal, line and region data along with the perspective picture, so no
		/// measurement drawn against the old base survives.
		/// </summary>
		void initializeOALWithBaseAndPartList(List<MeasureObject> BaseAreaList, List<BuildingPartObject> PartList,
							ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLine fl, ref PictureRegions r, ViewType v)
		{
			// An empty list changes nothing: fo and all the other passed fields keep their current
			// contents.
			if (BaseAreaList.Count > 0)
			{
				// The old object's points are cleared before fo is replaced, so any other holder
				// of that same instance also sees it emptied.
				if (fo != null) fo.DeletteAll();
				// The perspective panel and image belong to the previous base, so they are hidden
				// and dropped before the base changes.
				if (panelPerspective.Visible)
					HidePerspectivePictureBox();
				if (PerspPicture != null)
					PerspPicture.Dispose();
				PerspPicture = null;

				// Area, regions, removal areas and lines are emptied but kept as instances, so
				// later code that reads their counts still finds non-null objects.
				if (fa != null) fa.DeletteAll();
				if (r != null) r.DeleteAll();
				if (aR != null) aR.DeletteAll();

				if (fl != null) fl.DeletteAll();

				fo = new MeasureObjectPolygon4(ObjectColor); 
				fo.View = v;

				// Load polygon from list
				MeasureObject BaseObject = BaseAreaList[0];

				// if is polygon, new polygon, else rectangle
				if (BaseObject is MeasureObjectPolygon4)
				{
					// A polygon base is copied point by point into a new object with the source's
					// colour, so fo shares no point list with BaseObject.
					fo = new MeasureObjectPolygon4(BaseObject.ObjectColor);
					foreach (Point p in BaseObject.Points)
						fo.AddPoint(p.X, p.Y);
				}
				else
				{
					// Change it to rectangle
					fo = new MeasureObjectRectangle(BaseObject.ObjectColor);

					// A non-polygon base becomes a rectangle built from two corners: first (point
					// 0's X, point 1's Y), then, after DeletteRangeOfPoints(1, 3), point 2;
					// BaseObject needs at least three points or indexing throws.
					fo.AddPoint(BaseObject.Points[0].X, BaseObject.Points[1].Y);
					fo.DeletteRangeOfPoints(1, 3);
					fo.AddPoint(BaseObject.Points[2].X, BaseObject.Points[2].Y);
				}

				// finish it
				fo.Completed = true;
				// Completed and View are set again on the rebuilt object, because the object
				// created before the branch, which already had View set, was replaced inside it.
				fo.View = v;

				// The real width and height are copied from the stored base, so scale calculations
				// on fo use the saved dimensions instead of needing new input.
				fo.Width = BaseObject.Width;
				fo.Height = BaseObject.Height;

				// Menu states are refreshed only when a base was actually rebuilt; an empty list
				// leaves them as they were.
				ObjectSelection_MenuOptionsStatus();
			}
		}

		/// <summary>
		/// Enables the area commands only for a completed area with points whose removal set is
		/// either empty or itself completed. Example: fa is complete and aR holds two removal areas
		/// with Completed false, so the menus fall back to ObjectSelection_MenuOptionsStatus. aR is
		/// dereferenced whenever fa qualifies, so it must be non-null in that case.
		/// </summary>
		private void EnableCalculateFromSelection(MeasureArea fa, MeasureRemArea aR, MeasureLine fl)
		{
			if ( (fa != null && fa.Points.Count > 0 && fa.Completed && aR.AreaList.Count == 0 )          
			     || (fa != null && fa.Points.Count > 0 && fa.Completed && aR.AreaList.Count > 0 && aR.Completed) )
			{		
				calculateToolStripMenuItem.Enabled = true;			
				calculateAreaToolStripMenuItem.Enabled = true;
				calculateAreaToolStripButton.Enabled = true;
				calculateToolStripMenuItem.Enabled = true;
				calculateRoofAreaToolStripMenuItem.Enabled = true;
				calculateAreaToolStripMenuItem.Enabled = true;
				calculateRoofAreaToolStripButton.Enabled = true;
			}
			else
				ObjectSelection_MenuOptionsStatus();

			// The distance commands depend only on the line state, independent of the area result
			// above, so each group can be enabled on its own.
			if ( fl!= null && fl.Points.Count > 0 && fl.Completed  )
			{
				calculateToolStripMenuItem.Enabled = true; 
				calculateDistanceToolStripMenuItem.Enabled = true;
				calculateDistanceToolStripButton.Enabled = true;
				calculateRoofDistanceToolStripMenuItem.Enabled = true;
				calculateRoofDistanceToolStripButton.Enabled = true;
			}
			else
			{
				// Keeps whatever the area check above left on the top Calculate menu, so a
				// disabled distance group does not turn off a Calculate menu that the area branch
				// turned on.
				calculateToolStripMenuItem.Enabled = calculateToolStripMenuItem.Enabled;
				calculateDistanceToolStripMenuItem.Enabled = false;
				calculateDistanceToolStripButton.Enabled = false;
				calculateRoofDistanceToolStripMenuItem.Enabled = false;
				calculateRoofDistanceToolStripButton.Enabled = false;
			}
		}

		/// <summary>
		/// Same rules as the single-line overload, except distances count as ready when the line
		/// list holds at least one figure and is completed.
		/// </summary>
		private void EnableCalculateFromSelection(MeasureArea fa, MeasureRemArea aR, MeasureLineList fll)
		{
			if ((fa != null && fa.Points.Count > 0 && fa.Completed && aR.AreaList.Count == 0)
				 || (fa != null && fa.Points.Count > 0 && fa.Completed && aR.AreaList.Count > 0 && aR.Completed))
			{
				calculateToolStripMenuItem.Enabled = true;
				calculateAreaToolStripMenuItem.Enabled = true;
				calculateAreaToolStripButton.Enabled = true;
				calculateToolStripMenuItem.Enabled = true;
				calculateRoofAreaToolStripMenuItem.Enabled = true;
				calculateAreaToolStripMenuItem.Enabled = true;
				calculateRoofAreaToolStripButton.Enabled = true;
			}
			else
				ObjectSelection_MenuOptionsStatus();

			// FigureList.Count is checked instead of a point count because a line list holds whole
			// figures; any number above zero qualifies once Completed is set.
			if (fll != null && fll.FigureList.Count > 0 && fll.Completed)
			{
				calculateToolStripMenuItem.Enabled = true;
				calculateDistanceToolStripMenuItem.Enabled = true;
				calculateDistanceToolStripButton.Enabled = true;
				calculateRoofDistanceToolStripMenuItem.Enabled = true;
				calculateRoofDistanceToolStripButton.Enabled = true;
			}
			else
			{
				calculateToolStripMenuItem.Enabled = calculateToolStripMenuItem.Enabled;
				calculateDistanceToolStripMenuItem.Enabled = false;
				calculateDistanceToolStripButton.Enabled = false;
				calculateRoofDistanceToolStripMenuItem.Enabled = false;
				calculateRoofDistanceToolStripButton.Enabled = false;
			}
		}

		/// <summary>
		/// Resets one view's area selection: area, regions and removal contents are emptied, the
		/// menus are updated while the area is empty, and then a fresh area of the shape in
		/// TargetSelectionType is put into the caller's field.
		/// </summary>
		private void clearCalculateFromSelection(ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
		{
			if (fa != null) fa.DeletteAll();
			if (r != null) r.DeleteAll();
			if (aR != null) aR.DeletteAll();			

			// This runs on the emptied objects before the new area is made, so the area commands
			// end up disabled and the distance commands follow the untouched line list.
			EnableCalculateFromSelection(fa, aR, fll);

			// TargetSelectionType must be set by the caller first; if it matches neither case, fa
			// keeps the emptied old instance and its old View.
			switch (TargetSelectionType)
			{
				case SelectType.Polygon:
					fa = new MeasureAreaPolygon(AreaColor);
                    fa.View = v;
					break;
				case SelectType.Rectangle:
					fa = new MeasureAreaRectangle(AreaColor);
                    fa.View = v;
					break;
			}
			// An existing removal set is reused, already emptied above, with its View unchanged;
			// only a missing one is created and tagged with the view.
			if (aR == null)
			{
				aR = new MeasureRemArea();
                aR.View = v;
            }
		}

		private void selectMeasuringAreaWithPolygonToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectMeasuringAreaWithPolygonToolStripMenuItem_Click");
			setCursor(CrossCursor);
			Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.area_takakukei_icon.png");
			selectMeasuringAreaToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap;
			FunctionInt = FUNCTION_AREA_SELECTION;
			// TargetSelectionType is set before the view switch because
			// clearCalculateFromSelection reads it to choose a polygon area.
			TargetSelectionType = SelectType.Polygon;

			switch (CurrentViewType)
			{
				case ViewType.None:
					clearCalculateFromSelection(ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
					break;
				case ViewType.North:
					clearCalculateFromSelection(ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
					break;
				case ViewType.South:
					clearCalculateFromSelection(ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
					break;
				case ViewType.East:
					clearCalculateFromSelection(ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
					break;
				case ViewType.West:
					clearCalculateFromSelection(ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
					break;
				// ViewType.All has no per-view fields, so nothing is cleared and only the repaint
				// below happens.
				case ViewType.All:
					break;
			}
			if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectMeasuringAreaWithPolygonToolStripMenuItem_Click end");
		}

		private void selectMeasuringAreaWithRectangleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectMeasuringAreaWithRectangleToolStripMenuItem_Click");
			setCursor(CrossCursor);
			
			Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.area_shikaku_icon.png");
			selectMeasuringAreaToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap;
			FunctionInt = FUNCTION_AREA_SELECTION;
			// Set before the switch so clearCalculateFromSelection makes a rectangle area instead
			// of a polygon.
			TargetSelectionType = SelectType.Rectangle;

            switch (CurrentViewType)
            {
                case ViewType.None:
                    clearCalculateFromSelection(ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
                    break;
                case ViewType.North:
                    clearCalculateFromSelection(ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
                    break;
                case ViewType.South:
                    clearCalculateFromSelection(ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
                    break;
                case ViewType.East:
                    clearCalculateFromSelection(ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
                    break;
                case ViewType.West:
                    clearCalculateFromSelection(ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
                    break;
                case ViewType.All:
                    break;
            }

            if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectMeasuringAreaWithRectangleToolStripMenuItem_Click end");
		}

		private void selectRemovingAreaWithPolygonToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectRemovingAreaWithPolygonToolStripMenuItem_Click");
			setCursor(CrossCursor);
            Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.nozoku_takakukei_icon.png");
			this.selectRemovingAreaToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap; ;
			// Unlike area selection, existing removal areas are kept: the set is created only when
			// missing, so new removals add to earlier ones.
			FunctionInt = FUNCTION_AREA_REMOVING;

			switch (CurrentViewType)
			{
				case ViewType.None:
					if ( FAreaRem == null) FAreaRem = new MeasureRemArea();
					FAreaRem.View = CurrentViewType;
					break;
				case ViewType.North:
					if (FAreaRemN == null) FAreaRemN = new MeasureRemArea();
					FAreaRemN.View = CurrentViewType;
					break;
				case ViewType.South:
					if (FAreaRemS == null) FAreaRemS = new MeasureRemArea();
					FAreaRemS.View = CurrentViewType;
					break;
				case ViewType.East:
					if (FAreaRemE == null) FAreaRemE = new MeasureRemArea();
					FAreaRemE.View = CurrentViewType;
					break;
				case ViewType.West:
					if (FAreaRemW == null) FAreaRemW = new MeasureRemArea();
					FAreaRemW.View = CurrentViewType;
					break;
				case ViewType.All:
					break;
			}

			// AreaRemFunctionInt decides the shape of the next removal area drawn; here polygon,
			// while the rectangle handler sets AR_FUNCTION_RECTANGLE.
			AreaRemFunctionInt = AR_FUNCTION_POLYGON;
			if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectRemovingAreaWithPolygonToolStripMenuItem_Click end");
		}

		private void selectRemovingAreaWithRectangleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectRemovingAreaWithRectangleToolStripMenuItem_Click");
			setCursor(CrossCursor);			
			Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.nozoku_shikaku_icon.png");
			this.selectRemovingAreaToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap; ;
			// Shares FUNCTION_AREA_REMOVING with the polygon handler; only AreaRemFunctionInt, set
			// after the switch, tells the two apart.
			FunctionInt = FUNCTION_AREA_REMOVING;

           switch (CurrentViewType)
            {
                case ViewType.None:
                    if (FAreaRem == null) FAreaRem = new MeasureRemArea();
                    FAreaRem.View = CurrentViewType;
                    break;
                case ViewType.North:
                    if (FAreaRemN == null) FAreaRemN = new MeasureRemArea();
                    FAreaRemN.View = CurrentViewType;
                    break;
                case ViewType.South:
                    if (FAreaRemS == null) FAreaRemS = new MeasureRemArea();
                    FAreaRemS.View = CurrentViewType;
                    break;
                case ViewType.East:
                    if (FAreaRemE == null) FAreaRemE = new MeasureRemArea();
                    FAreaRemE.View = CurrentViewType;
                    break;
                case ViewType.West:
                    if (FAreaRemW == null) FAreaRemW = new MeasureRemArea();
                    FAreaRemW.View = CurrentViewType;
                    break;
                case ViewType.All:
                    break;
            }

            // Rectangle shape for the next removal area; any removal areas already in the set stay
            // in place.
            AreaRemFunctionInt = AR_FUNCTION_RECTANGLE;
			if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectRemovingAreaWithRectangleToolStripMenuItem_Click end");
		}

		private void selectRemovingAreaWithRegionToolStripMenuItem_Click(object sender, EventArgs e)
		{			
			Stream kijyunStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.Region.png");
			this.selectRemovingAreaToolStripButton.Image = Image.FromStream(kijyunStream) as Bitmap; ;
			// Region mode changes only the icon and FunctionInt: no cursor change, no log, no
			// per-view setup and no repaint, unlike the other removal handlers.
			FunctionInt = Constants.FUNCTION_WALLREGION_ADD1;
		}
		
		private void selectDistanceWithPolygonToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectDistanceWithPolygonToolStripMenuItem_Click");
			setCursor(CrossCursor);
			FunctionInt = FUNCTION_INCLINATION_ANGLE;

			// isPolygon is a form field, so calculateDistanceToolStripMenuItem_Click can later
			// re-enter this same mode; the switch has no ViewType.All case, so that view
			// initialises no line.
			isPolygon = true;
			switch (CurrentViewType)
            {
				case ViewType.None:
					initializeLine(ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, CurrentViewType, isPolygon);
					break;
				case ViewType.North:
					initializeLine(ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, CurrentViewType, isPolygon);
					break;
				case ViewType.South:
					initializeLine(ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, CurrentViewType, isPolygon);
					break;
				case ViewType.East:
					initializeLine(ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, CurrentViewType, isPolygon);
					break;
				case ViewType.West:
					initializeLine(ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, CurrentViewType, isPolygon);
					break;
			}
						
			if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectDistanceWithPolygonToolStripMenuItem_Click end");
		}

		private void selectDistanceWithLinesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- selectDistanceWithLinesToolStripMenuItem_Click");
			setCursor(CrossCursor);
			FunctionInt = FUNCTION_INCLINATION_LENGHT;

			// false selects line mode in initializeLine and is kept in the field so the distance
			// calculation re-enters line selection afterwards.
			isPolygon = false;
			switch (CurrentViewType)
			{
				case ViewType.None:
					initializeLine(ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, CurrentViewType, isPolygon);
					break;
				case ViewType.North:
					initializeLine(ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, CurrentViewType, isPolygon);
					break;
				case ViewType.South:
					initializeLine(ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, CurrentViewType, isPolygon);
					break;
				case ViewType.East:
					initializeLine(ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, CurrentViewType, isPolygon);
					break;
				case ViewType.West:
					initializeLine(ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, CurrentViewType, isPolygon);
					break;
			}

			if (pictureBoxZoom.Visible)
				pictureBoxZoom.Invalidate();
			else
				pictureBoxImage.Invalidate();
			writeLog("-- selectDistanceWithLinesToolStripMenuItem_Click end");
		}
		
		/// <summary>
		/// Computes the real area for one view: the base object gives the reference area, a
		/// formula-based area and a pixel count; the measuring area and the removal areas are
		/// scaled from them; and the result is the measured area minus all removals.
		/// </summary>
		private void calcArea(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
		{
			double areaOutput = 0, gArea = 0;
			try
			{
				setCursor(Cursors.Default);
				// FunctionInt is set before the calculation because showResultDrawing receives it
				// as the mode of the result being shown.
				FunctionInt = 6;
				List<Point> pointInPerspective = null;
				List<Point> areaPointsInPerspective = null;

				// Variable to keep the Perspective coordinates
				if (CurrentMenuType == MenuType.Drawing)
					pointInPerspective = fo.Points;
				else if (CurrentMenuType == MenuType.Photo)
					pointInPerspective = fo.TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);

				// Calling the calculations for the OAL
				fo.CalculateRealArea();
				// Calling the calculations for the GreenArea through the formula
				gArea = fo.CalculateGreenArea(pointInPerspective);
				// The count of the pixels
				int pixelsCount = fo.CalculatePixelsCount(pointInPerspective);

				// Obtaining the coordinates of the area
				if (CurrentMenuType == MenuType.Drawing)
					areaPointsInPerspective = fa.Points;
				else if (CurrentMenuType == MenuType.Photo)
					areaPointsInPerspective = fa.TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);

				// Calculate the area
				fa.CalculateRealArea(fo.AreaValue, gArea, areaPointsInPerspective);

                // The removal set takes the base object's view before its areas are calculated
                // with v.
                aR.View = fo.View;

                // Drawing mode measures removals straight from points; Photo mode first maps them
                // through the perspective matrix and bounds, the same transform used for fo and fa
                // above.
                if (CurrentMenuType == MenuType.Drawing)
				{
					aR.CalculateRealAreaWoPerspectiveCorrection(fo.AreaValue, gArea, pixelsCount, v);
				}
				else if (CurrentMenuType == MenuType.Photo)
				{
					aR.CalculateRealAreaWithPerspectiveCorrection(fo.AreaValue, gArea, pixelsCount, v, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
					
					// Only in Photo mode do active picture regions add to the removal total,
					// scaled from the base area and its pixel count.
					if (r != null && r.RegionList.Count > 0)
					{
						aR.TotalAreaValue += r.CalculateRealAreaOfActivateRegions_PixelsCount( fo.AreaValue, pixelsCount);
					}
				}

				// now get the area with removals deducted
				areaOutput = fa.AreaValue - aR.TotalAreaValue;
				
				// Example: fa.AreaValue 50 and aR.TotalAreaValue 12 give areaOutput 38; aR.Overlap
				// is passed along so the display can show whether removals overlapped.
				showResultDrawing(areaOutput, FunctionInt, aR.Overlap, ref fo, ref fa, ref aR, ref fll, ref r, v);
			}
			catch (IndexOutOfRangeException err)
			{
				// Only index errors are caught: a message is shown, the stack is logged and the
				// method returns early, so FunctionInt stays 6 and the menus are not moved to the
				// calculated state; other exceptions reach the caller.
				System.Windows.Forms.MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
				writeLog("Error in calcAreaToolStripMenuItem_Click " + err.Message);
				writeLog(err.StackTrace);
				return;
			}			
			// Reached only after success: the form leaves calculation mode and the menus switch to
			// the post-calculation state.
			FunctionInt = FUNCTION_NOTHING;
			pictureBoxImage.Invalidate();
			AreaCalculation_MenuOptionsStatus();
			writeLog("-- Area Results: " + areaOutput.ToString() + " ㎡");
        }

		private void calculateAreaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- calculateAreaToolStripMenuItem_Click");
			setTabButtonMenuEnabled(false);

			// -2 means no stored measurement is selected; otherwise that result is passed to
			// showMeasurementResult with false before the new calculation, and the selection is
			// cleared.
			if (selectedMeasureIndex != -2)
			{
				showMeasurementResult(selectedMeasureIndex, false);
				selectedMeasureIndex = -2;
			}

			switch (CurrentViewType)
			{
				case ViewType.None:
					calcArea(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
					break;
				case ViewType.North:
					calcArea(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
					break;
				case ViewType.South:
					calcArea(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
					break;
				case ViewType.East:
					calcArea(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
					break;
				case ViewType.West:
					calcArea(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
					break;
				case ViewType.All:
					break;
			}

			// Declaration and save are enabled after the switch whatever happened inside it,
			// including an early return from calcArea or ViewType.All.
			declarationToolStripMenuItem.Enabled = true;
			saveDetailToolStripMenuItem.Enabled = true;

			// Calling the button handler puts the form straight back into area selection for the
			// next measurement.
			selectMeasuringAreaToolStripButton_Click(sender, e);
		}

		private void calcDistance(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
		{
			double distOutput = 0;
			try
			{
				setCursor(Cursors.Default);
				// As in calcArea, FunctionInt is set first because showResultDrawing takes it as
				// the result mode; distance passes false for overlap.
				FunctionInt = 7;
				distOutput = getTotalLength(fo, fll);
				showResultDrawing(distOutput, FunctionInt, false, ref fo, ref fa, ref aR, ref fll, ref r, v);
			}
			catch (IndexOutOfRangeException err)
			{
				System.Windows.Forms.MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
				writeLog("Error in calcDistanceToolStripMenuItem_Click " + err.Message);
				writeLog(err.StackTrace);
				return;
			}
			FunctionInt = FUNCTION_NOTHING;
			pictureBoxImage.Invalidate();
			DistanceCalculation_MenuOptionsStatus();
			// The "F" format writes the distance in fixed-point form with the culture's default
			// number of decimal places.
			writeLog("-- Drawing Distance Results: " + distOutput.ToString("F") + " m");
        }

		/// <summary>
		/// Calculates the Total length of the Distance
		/// </summary>
		/// <param name="fo"></param>
		/// <param name="fll"></param>
		/// <returns></returns>
		private double getTotalLength(MeasureObject fo, MeasureLineList fll)
		{
			// Drawing mode measures from raw points; Photo mode maps through TMatrix_OrigToPersp
			// and the minimum bounds, so the perspective matrix must already exist. Whichever
			// branch runs, the value returned is the list's last distance.
			if (CurrentMenuType == MenuType.Drawing)
				fll.CalculateDistanceWoPerspectiveCorrection(fo);
			else if (CurrentMenuType == MenuType.Photo)
				fll.CalculateDistance(fo, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
			return fll.GetLastDistance();
		}

		private void calculateDistanceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- calcDrawingDistanceToolStripMenuItem_Click");
			setTabButtonMenuEnabled(false);

			// Clears any selected stored measurement exactly as the area command does before
			// calculating.
			if (selectedMeasureIndex != -2)
			{
				showMeasurementResult(selectedMeasureIndex, false);
				selectedMeasureIndex = -2;
			}

			switch (CurrentViewType)
			{
				case ViewType.None:
					calcDistance(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
					break;
				case ViewType.North:
					calcDistance(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
					break;
				case ViewType.South:
					calcDistance(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
					break;
				case ViewType.East:
					calcDistance(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
					break;
				case ViewType.West:
					calcDistance(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
					break;
				case ViewType.All:
					break;
			}

			declarationToolStripMenuItem.Enabled = true;
			saveDetailToolStripMenuItem.Enabled = true;

			// isPolygon was stored by whichever distance mode was last chosen, so the form returns
			// to that same mode ready for the next line.
			if (isPolygon)
				selectDistanceWithPolygonToolStripMenuItem_Click(sender, e);
			else
				selectDistanceWithLinesToolStripMenuItem_Click(sender, e);
		}        
    }
}
