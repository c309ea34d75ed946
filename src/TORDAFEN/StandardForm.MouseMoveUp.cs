/*
 * Handles mouse movement and release over the zoomed picture box and adds new building parts to
 * the parts grid. The MouseMove and MouseUp handlers pick the bitmap and measurement objects for
 * the current view and pass them by ref to a shared processor. That processor branches on the
 * active tool in FunctionInt. It drags the hand-scroll view, draws rubber-band rectangles and
 * polygons, moves vertices with optional Shift alignment, and switches the cursor when hovering
 * over a point. It also rotates the picture freely or along a drawn line. Release then finalises
 * what the move phase began: it ends painting, asks for dimensions, recalculates perspective or
 * applies the rotation.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace TORDAFEN
{
	public partial class StandardForm : System.Windows.Forms.Form
	{
		// The mouse tools by name, each equal to its FunctionInt number; AR_ ones are AreaRemFunctionInt.
		private const int FUNCTION_NOTHING = -1, FUNCTION_RECTANGLE_SELECTION = 1, FUNCTION_AREA_SELECTION = 2,
			FUNCTION_AREA_REMOVING = 3, FUNCTION_INCLINATION_LENGHT = 5, FUNCTION_ROTATE_PICTURE_FREE = 8,
			FUNCTION_ROTATE_PICTURE_BY_LINE = 9, FUNCTION_VIEW_RECTANGLE = 10, FUNCTION_INCLINATION_ANGLE = 11;
		private const int AR_FUNCTION_POLYGON = 0, AR_FUNCTION_RECTANGLE = 1;

		/// <summary>
		/// Shared move logic for every view; ref parameters let any reassignment reach the per-view
		/// fields the caller passed in. foP and r are not read here.
		/// </summary>
		private void pictureBoxZoom_ProcessMouseMove_OALR(object sender, MouseEventArgs e, ref Bitmap thePicture,
			ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			// Calculations for the current viewing point in Zoom image
			Point asOriginal = Utils.TransformPoint_ZoomToOrig(new Point(e.X, e.Y), TMatrix_ZoomToOrigPoints);
			// The status label shows the cursor after a round trip from zoom to original
			// coordinates and back to zoom coordinates. It is scaled by ActualPicture.Size against
			// ZoomImageSize, so it reflects the pixel actually hit rather than the raw control
			// position.
			Point asZoom = Utils.TransformOriginalToZoomPoint_BigImage(asOriginal, ActualPicture.Size, ZoomImageSize);
			curPointToolStripStatusLabel.Text = "Zoom:(" + asZoom.X.ToString() + " , " + asZoom.Y.ToString() + ")";

			// Hand mode takes precedence over every tool, so no tool sees the move while the hand
			// is active.
			if (HandCursor_IsActive)
			{
				// Hand mode without an active drag, or with no visible scroll bar, ends the move
				// handler without doing anything else.
				if (HandCursor_IsMoving && (vScrollBar1.Visible || hScrollBar1.Visible))
				{
					HandCursor_CPoint = new Point(e.X, e.Y);
					// Deltas are measured from the point where the drag began (HandCursor_IPoint),
					// not from the previous move, so the scroll offset stays stable.
					int deltaX = HandCursor_CPoint.X - HandCursor_IPoint.X;
					int deltaY = HandCursor_CPoint.Y - HandCursor_IPoint.Y;
					// The scroll value is the starting value minus the drag distance, clamped to
					// 0..Maximum-LargeChange. For example, a start of 100 and a downward drag of
					// 30 gives 70. With Maximum 500 and LargeChange 200 the value never exceeds
					// 300.
					if (vScrollBar1.Visible)
						vScrollBar1.Value = Math.Min(Math.Max(HandCursor_vScrollIValue - deltaY, 0), vScrollBar1.Maximum - vScrollBar1.LargeChange);
					if (hScrollBar1.Visible)
						hScrollBar1.Value = Math.Min(Math.Max(HandCursor_hScrollIValue - deltaX, 0), hScrollBar1.Maximum - hScrollBar1.LargeChange);

					// HandleScroll is then called with the new scroll bar values.
					HandleScroll(sender, null);
				}
				else
					return;
			}
			else
			switch (FunctionInt)
			{
				// The frame is only rebuilt while it is being painted; otherwise the move just
				// repaints.
				case FUNCTION_VIEW_RECTANGLE:
					this.pictureBoxZoom.Invalidate();
					if (ViewFrame != null && ViewFrame.IsPainting)
					{
						// Drops the points after the first and adds the cursor point again, so the
						// frame is rebuilt from its fixed first corner to the cursor on every
						// move.
						ViewFrame.DeletteRangeOfPoints(1, 3);
						ViewFrame.AddPoint(e.X, e.Y);
						this.pictureBoxZoom.Invalidate();
					}
					break;
				case FUNCTION_RECTANGLE_SELECTION:
					// For the four-point polygon, the floating cursor point follows the mouse on
					// every move, aligned when Shift is held. The hover test and vertex drag below
					// apply once it has points.
					if (fo is MeasureObjectPolygon4)
					{
						if (Control.ModifierKeys == Keys.Shift)
							((MeasureObjectPolygon4)fo).ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							((MeasureObjectPolygon4)fo).ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
						// Hover feedback is only computed for a finished figure that is not being
						// dragged. It uses the live cursor position converted to picture box
						// coordinates and the NearRadius tolerance.
						if (fo.Completed && !fo.IsChangePosOfPoint)
						{
							Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
							if (fo.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
							{
								setCursor(Cursors.Hand);
								IsCursorNearOfPoints = true;
							}
							else
							{
								setCursor(Cursors.Default);
								IsCursorNearOfPoints = false;
							}
						}
						// While a vertex is grabbed, it follows the mouse, with Shift aligning it.
						if (fo.IsChangePosOfPoint)
						{
							if (Control.ModifierKeys == Keys.Shift)
								fo.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							else
								fo.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							this.pictureBoxZoom.Invalidate();
						}
					}
					// A rectangle has three phases: while painting, it is rebuilt from its anchor;
					// once complete, it either shows hover feedback or moves the grabbed corner.
					if (fo is MeasureObjectRectangle)
					{
						// If painting the rectangle while the mouse move
						if (((MeasureObjectRectangle)fo).IsPainting)
						{
							// Keeps only the anchor point and re-adds the cursor position, so the
							// rectangle stretches with the mouse.
							fo.DeletteRangeOfPoints(1, 3);
							fo.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							this.pictureBoxZoom.Invalidate();
						}
						else if (fo.Completed)
						{
							if (!fo.IsChangePosOfPoint)
							{
								// Change the cursor when is near of one point
								Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
								if (fo.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
								{
									setCursor(Cursors.Hand);
									IsCursorNearOfPoints = true;
								}
								else
								{
									setCursor(Cursors.Default);
									IsCursorNearOfPoints = false;
								}
							}
							else
							{ // Change the point
								if (Control.ModifierKeys == Keys.Shift)
									fo.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								else
									fo.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								this.pictureBoxZoom.Invalidate();
							}
						}
					}
					break;
				case FUNCTION_AREA_SELECTION:
					// Same pattern as the object selection, but the non-hover cursor here is
					// CrossCursor rather than the default arrow.
					if (fa is MeasureAreaPolygon)
					{
						if (Control.ModifierKeys == Keys.Shift)
							((MeasureAreaPolygon)fa).ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							((MeasureAreaPolygon)fa).ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
						if (fa.Completed && !fa.IsChangePosOfPoint)
						{
							Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
							if (fa.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
							{
								setCursor(Cursors.Hand);
								IsCursorNearOfPoints = true;
							}
							else
							{
								setCursor(CrossCursor);
								IsCursorNearOfPoints = false;
							}
						}
						if (fa.IsChangePosOfPoint)
						{
							if (Control.ModifierKeys == Keys.Shift)
								fa.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							else
								fa.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							this.pictureBoxZoom.Invalidate();
						}
					}
					// Area rectangle follows the same paint, hover and drag phases as the object
					// rectangle above.
					if (fa is MeasureAreaRectangle)
					{
						// If painting the rectangle while the mouse move
						if (((MeasureAreaRectangle)fa).IsPainting)
						{
							fa.DeletteRangeOfPoints(1, 3);
							fa.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							this.pictureBoxZoom.Invalidate();
						}
						else if (fa.Completed)
						{
							if (!fa.IsChangePosOfPoint)
							{
								// Change the cursor when is near of one point
								Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
								if (fa.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
								{
									setCursor(Cursors.Hand);
									IsCursorNearOfPoints = true;
								}
								else
								{
									setCursor(CrossCursor);
									IsCursorNearOfPoints = false;
								}
							}
							else
							{ // Change the point
								if (Control.ModifierKeys == Keys.Shift)
									fa.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								else
									fa.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								this.pictureBoxZoom.Invalidate();
							}
						}
					}
					break;
				case FUNCTION_AREA_REMOVING:
					// Hover feedback for the removal areas as a whole, shown only when they are
					// complete and no point is being moved.
					if (aR.Completed && !aR.IsChangePosOfPoint)
					{
						// Change the cursor when is near of one point
						Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
						if (aR.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
						{
							setCursor(Cursors.Hand);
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
						// A grabbed point of a removal area moves only while the mouse is inside
						// the selected area fa. A move that would leave fa is ignored, so the
						// point keeps its last inside position.
						MeasureArea a = aR.GetAreaToChange();
						if (a != null)
							if (fa.IsFigInsideAreaFromZoom(e.X, e.Y, a, TMatrix_ZoomToOrigPoints))
							{
								if (Control.ModifierKeys == Keys.Shift)
									a.ChangePointInsideAreaFromZoomWithAlign(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
								else
									a.ChangePointInsideAreaFromZoom(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
								this.pictureBoxZoom.Invalidate();
							}
					}
					// The shape being drawn for a new removal area depends on AreaRemFunctionInt.
					switch (AreaRemFunctionInt)
					{
						case AR_FUNCTION_POLYGON:
							// The cursor is converted to original coordinates because
							// IsPointInsideArea is tested in that space, unlike the zoom-space
							// test used for the rectangle mode.
							Point p = Utils.TransformPoint_ZoomToOrig(new Point(e.X, e.Y), TMatrix_ZoomToOrigPoints);
							// The last removal polygon only tracks the cursor while the cursor
							// lies inside the selected area, keeping new vertices within it.
							MeasureArea maL = aR.GetLastArea();
							// Frente al area original, el nuevo borrado se pasa al modo polygono
							if (maL != null && maL is MeasureAreaPolygon && fa.IsPointInsideArea(p.X, p.Y))
							{
								if (Control.ModifierKeys == Keys.Shift)
									((MeasureAreaPolygon)maL).ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
								else
									((MeasureAreaPolygon)maL).ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
							}
							this.pictureBoxZoom.Invalidate();
							break;
						case AR_FUNCTION_RECTANGLE:
							// Por si acaso estamos en un area de borrado en modo rectangulo
							MeasureArea maL2 = aR.GetLastArea();
							// The rubber-band rectangle of the last removal area only grows while
							// the cursor stays inside the selected area fa.
							if (maL2 is MeasureAreaRectangle && fa.IsFigInsideAreaFromZoom(e.X, e.Y, maL2, TMatrix_ZoomToOrigPoints))
								// If painting the rectangle while the mouse move
								if (maL2 != null && ((MeasureAreaRectangle)maL2).IsPainting)
								{
									maL2.DeletteRangeOfPoints(1, 3);
									maL2.AddPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
									this.pictureBoxZoom.Invalidate();
								}
							break;
					}
					break;
				// The length and angle tools share one line list and the same follow, hover and
				// drag handling.
				case FUNCTION_INCLINATION_LENGHT:
					if (Control.ModifierKeys == Keys.Shift)
						fll.ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					else
						fll.ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					this.pictureBoxZoom.Invalidate();
					if (fll.Completed && !fll.IsChangePosOfPoint)
					{
						Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
						if (fll.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
						{
							setCursor(Cursors.Hand);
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
						if (Control.ModifierKeys == Keys.Shift)
							fll.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							fll.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
					}
					break;

				// Identical handling to the length tool; only the tool number differs.
				case FUNCTION_INCLINATION_ANGLE:
					if (Control.ModifierKeys == Keys.Shift)
						fll.ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					else
						fll.ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					this.pictureBoxZoom.Invalidate();
					if (fll.Completed && !fll.IsChangePosOfPoint)
					{
						Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
						if (fll.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
						{
							setCursor(Cursors.Hand);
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
						if (Control.ModifierKeys == Keys.Shift)
							fll.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							fll.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
					}
					break;

				case FUNCTION_ROTATE_PICTURE_BY_LINE:
					// Only the latest line in the list is edited; it is the line whose angle is
					// applied on release.
					MeasureLine figure = fll.GetLastFigure();
					if (Control.ModifierKeys == Keys.Shift)
						figure.ChangeCursorPointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					else
						figure.ChangeCursorPointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
					this.pictureBoxZoom.Invalidate();
					if (figure.Completed && !figure.IsChangePosOfPoint)
					{
						Point asControl = pictureBoxZoom.PointToClient(Cursor.Position);
						if (figure.IsMouseNearOfPointFromZoom(asControl, NearRadius, TMatrix_ZoomToOrigPoints))
						{
							setCursor(Cursors.Hand);
							IsCursorNearOfPoints = true;
						}
						else
						{
							setCursor(Cursors.Default);
							IsCursorNearOfPoints = false;
						}
					}
					if (figure.IsChangePosOfPoint)
					{
						if (Control.ModifierKeys == Keys.Shift)
							figure.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							figure.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
					}
					break;
				// Free rotation has two states. Before Rotating is set, the cursor is tested
				// against the handle at NewPointToRotate; while Rotating, the picture is redrawn
				// at the new angle on every move.
				case FUNCTION_ROTATE_PICTURE_FREE:
					// Rotate A Mano libre
					Point curP = pictureBoxZoom.PointToClient(Cursor.Position);
					if (!Rotating)
					{
						// The handle counts as grabbed when the cursor is less than 5 pixels from
						// it on both axes. This sets RotateActived and shows the hand cursor.
						if (Math.Abs(curP.X - NewPointToRotate.X) < 5f && Math.Abs(curP.Y - NewPointToRotate.Y) < 5f)
						{
							RotateActived = true;
							this.Cursor = Cursors.Hand;
						}
					}
					else {
						// Obtenemos la posicion de control.
						int XR = Math.Max(0, Math.Min(pictureBoxZoom.Width, curP.X));
						// The handle position is clamped to 0..Width and 0..Height of the picture
						// box, so dragging outside the control cannot push it off the image.
						int YR = Math.Max(0, Math.Min(pictureBoxZoom.Height, curP.Y));
						// The angle is atan2 of the handle's offset from RefPointToRotate,
						// converted by Rad2Deg. An offset of (10, 10) gives 45 and (0, 10) gives
						// 90. Because y grows downward, positive angles are below the reference
						// point. The rotation starts from thePicture each time, not from the
						// previous result.
						NewPointToRotate = new Point(XR, YR);
						// Calculamos el angulo a rotar.
						float angle = (float)(Math.Atan2((double)(NewPointToRotate.Y - RefPointToRotate.Y), (double)(NewPointToRotate.X - RefPointToRotate.X)) * Rad2Deg);
						// Rotamos la Imagen desde su base.
						RotateActualPictureFromImageWithAngle(thePicture, angle);
						// Actualizamos las opciones en las actividades y barras de herramientas activas.
						OptionsAfterRotation();
					}

					break;
			}
		}


		/// <summary>
		/// Routes moves to the processor with the bitmap and measurement objects of the current
		/// view.
		/// </summary>
		private void pictureBoxZoom_MouseMove(object sender, MouseEventArgs e)
		{
			if (pictureBoxZoom.Image != null)
			{
				// Moves beyond the right or bottom edge of the displayed image are ignored; the
				// comparison is inclusive.
				if (e.X <= pictureBoxZoom.Image.Width && e.Y <= pictureBoxZoom.Image.Height)
				{
					switch (CurrentViewType)
					{
						case ViewType.None:
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
							break;
						case ViewType.North:
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
							break;
						case ViewType.South:
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
							break;
						case ViewType.East:
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
							break;
						case ViewType.West:
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
							break;
						// The combined view has no measurement objects of its own. It passes fresh
						// null locals so that nothing reassigned during processing touches the
						// per-view fields; only AllPicture is passed by ref.
						case ViewType.All:
							MeasureObject fo = null;
							MeasureArea fa = null;
							MeasureRemArea aR = null;
							MeasureLineList fll = null;
							PictureRegions r = null;
							pictureBoxZoom_ProcessMouseMove_OALR(sender, e, ref AllPicture, ref fo, ref fo, ref fa, ref aR, ref fll, ref r);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Release counterpart of the move processor, with the same parameters. It finalises drags
		/// and paintings started by the press and move handlers.
		/// </summary>
		private void pictureBoxZoom_ProcessMouseUp_OALR(object sender, MouseEventArgs e, ref Bitmap thePicture,
			ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			// Releasing the middle button stops any hand drag and leaves hand mode entirely; it
			// never reaches the tool logic.
			if (e.Button == MouseButtons.Middle)
			{
				if (HandCursor_IsActive)
				{
					if (HandCursor_IsMoving)
						HandCursor_IsMoving = false;
					DeActivateHand();
				}
				return;
			}
			// Releasing another button only ends the drag; hand mode stays active for the next
			// press.
			if (HandCursor_IsActive)
			{
				if (HandCursor_IsMoving)
					HandCursor_IsMoving = false;
				return;
			}
			switch (FunctionInt)
			{
				// Finishing the view frame opens the cut context menu at the release point.
				case FUNCTION_VIEW_RECTANGLE:
					if (ViewFrame != null && ViewFrame.IsPainting)
					{
						ViewFrame.IsPainting = false;
						setCursor(Cursors.Default);
						cutContextMenuStrip.Show(pictureBoxZoom, new Point(e.X, e.Y));
					}
					break;
				case FUNCTION_RECTANGLE_SELECTION:
					// The final position of the grabbed polygon vertex is committed at release. In
					// photo mode the perspective matrix and image are recomputed from the moved
					// corners, and the perspective panel is refreshed if shown.
					if (fo is MeasureObjectPolygon4 && fo.IsChangePosOfPoint)
					{
						if (Control.ModifierKeys == Keys.Shift)
							fo.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							fo.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
						fo.IsChangePosOfPoint = false;
						if (CurrentMenuType == MenuType.Photo)
						{
							CalculatePerspective_Matrix(fo);
							CalculatePerspective_Image(fo);
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
					}
					// A freshly painted rectangle is completed and sized through the dimension
					// dialog; a dragged corner instead triggers the perspective update.
					if (fo is MeasureObjectRectangle)
						if (((MeasureObjectRectangle)fo).IsPainting)
						{
							((MeasureObjectRectangle)fo).IsPainting = false;
							fo.Complete();
							// Rotation controls are disabled once an object rectangle exists.
							rotateToolStripMenuItem.Enabled = false;
							rotateByLineToolStripButton.Enabled = false;
							rotateFreeToolStripButton.Enabled = false;
							// The dialog receives the figure and is placed next to it using the
							// original-to-zoom matrix. It is disposed right after ShowDialog
							// returns, so only its result is used afterwards.
							DimensionForm dimForm = new DimensionForm();
							dimForm.Fig = fo;
							dimForm.DesktopLocation = Utils.DimentionFormLocation_Zoom(this.panelZoom, this.pictureBoxZoom, fo, dimForm.Width, dimForm.Height, TMatrix_OrigToZoomPoints);
							DialogResult res = dimForm.ShowDialog();
							dimForm.Dispose();
							switch (res)
							{
								// On OK the entered dimensions are logged and copied to the base
								// width and height boxes, and scale changes are enabled. In photo
								// mode the perspective view is recomputed and shown.
								case DialogResult.OK:
									writeLog("--MouseUp(Zoom) Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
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
									setCursor(Cursors.Default);
									ObjectSelection_MenuOptionsStatus();
									break;
								// Cancel discards the rectangle, leaves the tool and clears the
								// base size boxes. Any other dialog result leaves the completed
								// rectangle untouched.
								case DialogResult.Cancel:
									fo.DeletteAll();
									// Because fo is passed by ref, this clears the view's own
									// object field, except in the combined view where it is a
									// local.
									fo = null;
									FunctionInt = FUNCTION_NOTHING;
									this.textBoxBaseW.Text = "";
									this.textBoxBaseH.Text = "";
									pictureBoxZoom.Invalidate();
									writeLog("--MouseUp(Zoom) Width and Height dimentions cancelled");
									break;
							}
							setCursor(Cursors.Default);
						}
						else if (fo.IsChangePosOfPoint)
						{
							// Releasing a dragged corner only ends the drag; the corner was
							// already placed during the move.
							fo.IsChangePosOfPoint = false;
							if (CurrentMenuType == MenuType.Photo)
							{
								CalculatePerspective_Matrix(fo);
								CalculatePerspective_Image(fo);
								if (panelPerspective.Visible)
									ShowPerspectivePictureBox(false);
							}
						}

					break;
				case FUNCTION_AREA_SELECTION:
					// Final position of a dragged polygon vertex is committed on release.
					if (fa is MeasureAreaPolygon && fa.IsChangePosOfPoint)
					{
						if (Control.ModifierKeys == Keys.Shift)
							fa.ChangePointFromZoomWithAlign(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						else
							fa.ChangePointFromZoom(e.X, e.Y, TMatrix_ZoomToOrigPoints);
						this.pictureBoxZoom.Invalidate();
						fa.IsChangePosOfPoint = false;
						// Control if the Perspective Editor is visible
						if (panelPerspective.Visible)
							ShowPerspectivePictureBox(false);
					}
					// A painted area rectangle is completed and the area menu options are
					// refreshed. A dragged corner only ends the drag.
					if (fa is MeasureAreaRectangle)
						if (((MeasureAreaRectangle)fa).IsPainting)
						{
							((MeasureAreaRectangle)fa).IsPainting = false;
							fa.Complete();
							AreaSelection_MenuOptionsStatus();
							// Control if the Perspective Editor is visible
							if (panelPerspective.Visible)
								ShowPerspectivePictureBox(false);
						}
						else if (fa.IsChangePosOfPoint)
						{
							fa.IsChangePosOfPoint = false;
						}
					break;
				case FUNCTION_AREA_REMOVING:
					// The grabbed removal point is committed even if the release point lies
					// outside fa, since no inside test is made here. The drag flag is cleared
					// whether or not an area to change was found.
					if (aR.IsChangePosOfPoint)
					{
						MeasureArea a = aR.GetAreaToChange();
						if (a != null)
						{
							if (Control.ModifierKeys == Keys.Shift)
								a.ChangePointInsideAreaFromZoomWithAlign(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
							else
								a.ChangePointInsideAreaFromZoom(e.X, e.Y, fa, TMatrix_ZoomToOrigPoints);
							this.pictureBoxZoom.Invalidate();
						}
						aR.IsChangePosOfPoint = false;
						// Control if the Perspective Editor is visible
						if (panelPerspective.Visible)
							ShowPerspectivePictureBox(false);
					}
					switch (AreaRemFunctionInt)
					{
						// Only rectangle mode finishes on release; polygon removal areas are not
						// completed here.
						case AR_FUNCTION_RECTANGLE:
							MeasureArea maL = aR.GetLastArea();
							if (maL != null)
							{
								// Ending the rectangle also marks the whole removal set as
								// complete and tags it with the current view.
								if (((MeasureAreaRectangle)maL).IsPainting)
								{
									((MeasureAreaRectangle)maL).IsPainting = false;
									maL.Complete();
									aR.Completed = true;
									aR.View = CurrentViewType;
									AreaRemSelectionEnd_MenuOptionsStatus();
									if (panelPerspective.Visible)
										ShowPerspectivePictureBox(false);
								}
							}
							break;
					}
					break;
				// The length and angle tools only end a vertex drag on release; points are added
				// elsewhere.
				case FUNCTION_INCLINATION_LENGHT:
					if (fll.IsChangePosOfPoint)
					{
						fll.IsChangePosOfPoint = false;
					}
					break;
				case FUNCTION_INCLINATION_ANGLE:
					if (fll.IsChangePosOfPoint)
					{
						fll.IsChangePosOfPoint = false;
					}
					break;
				// Release stops the rotation only if the handle had been grabbed; RotateActived
				// itself stays set.
				case FUNCTION_ROTATE_PICTURE_FREE:
					if (RotateActived)
						Rotating = false;
					break;
				case FUNCTION_ROTATE_PICTURE_BY_LINE:
					MeasureLine figure = fll.GetLastFigure();
					// The drag ends first, so a completed line is turned into a rotation on the
					// same release.
					if (figure.IsChangePosOfPoint)
					{
						figure.IsChangePosOfPoint = false;
					}
					if (figure.Completed)
					{
						int X1 = figure.Points[0].X;
						int Y1 = figure.Points[0].Y;
						int X2 = figure.Points[1].X;
						int Y2 = figure.Points[1].Y;
						// Uses the two endpoints of the completed line, stored in original image
						// coordinates.
						float dist = (float)Math.Sqrt(Math.Pow(Y1 - Y2, 2) + Math.Pow(X1 - X2, 2)); //Distance 
						if (dist != 0)
						{
							// The angle comes from asin of the rise over the length, times
							// 57.29578 degrees per radian. For example, (0,10) to (10,0) gives 10
							// / 14.14 = 0.707, asin 0.785 rad, which is 45 degrees.
							float angleR = (float)Math.Asin(((double)Y1 - Y2) / dist);
							float angleD = 57.29578f * angleR;
							// Flipping the sign when the line runs leftward makes the angle depend
							// only on the slope, not on which end was drawn first. So (10,0) to
							// (0,10) gives -45 flipped to 45, matching the forward case.
							if (X2 < X1)
								angleD = -1f * angleD;
							// Aquí rotamos, recalculamos los valores necesarios, redibujamos y cambiamos los valores en
							// las toolbars
							RotateActualPictureFromImageWithAngle(thePicture, angleD);
						}
						// After a completed line the tool resets whether or not a rotation
						// happened: the line is cleared, the tool is unchecked and the cursor is
						// restored.
						figure.DeletteAll();
						this.FunctionInt = FUNCTION_NOTHING;
						this.rotateByLineToolStripMenuItem.Checked = false;
						this.rotateByLineToolStripButton.Checked = false;
						this.setCursor(Cursors.Default);
						this.pictureBoxZoom.Invalidate();
						// Redefinimos la imagen entera (se han modificado los valores)
						if (thePicture != null)
							thePicture.Dispose();
						// thePicture is passed by ref, so the old bitmap disposed just above is
						// replaced in the view's field by a copy of the rotated ActualPicture. The
						// copy is what later rotations start from.
						thePicture = new Bitmap(ActualPicture);
						pictureBoxImage.Image = ActualPicture;
						OptionsAfterRotation();
					}
					break;
			}
		}

		/// <summary>
		/// Routes releases exactly as the move handler does, including null locals for the combined
		/// view.
		/// </summary>
		private void pictureBoxZoom_MouseUp(object sender, MouseEventArgs e)
		{
			if (pictureBoxZoom.Image != null)
			{
				if (e.X <= pictureBoxZoom.Image.Width && e.Y <= pictureBoxZoom.Image.Height)
				{
					switch (CurrentViewType)
					{
						case ViewType.None:
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
							break;
						case ViewType.North:
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
							break;
						case ViewType.South:
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
							break;
						case ViewType.East:
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
							break;
						case ViewType.West:
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
							break;
						case ViewType.All:
							MeasureObject fo = null;
							MeasureArea fa = null;
							MeasureRemArea aR = null;
							MeasureLineList fll = null;
							PictureRegions r = null;
							pictureBoxZoom_ProcessMouseUp_OALR(sender, e, ref AllPicture, ref fo, ref fo, ref fa, ref aR, ref fll, ref r);
							break;
					}
				}
			}
		}


		/// <summary>
		/// Asks for a new part's name and colour, appends it as a grid row and registers it as a
		/// building part.
		/// </summary>
		private void addNewPartButton_Click(object sender, System.EventArgs e)
		{
			writeLog("-- addNewPartButton_Click");

			using AddPartForm frm = new AddPartForm();
			// The form is a using declaration, so it is disposed when the method returns on every
			// path.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Color newPartColor = frm.selectedColor;
					string newPartName = frm.newName;

					int lastRow = 0;
					// The row count before adding is the index of the row about to be added: with
					// 3 rows, the new one is row 3.
					lastRow = this.partsColorDataGridView1.Rows.Count;
					this.partsColorDataGridView1.Rows.Add(new Object[] { false, newPartName });
					// The chained assignment gives the checkbox cell a selection colour equal to
					// its normal background, so selecting the row does not highlight it.
					this.partsColorDataGridView1.Rows[lastRow].Cells[0].Style.SelectionBackColor = this.partsColorDataGridView1.Rows[lastRow].Cells[0].Style.SelectionBackColor = this.partsColorDataGridView1.Rows[lastRow].Cells[0].Style.BackColor;
					this.partsColorDataGridView1.Rows[lastRow].Cells[1].Style.SelectionBackColor = newPartColor;
					this.partsColorDataGridView1.Rows[lastRow].Cells[2].Style.SelectionBackColor = newPartColor;
					// The third cell's background and selection colours become the part colour, so
					// it shows a swatch whether or not it is selected.
					this.partsColorDataGridView1.Rows[lastRow].Cells[2].Style.BackColor = newPartColor;
					this.partsColorDataGridView1.ClearSelection();
					// The index passed is PartList.Count, read before addBuildingPart runs.
					addBuildingPart(newPartColor, frm.newName, PartList.Count); //PartList.Count is the new index with the new part added
				}
				catch (System.IndexOutOfRangeException exc)
				{
					// An index error after the row was added shows a stop message from the
					// resource strings and is logged. The method then returns early, so the "Add
					// Part" log line is skipped.
					MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					writeLog("Error in addNewPartButton_Click " + exc.Message);
					writeLog(exc.StackTrace);
					return;
				}
				writeLog("-- Add Part: " + frm.newName);
			}
			else
			{
				writeLog("-- Add Cancelled");
			}
		}
	} // Class
} // namespace
