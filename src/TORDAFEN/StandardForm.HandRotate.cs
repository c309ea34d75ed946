/*
 * Handles the toolbar and menu clicks that choose the distance tool, switch on the hand cursor,
 * rotate the picture of the current view, build the measurement result data, save the picture to a
 * file and switch between views. Each rotation and rotate-by-line action has a pair of handlers: a
 * parameterless one that switches on CurrentViewType, and one that takes that view's source bitmap
 * and measure objects by ref and does the work. A rotation clears that view's measurements, builds
 * ActualPicture from the stored source bitmap, redoes the zoom and finally replaces the source
 * with a copy of the result, so later rotations build on it. The hand cursor and free rotation
 * turn each other off, and the hand can only start when the current tool has no points or is
 * completed. Rotating a North, South, East or West view sets AllPictureNeedsUpdate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.XPath;
using System.IO;
using System.Text;
using System.Resources;
using Microsoft.Win32;
using SoftwareLocker;

namespace TORDAFEN
{
	public partial class StandardForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Swaps the split button's icon to the polygon image, loaded from an embedded resource of
		/// Assem, only when isPolygon is false (the lines mode is current). It then passes the
		/// click to the polygon menu handler, with log lines before and after the call.
		/// </summary>
		private void selectDistanceWithPolygonToolStripButton_Click(object sender, System.EventArgs e)
		{
			if(isPolygon == false)
			{
				Stream imageStreamPolygonIcon = Assem.GetManifestResourceStream("TORDAFEN.Resources.polygonIcon2424.png");
				selectDistanceToolStripMenuButton.Image = System.Drawing.Image.FromStream(imageStreamPolygonIcon) as Bitmap;
			}
			writeLog("-- polygonToolStripMenuItem1_Click");
			selectDistanceWithPolygonToolStripMenuItem_Click(sender, e);
			writeLog("-- polygonToolStripMenuItem1_Click end");
		}

		/// <summary>
		/// Mirror of the polygon button: the lines icon is loaded only when isPolygon is true, and
		/// then the lines menu handler runs.
		/// </summary>
		private void selectDistanceWithLinesToolStripButton_Click(object sender, System.EventArgs e)
		{
			if(isPolygon == true)
			{
				Stream imageStreamLinesIcon = Assem.GetManifestResourceStream("TORDAFEN.Resources.linesIcon2424.png");
				selectDistanceToolStripMenuButton.Image = System.Drawing.Image.FromStream(imageStreamLinesIcon) as Bitmap;
			}
			writeLog("-- linesToolStripMenuItem1_Click");
			selectDistanceWithLinesToolStripMenuItem_Click(sender, e);
			writeLog("-- linesToolStripMenuItem1_Click end");
		}

		/// <summary>
		/// Both picture boxes get the same cursor. activateHand_Click and DeActivateHand change
		/// only pictureBoxZoom's cursor.
		/// </summary>
		private void setCursor(Cursor newCursor)
		{
			pictureBoxZoom.Cursor = newCursor;
			pictureBoxImage.Cursor = newCursor;
		}

		/// <summary>
		/// Repeats whichever distance mode isPolygon holds, without touching the button icon.
		/// </summary>
		private void selectDistanceToolStripButton_Click(object sender, System.EventArgs e)
		{
			if(isPolygon == true)
			{
				selectDistanceWithPolygonToolStripMenuItem_Click(sender, e);
			}
			else
			{
				selectDistanceWithLinesToolStripMenuItem_Click(sender, e);
			}
		}


		#region HandCursor
		// Esta es la parte que se encarga del cursor de la man y el giro de las imágenes.
		private void activateHand_Click(object sender, System.EventArgs e, MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLineList fll)
		{
			// The hand may start only when the current tool has no points at all or has been
			// completed, so a measurement in progress is not cut short. For example, a line list
			// with one unfinished figure holding points makes the first test true and the second
			// false, so nothing happens.
			if (ArePointsInSelectedTool(foP, fo, fa, aR, fll) == false || IsCompletedTheSelectedTool(foP, fo, fa, aR, fll) == true)
			{

				// The cursor is saved before it is replaced so that DeActivateHand can put it
				// back.
				Prev_Cursor = pictureBoxZoom.Cursor;
				pictureBoxZoom.Cursor = Utils.CreateHandCursorFromResource("TORDAFEN.Resources.HandCursor.png");
				HandCursor_IsActive = true;
				toolStripButtonHand.Checked = true;

				// Free rotation and the hand exclude each other. This call goes to the
				// parameterless overload, which turns free rotation off for the current view and
				// keeps the rotated picture.
				if(rotateFreeToolStripButton.Checked == true)
				{
					rotateFreeToolStripMenuItem_Click(sender, e);
				}

				rotateByLineToolStripButton.Checked = false;
				// Clearing FunctionInt stops any tool that was waiting for clicks on the zoom box.
				FunctionInt = FUNCTION_NOTHING;
			}
		}

		/// <summary>
		/// The button toggles. When the hand is already on it is turned off, otherwise it is turned
		/// on using the measure objects of the current view.
		/// </summary>
		private void toolStripButtonHand_Click(object sender, System.EventArgs e)
		{
			if (HandCursor_IsActive == true)
			{
				DeActivateHand();
			}
			else
			{
				switch (CurrentViewType)
				{
					case ViewType.None:
						activateHand_Click(sender, e, FObjectProy, FObject, FArea, FAreaRem, FLineList);
						break;
					case ViewType.North:
						activateHand_Click(sender, e, FObjectProyN, FObjectN, FAreaN, FAreaRemN, FLineListN);
						break;
					case ViewType.South:
						activateHand_Click(sender, e, FObjectProyS, FObjectS, FAreaS, FAreaRemS, FLineListS);
						break;
					case ViewType.East:
						activateHand_Click(sender, e, FObjectProyE, FObjectE, FAreaE, FAreaRemE, FLineListE);
						break;
					case ViewType.West:
						activateHand_Click(sender, e, FObjectProyW, FObjectW, FAreaW, FAreaRemW, FLineListW);
						break;
					// The combined four-view display has no per-view measure objects to check, so
					// the hand is switched on directly, and free rotation is not touched.
					case ViewType.All:
						Prev_Cursor = pictureBoxZoom.Cursor;
						pictureBoxZoom.Cursor = Utils.CreateHandCursorFromResource("TORDAFEN.Resources.HandCursor.png");
						HandCursor_IsActive = true;
						toolStripButtonHand.Checked = true;
						FunctionInt = FUNCTION_NOTHING;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Resets both hand flags. Clearing HandCursor_IsMoving ends a drag that was still under
		/// way, and Prev_Cursor is only as current as the last activation that saved it.
		/// </summary>
		private void DeActivateHand()
		{
			HandCursor_IsActive = false;
			HandCursor_IsMoving = false;
			toolStripButtonHand.Checked = false;
			pictureBoxZoom.Cursor = Prev_Cursor;
		}

		/// <summary>
		/// Returns true as soon as any one of the tools has points or areas; null tools are
		/// skipped. This overload tests a single MeasureLine by its Points.
		/// </summary>
		private bool ArePointsInSelectedTool(MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLine fl)
		{
			//Se encarga de checar si hay puntos en algunas de las herramientas,
			if (foP != null && foP.Points.Count > 0)
			{
				return true;
			}

			if (fo != null && fo.Points.Count > 0)
			{
				return true;
			}

			if (fa != null && fa.Points.Count > 0)
			{
				return true;
			}

			if (aR != null && aR.AreaList.Count > 0)
			{
				return true;
			}

			if ((fl != null) && (fl.Points.Count > 0))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same test, except the line tool is a MeasureLineList, which counts as having points when
		/// its FigureList is not empty. activateHand_Click passes a MeasureLineList, so this
		/// overload is the one it uses.
		/// </summary>
		private bool ArePointsInSelectedTool(MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLineList fll)
		{
			//Se encarga de checar si hay puntos en algunas de las herramientas,
			if (foP != null && foP.Points.Count > 0)
			{
				return true;
			}

			if (fo != null && fo.Points.Count > 0)
			{
				return true;
			}

			if (fa != null && fa.Points.Count > 0)
			{
				return true;
			}

			if (aR != null && aR.AreaList.Count > 0)
			{
				return true;
			}

			if ((fll != null) && (fll.FigureList.Count > 0))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true if any non-null tool reports Completed. One completed tool is enough, even
		/// when another tool still holds unfinished points.
		/// </summary>
		private bool IsCompletedTheSelectedTool(MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLine fl)
		{
			if (foP != null && foP.Completed == true)
			{
				return true;
			}

			if (fo != null && fo.Completed == true)
			{
				return true;
			}

			if (fa != null && fa.Completed == true)
			{
				return true;
			}

			if (aR != null && aR.Completed == true)
			{
				return true;
			}

			if ((fl != null) && (fl.Completed == true))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// MeasureLineList counterpart of the check above, chosen by overload resolution from
		/// activateHand_Click.
		/// </summary>
		private bool IsCompletedTheSelectedTool(MeasureObject foP, MeasureObject fo, MeasureArea fa, MeasureRemArea aR, MeasureLineList fll)
		{
			if (foP != null && foP.Completed == true)
			{
				return true;
			}

			if (fo != null && fo.Completed == true)
			{
				return true;
			}

			if (fa != null && fa.Completed == true)
			{
				return true;
			}

			if (aR != null && aR.Completed == true)
			{
				return true;
			}

			if ((fll != null) && (fll.Completed == true))
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// The source bitmap is passed by ref so that, after rotating, the form's own field for
		/// that view (SinglePicture, NorthPicture and so on) points to the new copy. The measure
		/// objects are passed by ref for the clearing step.
		/// </summary>
		private void rotate90CWToolStripMenuItem_Click(object sender, System.EventArgs e, ref Bitmap thePicture, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			if (ActualPicture != null)
			{
				// The view's measurements are cleared before the image changes, so no points are
				// left over the rotated picture.
				this.OptionsBeforeRotation(ref foP, ref fo, ref fa, ref aR, ref fll, ref r);

				// The rotation reads thePicture, so it must run before thePicture is disposed
				// below. Swapping these steps would rotate a disposed bitmap.
				RotateActualPictureFromImageWithAngle(thePicture, 90.0F);

				this.OptionsAfterRotation();

				// The old source is released only after ActualPicture has been built from it and
				// the zoom has been redone.
				if (thePicture != null)
				{
					thePicture.Dispose();
				}

				// A separate copy of the result becomes the new source. Repeated clicks therefore
				// add up: two 90° clicks give 180° from the first picture, and the source stays
				// valid if ActualPicture is later replaced.
				thePicture = new Bitmap(ActualPicture);

				pictureBoxImage.Image = ActualPicture;
			}
		}

		/// <summary>
		/// Sends the clockwise turn to the bitmap and measure objects of the current view; PRegions
		/// is shared by all views. ViewType.All reaches the default branch, so the combined view is
		/// never rotated here.
		/// </summary>
		private void rotate90CWToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			switch (CurrentViewType)
			{
				case ViewType.None:
					rotate90CWToolStripMenuItem_Click(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
					break;
				case ViewType.North:
					rotate90CWToolStripMenuItem_Click(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
					// Marks the combined display as out of date, because one of its four pictures
					// has changed. The single view (None) does not set this flag.
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.South:
					rotate90CWToolStripMenuItem_Click(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.East:
					rotate90CWToolStripMenuItem_Click(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.West:
					rotate90CWToolStripMenuItem_Click(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Same steps as the clockwise turn, but with 270°, which is the same positive direction as
		/// the 90° clockwise turn taken three times. That gives a quarter turn counter-clockwise.
		/// </summary>
		private void rotate90CCWToolStripMenuItem_Click(object sender, System.EventArgs e, ref Bitmap thePicture, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			if (ActualPicture != null)
			{
				this.OptionsBeforeRotation(ref foP, ref fo, ref fa, ref aR, ref fll, ref r);

				RotateActualPictureFromImageWithAngle(thePicture, 270.0F);

				this.OptionsAfterRotation();

				if (thePicture != null)
				{
					thePicture.Dispose();
				}

				thePicture = new Bitmap(ActualPicture);

				pictureBoxImage.Image = ActualPicture;
			}
		}

		/// <summary>
		/// View dispatcher for the counter-clockwise turn. It works like the clockwise dispatcher,
		/// including the flag for the four directional views.
		/// </summary>
		private void rotate90CCWToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			switch (CurrentViewType)
			{
				case ViewType.None:
					rotate90CCWToolStripMenuItem_Click(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
					break;
				case ViewType.North:
					rotate90CCWToolStripMenuItem_Click(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.South:
					rotate90CCWToolStripMenuItem_Click(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.East:
					rotate90CCWToolStripMenuItem_Click(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.West:
					rotate90CCWToolStripMenuItem_Click(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Half turn with the same clear, rotate, re-zoom and replace steps as the quarter turns.
		/// </summary>
		private void rotate180ToolStripMenuItem_Click(object sender, System.EventArgs e, ref Bitmap thePicture, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			if (ActualPicture != null)
			{
				this.OptionsBeforeRotation(ref foP, ref fo, ref fa, ref aR, ref fll, ref r);

				RotateActualPictureFromImageWithAngle(thePicture, 180.0F);

				this.OptionsAfterRotation();

				if (thePicture != null)
				{
					thePicture.Dispose();
				}

				thePicture = new Bitmap(ActualPicture);
				pictureBoxImage.Image = ActualPicture;
			}
		}

		/// <summary>
		/// View dispatcher for the half turn. ViewType.All does nothing.
		/// </summary>
		private void rotate180ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			switch (CurrentViewType)
			{
				case ViewType.None:
					rotate180ToolStripMenuItem_Click(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
					break;
				case ViewType.North:
					rotate180ToolStripMenuItem_Click(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.South:
					rotate180ToolStripMenuItem_Click(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.East:
					rotate180ToolStripMenuItem_Click(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.West:
					rotate180ToolStripMenuItem_Click(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Toggles free rotation. Turning it on only prepares (it sets FunctionInt and clears
		/// measurements), and the zoom box then handles the rotation. Turning it off makes the
		/// current ActualPicture the view's new source bitmap.
		/// </summary>
		private void rotateFreeToolStripMenuItem_Click(object sender, System.EventArgs e, ref Bitmap thePicture, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			// The menu item's Checked state decides the direction of the toggle, and both the menu
			// item and the toolbar button are kept the same in each branch.
			if (rotateFreeToolStripMenuItem.Checked == false)
			{
				FunctionInt = FUNCTION_ROTATE_PICTURE_FREE;
				this.OptionsBeforeRotation(ref foP, ref fo, ref fa, ref aR, ref fll, ref r);

				rotateFreeToolStripMenuItem.Checked = true;
				rotateFreeToolStripButton.Checked = true;

				// Turns the hand off by calling its toggle. That handler tests
				// HandCursor_IsActive, which the shown code sets together with this Checked state.
				if (toolStripButtonHand.Checked == true)
				{
					toolStripButtonHand_Click(sender, e);
				}

				rotateByLineToolStripButton.Checked = false;
				pictureBoxZoom.Invalidate();
			}
			else
			{
				FunctionInt = FUNCTION_NOTHING;
				rotateFreeToolStripMenuItem.Checked = false;
				rotateFreeToolStripButton.Checked = false;
				pictureBoxZoom.Invalidate();

				// Keeping the result on exit works like the fixed rotations: the old source is
				// disposed and replaced by a copy of ActualPicture. Any angle set while free
				// rotation was on stays on the picture.
				if (thePicture != null)
				{
					thePicture.Dispose();
				}

				thePicture = new Bitmap(ActualPicture);
				pictureBoxImage.Image = ActualPicture;
			}
		}

		/// <summary>
		/// View dispatcher for free rotation. activateHand_Click also calls it to turn free
		/// rotation off before the hand starts.
		/// </summary>
		private void rotateFreeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			switch (CurrentViewType)
			{
				case ViewType.None:
					rotateFreeToolStripMenuItem_Click(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
					break;
				case ViewType.North:
					rotateFreeToolStripMenuItem_Click(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.South:
					rotateFreeToolStripMenuItem_Click(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.East:
					rotateFreeToolStripMenuItem_Click(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.West:
					rotateFreeToolStripMenuItem_Click(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
					AllPictureNeedsUpdate = true;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Builds ActualPicture from theImage, so every rotation starts from the view's stored
		/// source and not from the picture on screen. White fills the area left uncovered by the
		/// turned image.
		/// </summary>
		private void RotateActualPictureFromImageWithAngle(Bitmap theImage, float AngleToRotate)
		{
			//Angle of rotation has to be in 0 to 360
			while (AngleToRotate > 360.0F)
			{
				// Only angles above 360 are reduced. For example, 450 becomes 90 and 720 becomes
				// 360, but 360 itself and negative angles pass through unchanged.
				AngleToRotate -= 360.0F;
			}

			writeLog("-- Change Angle : " + AngleToRotate.ToString());

			ActualPicture = Utils.RotateImage2(theImage, AngleToRotate, Color.White);
		}

		/// <summary>
		/// Prepares a view for a rotation. It empties every non-null measure object and the
		/// regions, closes the perspective panel and releases its picture, resets the menu state
		/// and shows the default cursor.
		/// </summary>
		private void OptionsBeforeRotation(ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			if (foP != null)
				foP.DeletteAll();

			if (fo != null)
				fo.DeletteAll();

			//Perspective picture
			if (panelPerspective.Visible == true)
			{
				HidePerspectivePictureBox();
			}

			// The perspective picture was made from the old orientation, so it is disposed and set
			// to null rather than kept.
			if (PerspPicture != null)
				PerspPicture.Dispose();
			PerspPicture = null;

			if (fa != null)
				fa.DeletteAll();

			if (r != null)
				r.DeleteAll();

			if (aR != null)
				aR.DeletteAll();

			if (fll != null)
				fll.DeletteAll();

			// The free-rotation state is saved before OpenPicture_MenuOptionsStatus runs and put
			// back afterwards. This way, starting free rotation, which calls this method after
			// setting FunctionInt, leaves both free-rotation controls checked.
			bool free = rotateFreeToolStripButton.Checked;

			OpenPicture_MenuOptionsStatus();

			if (free == true)
			{
				rotateFreeToolStripButton.Checked = true;
				rotateFreeToolStripMenuItem.Checked = true;
			}

			// The panel is hidden again here, even if HidePerspectivePictureBox has already run,
			// so it is hidden whether or not it was visible before.
			panelPerspective.Visible = false;
			setCursor(Cursors.Default);
		}

		/// <summary>
		/// Redoes the zoom display for the new ActualPicture. The middle point and zoom variables
		/// are computed before painting, and the scroll bars and visual percent follow. Focus
		/// returns to the zoom box at the end.
		/// </summary>
		private void OptionsAfterRotation()
		{
			CalculateZoomMiddlePoint(true);
			CalculateZoomVariablesWithActualPicture();
			PaintActualPictureInZoom();
			// Rebuilds the two transformation matrices by ref from pictureBoxZoom and
			// ZoomRect_OrigImage. It runs after the zoom has been recalculated and painted for the
			// rotated picture.
			Utils.CreateTMatrix(this.pictureBoxZoom, ZoomRect_OrigImage, ref TMatrix_OrigToZoomPoints, ref TMatrix_ZoomToOrigPoints);
			PaintZoomScrollBars();
			CalculateZoomVisualPercentWithActualPicture();
			pictureBoxZoom.Focus();
		}

		/// <summary>
		/// The toolbar button shares the menu item's handler, so both toggle the same state.
		/// </summary>
		private void rotateFreeToolStripButton_Click(object sender, System.EventArgs e)
		{
			rotateFreeToolStripMenuItem_Click(sender, e);
		}
		#endregion HandCursor

		/// <summary>
		/// Builds a MeasureResultFile with localized titles, headers and units and the picture
		/// names, then adds one area block and one distance block for each building part in use.
		/// Text fields are laid out as comma-separated cells.
		/// </summary>
		private MeasureResultFile GetMeasureResultFileWithData()
		{
			MeasureResultFile newMeasure = new MeasureResultFile();

			// Despite their names, tab and twoTab hold one and two commas. The title line gets
			// four commas between its first two texts, which leaves three empty cells, and then
			// one more comma before the date.
			string tab = ",";
			string twoTab = ",,";

			// The date is written with spaces around the slashes, for example 2 March of a year as
			// "yyyy / 03 / 02" with the four-digit year filled in.
			newMeasure.titleFile = rm.GetString("String128", CultureClass.culture) + twoTab + twoTab + rm.GetString("String132", CultureClass.culture) + tab + System.DateTime.Now.ToString("yyyy / MM / dd");
			newMeasure.titleArea = tab + rm.GetString("String040", CultureClass.culture);
			newMeasure.titleLength = tab + rm.GetString("String041", CultureClass.culture);

			// Each picture name line is set only for a view that has a file. The file name is
			// shortened to its name without folder or extension.
			if (String.IsNullOrEmpty(PictureFileNameSingle) == false)
			{
				newMeasure.imageFileName = rm.GetString("String204", CultureClass.culture) + tab + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameSingle);
			}

			if (String.IsNullOrEmpty(PictureFileNameN) == false)
			{
				newMeasure.imageFileNameN = rm.GetString("String189", CultureClass.culture) + tab + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameN);
			}

			if (String.IsNullOrEmpty(PictureFileNameS) == false)
			{
				newMeasure.imageFileNameS = rm.GetString("String190", CultureClass.culture) + tab + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameS);
			}

			if (String.IsNullOrEmpty(PictureFileNameE) == false)
			{
				newMeasure.imageFileNameE = rm.GetString("String191", CultureClass.culture) + tab + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameE);
			}

			if (String.IsNullOrEmpty(PictureFileNameW) == false)
			{
				newMeasure.imageFileNameW = rm.GetString("String192", CultureClass.culture) + tab + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameW);
			}

			newMeasure.headerResultDetail = twoTab +
				rm.GetString("String124", CultureClass.culture) + tab +
				rm.GetString("String125", CultureClass.culture) + tab +
				rm.GetString("String134", CultureClass.culture) + tab +
				rm.GetString("String126", CultureClass.culture) + tab +
				rm.GetString("String145", CultureClass.culture) + tab +
				rm.GetString("String210", CultureClass.culture);

			newMeasure.headerTotalResult = twoTab +
				rm.GetString("String124", CultureClass.culture) + tab +
				rm.GetString("String127", CultureClass.culture) + tab +
				rm.GetString("String128", CultureClass.culture) + tab +
				rm.GetString("String126", CultureClass.culture);
				
			newMeasure.titleTotalResult = rm.GetString("String128", CultureClass.culture);
			newMeasure.titleResultDetail = rm.GetString("String129", CultureClass.culture);
			
			newMeasure.areaUnit = rm.GetString("String130", CultureClass.culture);
			newMeasure.distanceUnit = rm.GetString("String131", CultureClass.culture);

			newMeasure.titlePart = twoTab + rm.GetString("String127", CultureClass.culture) + ",";


			// Parts whose partUsed is anything other than 1 are left out of the result. A used
			// part with no areas and no distances adds nothing.
			foreach (BuildingPartObject bpo in PartList)
			{
				if (bpo.partUsed == 1)
				{
					//Areas
					if (bpo.targetAreaList.Count > 0)
					{
						// Totals are recalculated before they are read. A part with both areas and
						// distances runs calcTotal twice, once for each block.
						bpo.calcTotal();

						MeasureResultPartAreaData newArea = new MeasureResultPartAreaData();
						newArea.partName = bpo.partName;
						newArea.totalAreaValue = bpo.totalAreaValue;

						// removeAreaList is read at the same index as targetAreaList, so it must
						// hold at least as many entries. Each reported area is the target area
						// minus its removed total, for example 50.0 − 8.0 = 42.0.
						for (int i = 0; i < bpo.targetAreaList.Count; i++)
						{
							//There's areas and there's remAreas
							double tempAreaValue = (bpo.targetAreaList[i].AreaValue -
								bpo.removeAreaList[i].TotalAreaValue);
							
							AreaInformation areaInfo = new AreaInformation();
							areaInfo.areaName = bpo.targetAreaList[i].AreaName;
							areaInfo.areaValue = tempAreaValue;
							areaInfo.notesString = bpo.targetAreaList[i].PitchOfRoof;

							string Viewstring = String.Empty;
							// The view becomes a localized label. ViewType.All and any other value
							// leave the label empty.
							switch (bpo.targetAreaList[i].View)
							{
								case ViewType.None:
									Viewstring =  rm.GetString("String209", CultureClass.culture);
									break;
								case ViewType.North:
									Viewstring =  rm.GetString("String205", CultureClass.culture);
									break;
								case ViewType.South:
									Viewstring = rm.GetString("String206", CultureClass.culture);
									break;
								case ViewType.East:
									Viewstring = rm.GetString("String207", CultureClass.culture);
									break;
								case ViewType.West:
									Viewstring = rm.GetString("String208", CultureClass.culture);
									break;
								default:
									break;
							}
									
							areaInfo.viewString = Viewstring;
							newArea.resultDetailList.Add(areaInfo);
						}

						newMeasure.areaResultList.Add(newArea);
					}

					//Distances
					if (bpo.distanceList.Count > 0)
					{
						bpo.calcTotal();

						MeasureResultPartDistanceData newDist = new MeasureResultPartDistanceData();
						newDist.partName = bpo.partName;
						newDist.totalDistanceValue = bpo.totalDistance;

						// Each line becomes one detail row named after the line, with its view
						// label.
						foreach (MeasureLine line in bpo.distanceList)
						{
							MeasuredResultDistanceData innerDist = new MeasuredResultDistanceData();

							innerDist.distanceName = line.LineName;
							// The last entry of DistanceList is taken as the line's total, and the
							// entries before it become the detail values. For example, [2.0, 3.5,
							// 5.5] gives a total of 5.5 and details 2.0 and 3.5. An empty
							// DistanceList has no last entry to read.
							innerDist.totalDistance = line.DistanceList[line.DistanceList.Count - 1];


							string Viewstring = String.Empty;
							switch (line.View)
							{
								case ViewType.None:
									Viewstring =  rm.GetString("String209", CultureClass.culture);
									break;
								case ViewType.North:
									Viewstring =  rm.GetString("String205", CultureClass.culture);
									break;
								case ViewType.South:
									Viewstring = rm.GetString("String206", CultureClass.culture);
									break;
								case ViewType.East:
									Viewstring = rm.GetString("String207", CultureClass.culture);
									break;
								case ViewType.West:
									Viewstring = rm.GetString("String208", CultureClass.culture);
									break;
								default:
									break;
							}

							innerDist.viewString = Viewstring;

							// The loop stops one short of the end so that the total is not
							// repeated as a detail.
							for (int i = 0; i < line.DistanceList.Count - 1; i++)
							{
								innerDist.distanceDetail.Add(line.DistanceList[i]);
							}

							newDist.resultDetailList.Add(innerDist);
						}

						newMeasure.distanceResultList.Add(newDist);
					}
				}
			}

			return newMeasure;
		}

		/// <summary>
		/// Opens the declaration dialog modally with the result data, the measurements, the single
		/// picture name, the menu type as an int and the settings.
		/// </summary>
		public void newDeclarationToolStripMenuItemOld_Click(object sender, System.EventArgs e)
		{
			// A new DeclarationClass replaces the current one before the dialog opens, so the
			// dialog always starts from an empty declaration list.
			DeclarationList = new DeclarationClass();

			MeasureResultFile measureResultFile = GetMeasureResultFileWithData();
			string declarationTitle = rm.GetString("String170", CultureClass.culture);

			DeclarationForm declarationForm = new DeclarationForm(
				declarationTitle, measureResultFile, Measurements, DeclarationList,
				PictureFileNameSingle, (int)CurrentMenuType, AppSettings);

			declarationForm.ShowDialog();
		}

		private void openDeclarationToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets up rotation by a drawn line. When the view has a source picture, the cross cursor
		/// is shown, FunctionInt is set to FUNCTION_ROTATE_PICTURE_BY_LINE, and the view's line
		/// list is replaced by a new list holding one empty polyline tagged with view v.
		/// </summary>
		private void rotateByLineToolStripMenuItem_Click(object sender, System.EventArgs e, ref Bitmap thePicture, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
		{
			// The toolbar button is checked even when there is no picture, in which case nothing
			// else changes.
			rotateByLineToolStripButton.Checked = true;

			if (thePicture != null)
			{
				setCursor(CrossCursor);
				FunctionInt = FUNCTION_ROTATE_PICTURE_BY_LINE;

				if (fll != null)
					fll.DeletteAll();

				// Because fll is passed by ref, the new list replaces the form's field for that
				// view (FLineList, FLineListN and so on), not just a local copy.
				fll = new MeasureLineList(LineColor);

				MeasurePolyLine line = new MeasurePolyLine(LineColor);
				line.View = v;
				fll.AddFigure(line);
				
				fll.View = v;
			}
		}

		/// <summary>
		/// View dispatcher for rotate-by-line. It passes the current view so that the new polyline
		/// and list are tagged with it.
		/// </summary>
		private void rotateByLineToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			writeLog("-- rotateByLineToolStripMenuItem_Click");
			switch (this.CurrentViewType)
			{
				case ViewType.None:
					rotateByLineToolStripMenuItem_Click(sender, e, ref SinglePicture, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, CurrentViewType);
					break;
				case ViewType.North:
					rotateByLineToolStripMenuItem_Click(sender, e, ref NorthPicture, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, CurrentViewType);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.South:
					rotateByLineToolStripMenuItem_Click(sender, e, ref SouthPicture, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, CurrentViewType);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.East:
					rotateByLineToolStripMenuItem_Click(sender, e, ref EastPicture, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, CurrentViewType);
					AllPictureNeedsUpdate = true;
					break;
				case ViewType.West:
					rotateByLineToolStripMenuItem_Click(sender, e, ref WestPicture, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, CurrentViewType);
					AllPictureNeedsUpdate = true;
					break;
				default:
					break;
			}
			writeLog("-- rotateByLineStripMenuItem_Click end");
		}

		private void rotateByLineToolStripButton_Click(object sender, System.EventArgs e)
		{
			rotateByLineToolStripMenuItem_Click(sender, e);
		}

		private void calculateRoofAreaToolStripButton_Click(object sender, System.EventArgs e)
		{
			calculateRoofAreaToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Saves TempPicture in the format chosen by the save dialog's 1-based FilterIndex: 1 for
		/// JPEG, 2 for BMP, 3 for GIF. Any other index saves nothing but still logs the start and
		/// end.
		/// </summary>
		private void savePicture()
		{
			try
			{
				sw.WriteLine("-- Begining Save File Function");
				sw.Flush();
				string saveFileName = saveFileDialog1.FileName;

				switch (saveFileDialog1.FilterIndex)
				{
					case 1:
						// The extension test ignores case through ToUpper, but it only accepts the
						// exact extension. For example, "photo.jpeg" becomes "photo.jpeg.jpg".
						if (System.IO.Path.GetExtension(saveFileName).ToUpper() != ".JPG")
						{
							saveFileName += ".jpg";
						}
						System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
						// JPEG is saved with quality 95 on the 0–100 scale.
						EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 95L);

						Utils.NonLockingSave_encoder(TempPicture, saveFileName, System.Drawing.Imaging.ImageFormat.Jpeg, myEncoderParameter);

						sw.WriteLine("-- JPG File Name:" + saveFileDialog1.FileName);
						break;
					case 2:
						if (System.IO.Path.GetExtension(saveFileName).ToUpper() != ".BMP")
						{
							saveFileName += ".bmp";
						}

						Utils.NonLockingSave(TempPicture, saveFileName, System.Drawing.Imaging.ImageFormat.Bmp);

						// The log records the dialog's file name, not saveFileName with any added
						// extension.
						sw.WriteLine("-- BMP File Name:" + saveFileDialog1.FileName);

						break;
					case 3:
						if (System.IO.Path.GetExtension(saveFileName).ToUpper() != ".GIF")
						{
							saveFileName += ".gif";
						}
						// The GIF branch also passes a quality parameter of 95, through the same
						// helper that the JPEG branch uses.
						System.Drawing.Imaging.Encoder myEncoder2 = System.Drawing.Imaging.Encoder.Quality;
						EncoderParameter myEncoderParameter2 = new EncoderParameter(myEncoder2, 95L);

						Utils.NonLockingSave_encoder(TempPicture, saveFileName, System.Drawing.Imaging.ImageFormat.Gif, myEncoderParameter2);

						sw.WriteLine("-- Gif File Name:" + saveFileDialog1.FileName);
						break;
					default:
						break;
				}

				sw.WriteLine("-- Ending Save File Function");
				sw.Flush();
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				MessageBox.Show(rm.GetString("String124", CultureClass.culture), rm.GetString("String101", CultureClass.culture),
					 MessageBoxButtons.OK, MessageBoxIcon.Error);

				// A GDI+ save failure shows an error and then lets the user choose another name or
				// folder; savePicture runs again only for a chosen name, so Cancel ends the retries.
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					savePicture();
				}
			}
			catch (System.IO.IOException)
			{
				// An IOException shows a warning, logs the disk-space message and stops, with no
				// retry, unlike the GDI+ failure above.
				MessageBox.Show(rm.GetString("String338", CultureClass.culture), rm.GetString("String005", CultureClass.culture),
					 MessageBoxButtons.OK, MessageBoxIcon.Warning);
				sw.WriteLine("-- There is not enough space in the disk");
				sw.Flush();
				return;
			}
		}

		/// <summary>
		/// Switches to the single picture when SinglePicture exists. The view type is set first,
		/// all other view buttons are cleared and this one is checked, and then the menu handler
		/// shows the image.
		/// </summary>
		private void toolStripButtonF_Click(object sender, System.EventArgs e)
		{
			if (SinglePicture != null)
			{
				this.CurrentViewType = ViewType.None;

				// Checked is set by hand here, so the button ends up checked whatever its state
				// was after the click.
				if (!toolStripButtonF.Checked)
				{
					toolStripButtonF.Checked = true;
				}

				//for enable the button singleImageToolStripMenuItem
				if (toolStripButtonN.Checked)
				{
					toolStripButtonN.Checked = false;
				}

				if (toolStripButtonS.Checked)
				{
					toolStripButtonS.Checked = false;
				}

				if (toolStripButtonE.Checked)
				{
					toolStripButtonE.Checked = false;
				}

				if (toolStripButtonW.Checked)
				{
					toolStripButtonW.Checked = false;
				}

				if (toolStripButton4Views.Checked)
				{
					toolStripButton4Views.Checked = false;
				}

				// Runs last, after CurrentViewType and the buttons have been updated.
				this.showSingleImageToolStripMenuItem_Click(sender, e);
			}
			else
			{
				// With no single picture, the button is left unchecked and the view does not
				// change.
				toolStripButtonF.Checked = false;
			}
		}

		/// <summary>
		/// North counterpart of the single-view button. It works only when NorthPicture exists and
		/// leaves the button unchecked otherwise.
		/// </summary>
		private void toolStripButtonN_Click(object sender, System.EventArgs e)
		{
			if (NorthPicture != null)
			{
				this.CurrentViewType = ViewType.North;

				if(toolStripButtonF.Checked)
				{
					toolStripButtonF.Checked = false;
				}

				if(!toolStripButtonN.Checked)
				{
					toolStripButtonN.Checked = true;
				}
				
				//for enable the button singleImageToolStripMenuItem
				if(toolStripButtonS.Checked)
				{
					toolStripButtonS.Checked = false;
				}
				
				if(toolStripButtonE.Checked)
				{
					toolStripButtonE.Checked = false;
				}

				if(toolStripButtonW.Checked)
				{
					toolStripButtonW.Checked = false;
				}

				if (toolStripButton4Views.Checked)
				{
					toolStripButton4Views.Checked = false;
				}

				// Shows the north view only after every other view button, including the four-view
				// one, has been cleared.
				northElevationToolStripMenuItem_Click(sender, e);
			}
			else
			{
				toolStripButtonN.Checked = false;
			}
		}

		/// <summary>
		/// South counterpart. It sets CurrentViewType to South, clears the other buttons and calls
		/// the south menu handler, or leaves the button unchecked when SouthPicture is null.
		/// </summary>
		private void toolStripButtonS_Click(object sender, System.EventArgs e)
		{
			if(SouthPicture != null)
			{
				this.CurrentViewType = ViewType.South;


				if(toolStripButtonF.Checked)
				{
					toolStripButtonF.Checked = false;
				}
				
				if(toolStripButtonN.Checked)
				{
					toolStripButtonN.Checked = false;
				}
				
				if(!toolStripButtonS.Checked)
				{
					toolStripButtonS.Checked = true;
				}

				//for enable the button singleImageToolStripMenuItem
				if(toolStripButtonE.Checked == true)
				{ 
					toolStripButtonE.Checked = false;
				}

				if(toolStripButtonW.Checked == true)
				{
					toolStripButtonW.Checked = false;
				}

				if (toolStripButton4Views.Checked)
				{
					toolStripButton4Views.Checked = false;
				}
				
				southElevationToolStripMenuItem_Click(sender, e);
			}
			else
			{
				toolStripButtonS.Checked = false;
			}
		}
	}
}
