/*
 * Handles mouse input and painting for two picture boxes: the main image box and the zoomed box.
 * Each event handler looks at CurrentViewType, picks that view's set of measurement figures (one
 * for no view and one per compass direction), and passes them by reference to one shared worker
 * method. The shared PRegions goes with every view. On a click in the zoom box, the active
 * FunctionInt decides which figure is built or edited. Mouse-down in the zoom box also starts
 * hand-cursor panning on the middle button. The paint methods draw the same figure sets, in the
 * same fixed order, onto either box.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace TORDAFEN
{
	public partial class StandardForm : Form
	{
		/// <summary>
		/// Routes a mouse-up on the main image to the figure set of the current view. Clicks that
		/// map outside the image are ignored.
		/// </summary>
		private void pictureBoxImage_MouseUp(object sender, MouseEventArgs e)
		{
			// The bounds check below runs in image pixels, not control pixels, so it still holds
			// when the box scales or offsets its image.
			Point imagePoint = pictureBoxImage.TranslatePointToImageCoordinates(e.Location);
			// Pixels run from 0 to Width - 1 and Height - 1.
			if (pictureBoxImage.Image != null && imagePoint.X >= 0 && imagePoint.X < pictureBoxImage.Image.Width && imagePoint.Y >= 0 && imagePoint.Y < pictureBoxImage.Image.Height)
			{
				// The four compass views each pass their own figure fields. All views, including
				// None, share the single PRegions.
				switch (CurrentViewType)
				{
					case ViewType.None:
						pictureBoxImage_ProcessMouseUp_OALR(
							sender, e,
							ref FObject,
							ref FArea,
							ref FAreaRem,
							ref FLineList,
							ref PRegions);
						break;
					case ViewType.North:
						pictureBoxImage_ProcessMouseUp_OALR(
							sender, e,
							ref FObjectN,
							ref FAreaN,
							ref FAreaRemN,
							ref FLineListN,
							ref PRegions);
						break;
					case ViewType.East:
						pictureBoxImage_ProcessMouseUp_OALR(
							sender, e,
							ref FObjectE,
							ref FAreaE,
							ref FAreaRemE,
							ref FLineListE,
							ref PRegions);
						break;
					case ViewType.South:
						pictureBoxImage_ProcessMouseUp_OALR(
							sender, e,
							ref FObjectS,
							ref FAreaS,
							ref FAreaRemS,
							ref FLineListS,
							ref PRegions);
						break;
					case ViewType.West:
						pictureBoxImage_ProcessMouseUp_OALR(
							sender, e,
							ref FObjectW,
							ref FAreaW,
							ref FAreaRemW,
							ref FLineListW,
							ref PRegions);
						break;
					// In the All view the worker gets fresh null locals. Anything it assigns
					// through those refs stays in these locals and is lost once the case ends.
					case ViewType.All:
						MeasureObject iFObjectProyAll = null;
						MeasureArea iFAreaAll = null;
						MeasureRemArea iFAreaRemAll = null;
						MeasureLineList iFLineListAll = null;
						PictureRegions iPRegionsAll = null;
						this.pictureBoxImage_ProcessMouseUp_OALR(sender, e, ref iFObjectProyAll, ref iFAreaAll, ref iFAreaRemAll, ref iFLineListAll, ref iPRegionsAll);
						break;
				}
			}
		}

		/// <summary>
		/// Draws one view's figures in back-to-front order: the shown building parts first, then
		/// the projected object, object, area, removed areas, lines and active regions, and
		/// ViewFrame last so it lies on top. Each layer is skipped when it is null or has no points
		/// or members. Regions get the perspective-to-original matrix and the perspective minimum
		/// offsets, because they are stored in perspective coordinates.
		/// </summary>
		private void paintImage(Graphics g, MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLineList fll, PictureRegions r, ViewType v)
		{
			if (PartList != null)
			{
				foreach (BuildingPartObject part in PartList)
				{
					if (part.isDisplay) part.Paint(g, v);
				}
			}

			if (foP != null && foP.Points.Count > 0)
				foP.Paint(g, v);

			if (fo != null && fo.Points.Count > 0)
				fo.Paint(g, v);

			if (fa != null && fa.Points.Count > 0)
				fa.Paint(g, v);

			if (aR != null && aR.AreaList.Count > 0)
				aR.Paint(g, v);

			if (fll != null && fll.FigureList.Count > 0)
				fll.Paint(g, v);

			// A region set with an empty RegionList is skipped here, the same as a null one.
			if (r != null && r.RegionList.Count > 0)
				r.PaintActiveRegions_Inside(g, TMatrix_PerspToOrig, MinX_PerspPicture, MinY_PerspPicture);

			if (ViewFrame != null)
				ViewFrame.PaintExtended(g, pictureBoxImage);
		}

		/// <summary>
		/// Picks the figure set for the current view. Unlike the mouse-up handler, it also passes
		/// the projected object (FObjectProy…).
		/// </summary>
		private void pictureBoxImage_Paint(object sender, PaintEventArgs e)
		{
			switch (CurrentViewType)
			{
				case ViewType.None:
					paintImage(e.Graphics, FObjectProy, FObject, FArea, FAreaRem, FLineList, PRegions, CurrentViewType);
					break;
				case ViewType.North:
					paintImage(e.Graphics, FObjectProyN, FObjectN, FAreaN, FAreaRemN, FLineListN, PRegions, CurrentViewType);
					break;
				case ViewType.South:
					paintImage(e.Graphics, FObjectProyS, FObjectS, FAreaS, FAreaRemS, FLineListS, PRegions, CurrentViewType);
					break;
				case ViewType.East:
					paintImage(e.Graphics, FObjectProyE, FObjectE, FAreaE, FAreaRemE, FLineListE, PRegions, CurrentViewType);
					break;
				case ViewType.West:
					paintImage(e.Graphics, FObjectProyW, FObjectW, FAreaW, FAreaRemW, FLineListW, PRegions, CurrentViewType);
					break;
				// With every figure argument null, the All view draws only the shown building
				// parts and the view frame. The same null local is passed for both the projected
				// object and the object.
				case ViewType.All:
					MeasureObject FObjectProyAll = null;
					MeasureArea FAreaAll = null;
					MeasureRemArea FAreaRemAll = null;
					MeasureLineList FLineListAll = null;
					PictureRegions PRegionsAll= null;
					paintImage(e.Graphics, FObjectProyAll, FObjectProyAll, FAreaAll, FAreaRemAll, FLineListAll, PRegionsAll, CurrentViewType);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Applies one zoom-box click to the figures of one view. All arguments are ref, so a
		/// figure set to null or a bitmap replaced here changes the caller's per-view field. Click
		/// positions are mapped to original-image coordinates with TMatrix_ZoomToOrigPoints.
		/// Holding Shift picks the "WithAlign" variant of each add. Clicks near an existing point
		/// (IsCursorNearOfPoints) are left to the point-drag logic and are not taken as new points.
		/// </summary>
		private void pictureBoxZoom_ProcessMouseClick_OALR(
			object sender, MouseEventArgs e,
			ref Bitmap thePicture,
			ref MeasureObject fo,
			ref MeasureArea fa,
			ref MeasureRemArea aR,
			ref MeasureLineList fll,
			ref PictureRegions r)
		{
			switch (FunctionInt)
			{
				case FUNCTION_RECTANGLE_SELECTION:
					// Only four-point polygon objects are built by clicks. Rectangle objects are
					// started in the mouse-down worker.
					if (fo is MeasureObjectPolygon4 && !IsCursorNearOfPoints)
					{
						if (!fo.Completed)
						{
							if (Control.ModifierKeys == Keys.Shift)
							{
								fo.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								((MeasureObjectPolygon4)fo).ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							}
							else
							{
								fo.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								((MeasureObjectPolygon4)fo).ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							}
							pictureBoxZoom.Invalidate();
							writeLog("--Click Object Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
						}
						// This check runs after the point is added, so the click that completes
						// the polygon opens the dimension dialog at once.
						if (fo.Completed && !fo.HasDimentions)
						{
							// The rotate controls are turned off before the dialog opens. Neither
							// dialog branch below turns them back on.
							rotateToolStripMenuItem.Enabled = false;
							rotateByLineToolStripButton.Enabled = false;
							rotateFreeToolStripButton.Enabled = false;
							DimensionForm DF = new DimensionForm();
							DF.Fig = fo;
							// The dialog is placed from the figure's position in the zoom box,
							// which is why the original-to-zoom matrix is passed.
							DF.DesktopLocation = Utils.DimentionFormLocation_Zoom(panelZoom, pictureBoxZoom, fo, DF.Width, DF.Height, TMatrix_OrigToZoomPoints);
							DialogResult dialog = DF.ShowDialog();
							switch (dialog)
							{
								case DialogResult.OK:
									writeLog("--Click(Zoom) Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
									ObjectSelection_MenuOptionsStatus();

									#region Calculate perspective
									// The perspective matrix must be built from fo before the
									// perspective image, and both happen only in the Photo menu.
									if (CurrentMenuType == MenuType.Photo)
									{
										CalculatePerspective_Matrix(fo);
										CalculatePerspective_Image(fo);
										ShowPerspectivePictureBox(true);
									}
									#endregion

									textBoxBaseW.Text = fo.Width.ToString();
									textBoxBaseH.Text = fo.Height.ToString();
									scaleChange.Enabled = true;
									setCursor(Cursors.Default);
									ObjectSelection_MenuOptionsStatus();
									break;
								// A cancel wipes the object's points and nulls the caller's field
								// through ref. Any other dialog result leaves the completed object
								// as it is.
								case DialogResult.Cancel:
									writeLog("--Click(Zoom) Width and Height dimentions cancelled");
									fo.DeletteAll();
									fo = null;
									this.FunctionInt = FUNCTION_NOTHING;
									this.pictureBoxZoom.Invalidate();
									break;
							}
						}
					}
					break;
				case FUNCTION_AREA_SELECTION:
					if (fa is MeasureAreaPolygon && !IsCursorNearOfPoints)
					{
						// A click on an already completed area throws it away and starts a new
						// one. Because the points were just cleared, a right-click on that same
						// click adds a point instead of completing.
						if (fa.Completed)
							fa.DeletteAll();
						// A right-click completes the polygon, but only once it has at least one
						// point. With no points, a right-click falls through and adds a point.
						if (fa.Points.Count > 0 && e.Button == MouseButtons.Right)
							fa.Complete();
						else if (Control.ModifierKeys == Keys.Shift)
							fa.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							fa.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						if (fa.Completed)
						{
							AreaSelection_MenuOptionsStatus();
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
						pictureBoxZoom.Invalidate();
						writeLog("--Click(Zoom) Area Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					}
					break;
				case FUNCTION_AREA_REMOVING:
					// Polygon removal areas are drawn only inside the selected area fa: a click
					// outside fa is ignored completely, with no log entry.
					if (AreaRemFunctionInt == AR_FUNCTION_POLYGON && !IsCursorNearOfPoints && fa.IsPointInsideAreaFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints))
					{
						MeasureArea lastArea = aR.GetLastArea();
						// A new polygon sub-area is opened when there is none yet or the last one
						// is finished. The removal set is then marked incomplete and takes fa's
						// view.
						if (lastArea == null || lastArea.Completed)
						{
							aR.AddArea(new MeasureAreaPolygon(AreaRemColor));
							aR.Completed = false;
							aR.View = fa.View;
						}
						MeasureArea suarea = aR.GetLastArea();
						if (suarea is MeasureAreaPolygon)
						{
							if (!suarea.Completed)
							{
								// A right-click with points completes the sub-area. Otherwise the
								// click is added through the "InsideArea" variants, which get fa
								// as the bounding area.
								if (suarea.Points.Count > 0 && e.Button == MouseButtons.Right)
								{
									suarea.Complete();
									AreaRemSelectionEnd_MenuOptionsStatus();
								}
								else
								{
									if (Control.ModifierKeys == Keys.Shift)
										suarea.AddPointInsideAreaFromZoomWithAlign(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
									else
										suarea.AddPointInsideAreaFromZoom(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
									AreaRemSelectionBegin_MenuOptionsStatus();
								}
								pictureBoxZoom.Invalidate();
							}
							// The removal set's completion always mirrors its newest sub-area, so
							// one open polygon marks the whole set as incomplete.
							aR.Completed = suarea.Completed;
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
						writeLog("--Click(Zoom) AreaRem Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					}
					break;
				case FUNCTION_INCLINATION_LENGHT:
					if (!IsCursorNearOfPoints)
					{
						// Length and angle measuring follow the same pattern. Each works on the
						// last line in fll and starts a new one when there is none or the last is
						// finished. This case creates segmented lines, and the angle case below
						// creates polylines.
						MeasureLine flast = fll.GetLastFigure();
						if (flast == null || flast.Completed)
						{
							fll.AddFigure(new MeasureSegmentedLine(this.LineColor));
							flast = fll.GetLastFigure();
						}
						if (!flast.Completed)
						{
							// Every click adds a point until a right-click on a line with points
							// completes it.
							if (flast.Points.Count > 0 && e.Button == MouseButtons.Right)
								flast.Complete();
							else if (Control.ModifierKeys == Keys.Shift)
								flast.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							else
								flast.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							pictureBoxZoom.Invalidate();
						}
						if (flast.Completed)
						{
							LineSelection_MenuOptionsStatus();
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
						writeLog("--Click(Zoom) Line Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					}
					break;
				case FUNCTION_INCLINATION_ANGLE:
					if (!IsCursorNearOfPoints)
					{
						// Same flow as the length case, but a new figure here is a
						// MeasurePolyLine.
						MeasureLine lastFigure = fll.GetLastFigure();
						if (lastFigure == null || lastFigure.Completed)
						{
							fll.AddFigure(new MeasurePolyLine(this.LineColor));
							lastFigure = fll.GetLastFigure();
						}
						if (!lastFigure.Completed)
						{
							if (lastFigure.Points.Count > 0 && e.Button == MouseButtons.Right)
								lastFigure.Complete();
							else if (Control.ModifierKeys == Keys.Shift)
								lastFigure.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							else
								lastFigure.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							pictureBoxZoom.Invalidate();
						}
						if (lastFigure.Completed)
						{
							LineSelection_MenuOptionsStatus();
							if (panelPerspective.Visible) ShowPerspectivePictureBox(false);
						}
						writeLog("--Click(Zoom) Line Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					}
					break;
				case FUNCTION_ROTATE_PICTURE_BY_LINE:
					if (!IsCursorNearOfPoints)
					{
						// There is no null check here: this mode expects fll to already hold a
						// line, created before this mode is entered.
						MeasureLine lastMeasureLine = fll.GetLastFigure();
						if (!lastMeasureLine.Completed)
						{
							// The line is held to two points. A right-click after one point adds
							// the clicked point as the second one and completes. Once two points
							// exist, any click completes. For example, left-click at A, then
							// right-click at B gives the completed line A–B.
							if (lastMeasureLine.Points.Count > 0 && e.Button == MouseButtons.Right)
							{
								if (lastMeasureLine.Points.Count == 1)
								{
									if (Control.ModifierKeys == Keys.Shift)
										lastMeasureLine.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
									else
										lastMeasureLine.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								}
								lastMeasureLine.Complete();
							}
							else if (lastMeasureLine.Points.Count == 2)
								lastMeasureLine.Complete();
							else if (Control.ModifierKeys == Keys.Shift)
								lastMeasureLine.AddPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							else
								lastMeasureLine.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							pictureBoxZoom.Invalidate();
						}
						// When the rotation line is done, the view's bitmap (thePicture, a ref to
						// the per-view field) is disposed and replaced with a copy of
						// ActualPicture. The main box is then shown ActualPicture itself.
						if (lastMeasureLine.Completed)
						{
							thePicture?.Dispose();
							thePicture = new Bitmap(ActualPicture);
							pictureBoxImage.Image = ActualPicture;
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
						writeLog("--Click(Zoom) Line Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					}
					break;
				case Constants.FUNCTION_WALLREGION_ADD1:
					// The click is mapped zoom → original → perspective (with the perspective
					// minimum offsets). When IsBigPersp is set, it is then scaled down to the
					// small perspective, because region lookups below use small-perspective
					// coordinates.
					Point pZoomToOrig = Utils.TransformPoint_ZoomToOrig(new Point(e.X, e.Y), TMatrix_ZoomToOrigPoints);
					// Without Ctrl the selection is single: every region is turned off, then the
					// one under the point is turned on.
					if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
					{
						r.DesactivateAllRegions();
						Point pOrigToPersp_Mine = Utils.TransformPointWithMatrix_Min(pZoomToOrig, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
						Point pPerspToOrigMine_Small = new Point();
						if (IsBigPersp)
							pPerspToOrigMine_Small = Utils.TransformPointWithMatrix(pOrigToPersp_Mine, TMatrix_BigToSmallPersp);
						else
							pPerspToOrigMine_Small = pOrigToPersp_Mine;
						r.ActivateRegionByPoint(pPerspToOrigMine_Small);
					}
					else
					{
						Point pOrigToPersp_Mine = Utils.TransformPointWithMatrix_Min(pZoomToOrig, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
						Point pPerspToOrigMine_Small = new Point();

						if (IsBigPersp)
							pPerspToOrigMine_Small = Utils.TransformPointWithMatrix(pOrigToPersp_Mine, TMatrix_BigToSmallPersp);
						else
							pPerspToOrigMine_Small = pOrigToPersp_Mine;

						// With Ctrl the region under the point is toggled. A return of -1 means no
						// active region contains the point, so one is turned on there. Any other
						// value is the index of the active region to turn off.
						int iRegionActiveToDeactivate = r.IsActivateRegionByPoint(pPerspToOrigMine_Small);
						if (iRegionActiveToDeactivate == -1)
							r.ActivateRegionByPoint(pPerspToOrigMine_Small);
						else
							r.DesactivateOneRegion(iRegionActiveToDeactivate);
					}
					pictureBoxZoom.Invalidate();
					if (panelPerspective.Visible)
						ShowPerspectivePictureBox(false);
					writeLog("--Click(Zoom) Region Point (Zoom): " + e.X.ToString() + " , " + e.Y.ToString());
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Bounds are checked against the zoom image's size with &lt;=, so a click exactly on the
		/// right or bottom edge still passes. The All view has no case, so clicks made in it do
		/// nothing.
		/// </summary>
		private void pictureBoxZoom_MouseClick(object sender, MouseEventArgs e)
		{
			if (pictureBoxZoom.Image != null && e.X <= pictureBoxZoom.Image.Width && e.Y <= pictureBoxZoom.Image.Height)
			{
				switch (CurrentViewType)
				{
					case ViewType.None:
						pictureBoxZoom_ProcessMouseClick_OALR(
							sender, e,
							ref SinglePicture,
							ref FObject,
							ref FArea,
							ref FAreaRem,
							ref FLineList,
							ref PRegions);
						break;
					case ViewType.North:
						pictureBoxZoom_ProcessMouseClick_OALR(
							sender, e,
							ref NorthPicture,
							ref FObjectN,
							ref FAreaN,
							ref FAreaRemN,
							ref FLineListN,
							ref PRegions);
						break;
					case ViewType.South:
						pictureBoxZoom_ProcessMouseClick_OALR(
							sender, e,
							ref SouthPicture,
							ref FObjectS,
							ref FAreaS,
							ref FAreaRemS,
							ref FLineListS,
							ref PRegions);
						break;
					case ViewType.East:
						pictureBoxZoom_ProcessMouseClick_OALR(
							sender, e,
							ref EastPicture,
							ref FObjectE,
							ref FAreaE,
							ref FAreaRemE,
							ref FLineListE,
							ref PRegions);
						break;
					case ViewType.West:
						pictureBoxZoom_ProcessMouseClick_OALR(
							sender, e,
							ref WestPicture,
							ref FObjectW,
							ref FAreaW,
							ref FAreaRemW,
							ref FLineListW,
							ref PRegions);
						break;
				}
			}
		}

		/// <summary>
		/// Draws one view's figures onto the zoom box in the same layer order as paintImage,
		/// mapping original coordinates through TMatrix_OrigToZoomPoints. Regions also need the
		/// perspective-to-original matrix and, when IsBigPersp is set, the small-to-big perspective
		/// matrix. The free-rotation overlay is drawn last, on top of every figure.
		/// </summary>
		private void pictureBoxZoom_Paint(object sender, PaintEventArgs e, MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLineList fll, PictureRegions r, ViewType v)
		{
			if (PartList != null)
			{
				foreach (BuildingPartObject build in PartList)
				{
					if (build.isDisplay) build.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);
				}
			}

			if (foP != null && foP.Points.Count > 0)
				foP.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);

			if (fo != null && fo.Points.Count > 0)
				fo.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);

			if (fa != null && fa.Points.Count > 0)
				fa.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);

			if (aR != null && aR.AreaList.Count > 0)
				aR.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);

			if (fll != null && fll.FigureList.Count > 0)
				fll.ZoomPaintInView(e.Graphics, TMatrix_OrigToZoomPoints, v);

			if (r != null && r.RegionList.Count > 0)
				r.ZoomPaintActiveRegions_Inside(
					e.Graphics,
					TMatrix_PerspToOrig, TMatrix_OrigToZoomPoints,
					MinX_PerspPicture, MinY_PerspPicture,
					IsBigPersp, TMatrix_SmallToBigPersp);

			if (FunctionInt == FUNCTION_ROTATE_PICTURE_FREE)
			{
				using Pen penRotate = new Pen(Color.DarkOrchid);
				using SolidBrush brushRotate = new SolidBrush(Color.DarkOrchid);
				// The reference point is a filled 4×4 dot, and the new point is an 8×8 ring, each
				// centred on its point, joined by a line.
				e.Graphics.FillEllipse(brushRotate,
					new Rectangle(RefPointToRotate.X - 2, RefPointToRotate.Y - 2, 4, 4));
				e.Graphics.DrawEllipse(penRotate,
					new Rectangle(NewPointToRotate.X - 4, NewPointToRotate.Y - 4, 8, 8));
				e.Graphics.DrawLine(penRotate, RefPointToRotate, NewPointToRotate);
				// The L-shaped guide is inset 40 px from the box's left, bottom, right and top
				// edges: the bottom leg runs left to right, and the right leg runs up from the
				// bottom-right corner.
				Point pLeftDown = new Point(40, pictureBoxZoom.Height - 40);
				Point pRightDown = new Point(pictureBoxZoom.Width - 40, pictureBoxZoom.Height - 40);
				Point pRightUp = new Point(pictureBoxZoom.Width - 40, 40);
				e.Graphics.DrawLine(penRotate, pLeftDown, pRightDown);
				e.Graphics.DrawLine(penRotate, pRightUp, pRightDown);
				Point[] puntos = new Point[3];
				// Each arrowhead is a filled triangle 15 px long and 20 px wide. This one points
				// left at the bottom leg's left end, and the next one points up at the right leg's
				// top end.
				puntos[0] = new Point(pLeftDown.X + 15, pLeftDown.Y - 10);
				puntos[1] = new Point(pLeftDown.X, pLeftDown.Y);
				puntos[2] = new Point(pLeftDown.X + 15, pLeftDown.Y + 10);
				e.Graphics.FillPolygon(brushRotate, puntos);
				puntos[0] = new Point(pRightUp.X - 10, pRightUp.Y + 15);
				puntos[1] = new Point(pRightUp.X, pRightUp.Y);
				puntos[2] = new Point(pRightUp.X + 10, pRightUp.Y + 15);
				e.Graphics.FillPolygon(brushRotate, puntos);
			}
		}

		/// <summary>
		/// Paint dispatcher for the zoom box. In the All view every figure argument is null, so
		/// only building parts and, when active, the rotation overlay are drawn.
		/// </summary>
		private void pictureBoxZoom_Paint(object sender, PaintEventArgs e)
		{
			switch (this.CurrentViewType)
			{
				case ViewType.None:
					this.pictureBoxZoom_Paint(sender, e, this.FObjectProy, this.FObject, this.FArea, this.FAreaRem, this.FLineList, this.PRegions, this.CurrentViewType);
					break;
				case ViewType.North:
					this.pictureBoxZoom_Paint(sender, e, this.FObjectProyN, this.FObjectN, this.FAreaN, this.FAreaRemN, this.FLineListN, this.PRegions, this.CurrentViewType);
					break;
				case ViewType.South:
					this.pictureBoxZoom_Paint(sender, e, this.FObjectProyS, this.FObjectS, this.FAreaS, this.FAreaRemS, this.FLineListS, this.PRegions, this.CurrentViewType);
					break;
				case ViewType.East:
					this.pictureBoxZoom_Paint(sender, e, this.FObjectProyE, this.FObjectE, this.FAreaE, this.FAreaRemE, this.FLineListE, this.PRegions, this.CurrentViewType);
					break;
				case ViewType.West:
					this.pictureBoxZoom_Paint(sender, e, this.FObjectProyW, this.FObjectW, this.FAreaW, this.FAreaRemW, this.FLineListW, this.PRegions, this.CurrentViewType);
					break;
				case ViewType.All:
					MeasureObject iFObjectProyAll = null;
					MeasureArea iFAreaAll = null;
					MeasureRemArea iFAreaRemAll = null;
					MeasureLineList iFLineListAll = null;
					PictureRegions iPRegionsAll = null;
					this.pictureBoxZoom_Paint(sender, e, iFObjectProyAll, iFObjectProyAll, iFAreaAll, iFAreaRemAll, iFLineListAll, iPRegionsAll, this.CurrentViewType);
					break;
			}
		}

		/// <summary>
		/// Starts press-based actions in the zoom box for one view's figures. Any button other than
		/// the middle one either continues an active pan or starts the action for the current
		/// FunctionInt. The middle button can switch hand-cursor panning on.
		/// </summary>
		private void pictureBoxZoom_ProcessMouseDown_OALR(
	object sender, MouseEventArgs e,
	ref Bitmap thePicture,
	ref MeasureObject foP,
	ref MeasureObject fo,
	ref MeasureArea fa,
	ref MeasureRemArea aR,
	ref MeasureLineList fll,
	ref PictureRegions r)
		{
			if (e.Button != MouseButtons.Middle)
			{
				// While hand mode is on, a press only records the start point and both scroll
				// values for the pan, and returns before any tool sees the press.
				if (this.HandCursor_IsActive)
				{
					this.HandCursor_IPoint = new Point(e.X, e.Y);
					this.HandCursor_hScrollIValue = this.hScrollBar1.Value;
					this.HandCursor_vScrollIValue = this.vScrollBar1.Value;
					this.HandCursor_IsMoving = true;
					return;
				}
				switch (this.FunctionInt)
				{
					case FUNCTION_ROTATE_PICTURE_FREE:
						// Free rotation starts only after it has been turned on.
						// OptionsBeforeRotation gets every figure by ref before Rotating is set.
						if (!this.RotateActived)
							break;
						this.OptionsBeforeRotation(ref foP, ref fo, ref fa, ref aR, ref fll, ref r);
						this.Rotating = true;
						break;
					case FUNCTION_VIEW_RECTANGLE:
						// The view frame starts only on a left press away from existing points,
						// and only when a frame object exists.
						if (this.IsCursorNearOfPoints || e.Button != MouseButtons.Left || this.ViewFrame == null)
							break;
						this.ViewFrame.IsPainting = true;
						this.ViewFrame.AddPoint(e.X, e.Y);
						break;
					case FUNCTION_RECTANGLE_SELECTION:
						// A press near a point of a four-point polygon starts dragging that point.
						// Only rectangle objects go further.
						if (fo is MeasureObjectPolygon4 && this.IsCursorNearOfPoints)
							fo.IsChangePosOfPoint = true;
						if (!(fo is MeasureObjectRectangle))
							break;
						if (!this.IsCursorNearOfPoints)
						{
							// A completed rectangle is not restarted by pressing away from its
							// points. An open one gets its anchor point and is marked complete on
							// this press, with IsPainting set.
							if (fo.Completed)
								break;
							((MeasureObjectRectangle)fo).IsPainting = true;
							fo.AddPointFromZoom(e.X, e.Y, this.TMatrix_ZoomToOrigPoints);
							fo.Complete();
							this.pictureBoxZoom.Invalidate();
							break;
						}
						fo.IsChangePosOfPoint = true;
						break;
					case FUNCTION_AREA_SELECTION:
						if (fa is MeasureAreaPolygon && this.IsCursorNearOfPoints)
							fa.IsChangePosOfPoint = true;
						if (!(fa is MeasureAreaRectangle))
							break;
						if (!this.IsCursorNearOfPoints)
						{
							// Unlike the object rectangle, a press away from the points always
							// throws the previous rectangle area away and starts a new one.
							fa.DeletteAll();
							((MeasureAreaRectangle)fa).IsPainting = true;
							fa.AddPointFromZoom(e.X, e.Y, this.TMatrix_ZoomToOrigPoints);
							fa.Complete();
							this.pictureBoxZoom.Invalidate();
							break;
						}
						fa.IsChangePosOfPoint = true;
						break;
					case FUNCTION_AREA_REMOVING:
						// Presses outside the selected area fa are ignored for removal, including
						// drags of removal points.
						if (!fa.IsPointInsideAreaFromZoom(e.X, e.Y, this.TMatrix_ZoomToOrigPoints))
							break;
						MeasureArea lastArea;
						if (this.IsCursorNearOfPoints)
							aR.IsChangePosOfPoint = true;
						// Only rectangle removal is started on mouse-down. Polygon removal is
						// built by clicks in the click worker.
						if (this.AreaRemFunctionInt != AR_FUNCTION_RECTANGLE)
							break;
						if (!this.IsCursorNearOfPoints)
						{
							// Each press adds a new rectangle sub-area to the removal set, so
							// earlier rectangles are kept.
							aR.Completed = false;
							aR.AddArea(new MeasureAreaRectangle(this.AreaRemColor));
							lastArea = aR.GetLastArea();
							((MeasureAreaRectangle)lastArea).IsPainting = true;
							lastArea.AddPointInsideAreaFromZoom(e.X, e.Y, fa, this.TMatrix_ZoomToOrigPoints);
							lastArea.Complete();
							this.AreaRemSelectionBegin_MenuOptionsStatus();
							this.pictureBoxZoom.Invalidate();
							break;
						}
						break;
					case FUNCTION_INCLINATION_LENGHT:
						// For both line tools a press only starts dragging an existing point. New
						// points come from clicks.
						if (!this.IsCursorNearOfPoints)
							break;
						fll.IsChangePosOfPoint = true;
						break;
					case FUNCTION_INCLINATION_ANGLE:
						if (!this.IsCursorNearOfPoints)
							break;
						fll.IsChangePosOfPoint = true;
						break;
					default:
						this.pictureBoxZoom.Focus();
						break;
				}
			}
			else if (!this.HandCursor_IsActive && (!ArePointsInSelectedTool(foP, fo, fa, aR, fll) || this.IsCompletedTheSelectedTool(foP, fo, fa, aR, fll)))
			{
				this.Prev_Cursor = this.pictureBoxZoom.Cursor;
				this.pictureBoxZoom.Cursor = Utils.CreateHandCursorFromResource("TORDAFEN.Resources.HandCursor.png");
				this.HandCursor_IsActive = true;
				this.toolStripButtonHand.Checked = true;
				this.HandCursor_IPoint = new Point(e.X, e.Y);
				this.HandCursor_hScrollIValue = this.hScrollBar1.Value;
				this.HandCursor_vScrollIValue = this.vScrollBar1.Value;
				this.HandCursor_IsMoving = true;
			}
		}

		/// <summary>
		/// Focus is taken before the bounds check, so the zoom box gets keyboard input even when
		/// the press falls outside the image.
		/// </summary>
		private void pictureBoxZoom_MouseDown(object sender, MouseEventArgs e)
		{
			this.pictureBoxZoom.Focus();
			if (this.pictureBoxZoom.Image != null && e.X <= this.pictureBoxZoom.Image.Width && e.Y <= this.pictureBoxZoom.Image.Height)
			{
				switch (this.CurrentViewType)
				{
					case ViewType.None:
						this.pictureBoxZoom_ProcessMouseDown_OALR(
							sender, e,
							ref this.SinglePicture,
							ref this.FObjectProy,
							ref this.FObject,
							ref this.FArea,
							ref this.FAreaRem,
							ref this.FLineList,
							ref this.PRegions);
						break;
					case ViewType.North:
						this.pictureBoxZoom_ProcessMouseDown_OALR(
							sender, e,
							ref this.NorthPicture,
							ref this.FObjectProyN,
							ref this.FObjectN,
							ref this.FAreaN,
							ref this.FAreaRemN,
							ref this.FLineListN,
							ref this.PRegions);
						break;
					case ViewType.South:
						this.pictureBoxZoom_ProcessMouseDown_OALR(
							sender, e,
							ref this.SouthPicture,
							ref this.FObjectProyS,
							ref this.FObjectS,
							ref this.FAreaS,
							ref this.FAreaRemS,
							ref this.FLineListS,
							ref this.PRegions);
						break;
					case ViewType.East:
						this.pictureBoxZoom_ProcessMouseDown_OALR(
							sender, e,
							ref this.EastPicture,
							ref this.FObjectProyE,
							ref this.FObjectE,
							ref this.FAreaE,
							ref this.FAreaRemE,
							ref this.FLineListE,
							ref this.PRegions);
						break;
					case ViewType.West:
						this.pictureBoxZoom_ProcessMouseDown_OALR(
							sender, e,
							ref this.WestPicture,
							ref this.FObjectProyW,
							ref this.FObjectW,
							ref this.FAreaW,
							ref this.FAreaRemW,
							ref this.FLineListW,
							ref this.PRegions);
						break;
					// The All view passes AllPicture and null locals. The same local goes in as
					// both the projected object and the object, so those two refs name one
					// variable.
					case ViewType.All:
						MeasureObject iFObjectProyAll = null;
						MeasureArea iFAreaAll = null;
						MeasureRemArea iFAreaRemAll = null;
						MeasureLineList iFLineListAll = null;
						PictureRegions iPRegionsAll = null;
						this.pictureBoxZoom_ProcessMouseDown_OALR(sender, e, ref this.AllPicture, ref iFObjectProyAll, ref iFObjectProyAll, ref iFAreaAll, ref iFAreaRemAll, ref iFLineListAll, ref iPRegionsAll);
						break;
				}
			}
		}
	}
}
