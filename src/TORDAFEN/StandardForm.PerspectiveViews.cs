/*
 * Handles elevation view switching, real-size scale changes, perspective correction and automatic
 * segmentation, multi-picture loading, declaration dialogs and cut selection for the main form.
 * Each elevation has its own set of fields (FObjectN/FAreaN/FAreaRemN/FLineListN and the S, E and
 * W counterparts, plus an unsuffixed set for ViewType.None), and CurrentViewType decides which set
 * a handler works on. PerspPicture, PRegions and the perspective transform fields
 * (TMatrix_OrigToPersp, MinX_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp) are single fields
 * shared by every view, so resetting one view also discards them. Automatic segmentation runs on a
 * BackgroundWorker while a modal progress form blocks the UI thread, and the worker's completion
 * handler closes that form. Loading new elevation pictures clears that view's measurement objects
 * and removes result rows and part entries that belonged to a replaced picture.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using System.IO;
using System.Media;
using System.Text;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using System.Security.Cryptography.X509Certificates;
using PdfiumViewer;

namespace TORDAFEN
{
	public partial class  StandardForm : Form
	{
		/// <summary>
		/// Switches to the east elevation, but only when EastPicture is loaded. The other view
		/// buttons are unchecked so that E is the only checked one. CurrentViewType is set before
		/// eastElevationToolStripMenuItem_Click runs, so that handler already sees the east view.
		/// </summary>
		private void toolStripButtonE_Click(object sender, EventArgs e)
		{
			if (EastPicture != null)
			{
				this.CurrentViewType = ViewType.East;
				// Each button is written only when its Checked state has to change, which leaves
				// unchanged buttons alone.
				if (this.toolStripButtonF.Checked == true)
				{
					this.toolStripButtonF.Checked = false;
				}
				if (this.toolStripButtonN.Checked == true)
				{
					this.toolStripButtonN.Checked = false;
				}
				if (this.toolStripButtonS.Checked == true)
				{
					this.toolStripButtonS.Checked = false;
				}
				if (this.toolStripButtonE.Checked == false)
				{
					this.toolStripButtonE.Checked = true;
				}
				if (this.toolStripButtonW.Checked == true)
				{
					this.toolStripButtonW.Checked = false;
				}
				if (this.toolStripButton4Views.Checked == true)
				{
					this.toolStripButton4Views.Checked = false;
				}
				eastElevationToolStripMenuItem_Click(sender, e);
			}
			else
			{
				// With no east picture the button is forced back to unchecked, and the view, the
				// other buttons and CurrentViewType stay as they were.
				this.toolStripButtonE.Checked = false;
			}
		}
		
		/// <summary>
		/// Does the same as the east handler for the west elevation: it needs WestPicture, checks
		/// only W, sets ViewType.West, then delegates to westElevationToolStripMenuItem_Click.
		/// </summary>
		private void toolStripButtonW_Click(object sender, EventArgs e)
		{
			if (WestPicture != null)
			{
				this.CurrentViewType = ViewType.West;
				if (this.toolStripButtonF.Checked == true)
				{
					this.toolStripButtonF.Checked = false;
				}
				if (this.toolStripButtonN.Checked == true)
				{
					this.toolStripButtonN.Checked = false;
				}
				if (this.toolStripButtonS.Checked == true)
				{
					this.toolStripButtonS.Checked = false;
				}
				if (this.toolStripButtonE.Checked == true)
				{
					this.toolStripButtonE.Checked = false;
				}
				if (this.toolStripButtonW.Checked == false)
				{
					this.toolStripButtonW.Checked = true;
				}
				if (this.toolStripButton4Views.Checked == true)
				{
					this.toolStripButton4Views.Checked = false;
				}
				westElevationToolStripMenuItem_Click(sender, e);
			}
			else
			{
					this.toolStripButtonW.Checked = false;
			}
		}
		
		/// <summary>
		/// Switches to the combined four-view display. Unlike the single-view buttons it needs no
		/// picture to be loaded, and it leaves only the 4Views button checked before delegating to
		/// showAllElevationsToolStripMenuItem_Click.
		/// </summary>
		private void toolStripButton4Views_Click(object sender, EventArgs e)
		{
			this.CurrentViewType = ViewType.All;
			if (this.toolStripButtonF.Checked == true)
			{
				this.toolStripButtonF.Checked = false;
			}
			if (this.toolStripButtonN.Checked == true)
			{
				this.toolStripButtonN.Checked = false;
			}
			if (this.toolStripButtonS.Checked == true)
			{
				this.toolStripButtonS.Checked = false;
			}
			if (this.toolStripButtonE.Checked == true)
			{
				this.toolStripButtonE.Checked = false;
			}
			if (this.toolStripButtonW.Checked == true)
			{
				this.toolStripButtonW.Checked = false;
			}
			if (this.toolStripButton4Views.Checked == false)
			{
				this.toolStripButton4Views.Checked = true;
			}
			showAllElevationsToolStripMenuItem_Click(sender, e);
		}
		
		/// <summary>
		/// Lets the user enter the real width and height of a finished reference object. The object
		/// is edited through the copy auxObj, so cancelling leaves fo unchanged. The dialog opens
		/// only when fo is non-null, Completed and HasDimentions. The method returns true only when
		/// the user accepted and also confirmed overwriting existing results. When there are no
		/// results the new size is applied and false is returned, and declining the confirmation
		/// returns false without applying anything.
		/// </summary>
		private bool updateObject(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
		{
			bool deleteObj = false;
			if (fo!= null && fo.Completed && fo.HasDimentions)
			{
				MeasureObject auxObj = new MeasureObject(fo);
				DimensionForm fmD = new DimensionForm();
				fmD.Fig = auxObj;
				// Places the dialog relative to the object on screen, using the dialog's own width
				// and height to compute the position.
				fmD.DesktopLocation = Utils.DimensionFormLocation(this.panelImage, this.pictureBoxImage, auxObj, fmD.Width, fmD.Height);
				DialogResult rs = fmD.ShowDialog(this);
				switch (rs)
				{
					case System.Windows.Forms.DialogResult.OK:
						// Existing result rows were measured with the old scale, so changing the
						// size needs explicit confirmation.
						if (this.resultDataGridView.RowCount > 0)
						{
							if (MessageBox.Show("既に計測したデータを変更しますか？", this.selectScaleToolStripButton.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
							{
								deleteObj = true;
								// The base size boxes are cleared here and refilled from fo after
								// the new dimensions are set.
								this.textBoxBaseW.Text = "";
								this.textBoxBaseH.Text = "";
							}
							else
							{
								// Declining aborts before SetDimensions, so fo keeps its old size
								// and the caller skips recomputing the parts.
								return false;
							}
						}
						fo.SetDimensions(auxObj.Width, auxObj.Height);
						writeLog("-- Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
						// In Photo mode the perspective correction depends on the object's real
						// size, so the matrix and the corrected image are recomputed and the
						// perspective panel is shown again.
						if (this.CurrentMenuType == MenuType.Photo)
						{
							CalculatePerspective_Matrix(fo);
							CalculatePerspective_Image(fo);
							ShowPerspectivePictureBox(true);
						}
						this.textBoxBaseW.Text = fo.Width.ToString();
						this.textBoxBaseH.Text = fo.Height.ToString();
						scaleChange.Enabled = true;
						this.setCursor(Cursors.Default);
						//--Menu items
						this.ObjectSelection_MenuOptionsStatus();
						break;
					// Only auxObj was edited, so fo still holds its previous width and height and
					// only a repaint is needed.
					case System.Windows.Forms.DialogResult.Cancel:
						this.pictureBoxImage.Invalidate();
						writeLog("-- Width and Height dimensions cancelled kepping old values-- Width = " + fo.Width.ToString() + " , Height = " + fo.Height.ToString());
						break;
				}
			}
			return deleteObj;
		}

		/// <summary>
		/// Runs the dimension dialog on the reference object of the current view. When the user
		/// confirmed a change to existing data, every used building part is re-projected and the
		/// part list is refreshed. ViewType.All has no single reference object and does nothing.
		/// </summary>
		private void scaleChange_Click(object sender, EventArgs e)
		{
			writeLog("-- scaleChange_Click start");
			bool deleteObj = false;
			switch (this.CurrentViewType)
			{
				case ViewType.None:
					// ViewType.None uses the unsuffixed field set. PRegions is passed in every
					// case because regions are shared by all views.
					deleteObj = updateObject(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
					break;
				case ViewType.North:
					deleteObj = updateObject(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
					break;
				case ViewType.South :
					deleteObj = updateObject(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
					break;
				case ViewType.East:
					deleteObj = updateObject(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
					break;
				case ViewType.West :
					deleteObj = updateObject(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
					break;
				case ViewType.All:
					break;
			}
			// Reached only when updateObject returned true, meaning new dimensions were applied
			// over existing results.
			if (deleteObj)
			{
				foreach (BuildingPartObject a in PartList)
				{
					// Only parts marked with partUsed == 1 are recomputed; other parts keep their
					// values.
					if (a.partUsed == 1)
					{
						if (this.CurrentMenuType == MenuType.Drawing)
						{
							// Each reference object whose View equals the current view is applied
							// in turn, so in Drawing mode the part gets the object's raw Points.
							if (FObject != null && FObject.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObject, FObject.Points);
							}
							if (FObjectN != null && FObjectN.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectN, FObjectN.Points);
							}
							if (FObjectS != null && FObjectS.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectS, FObjectS.Points);
							}
							if (FObjectE != null && FObjectE.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectE, FObjectE.Points);
							}
							if (FObjectW != null && FObjectW.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectW, FObjectW.Points);
							}
						}
						else if (this.CurrentMenuType == MenuType.Photo)
						{
							// In Photo mode the part also receives the original-to-perspective
							// matrix, the perspective offsets and, when IsBigPersp is set, the
							// big-to-small matrix, so measurements follow the corrected image.
							if (FObject != null && FObject.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObject, this.TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
							}
							if (FObjectN != null && FObjectN.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectN, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
							}
							if (FObjectS != null && FObjectS.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectS, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
							}
							if (FObjectE != null && FObjectE.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectE, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
							}
							if (FObjectW != null && FObjectW.View == this.CurrentViewType)
							{
								a.updateViewWithObject(FObjectW, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
							}
						}
					}
				}
				//-- explode measurements in measurement data
				UpdatePartList();
				this.Invalidate();
			} // deleteObj
			writeLog("-- scaleChange_Click end");
		}
		
		/// <summary>
		/// Starts dragging the perspective panel by remembering which control was grabbed and
		/// where, in that control's own coordinates.
		/// </summary>
		private void panelPerspective_MouseDown(object sender, MouseEventArgs e)
		{
			this.activeControl = sender as Control;
			this.previousLocation = e.Location;
			this.Cursor = Cursors.Hand;
		} // End panelPerspective_MouseDown
		
		/// <summary>
		/// previousLocation is never updated while moving. Because the control moves with the
		/// cursor, the grab point stays fixed in its own coordinates. For example, grabbing at
		/// (10,10) and moving to (15,12) shifts the control by (5,2), which puts the cursor back at
		/// (10,10).
		/// </summary>
		private void panelPerspective_MouseMove(object sender, MouseEventArgs e)
		{
			// Moves only the control that received MouseDown; after MouseUp clears activeControl
			// nothing moves.
			if (this.activeControl != null && this.activeControl == sender as Control)
			{
				Point newLocation = this.activeControl.Location;
				newLocation.Offset(e.Location.X - this.previousLocation.X, e.Location.Y - this.previousLocation.Y);
				this.activeControl.Location = newLocation;
			}
		} // End panelPerspective_MouseMove
		
		private void panelPerspective_MouseUp(object sender, MouseEventArgs e)
		{
			this.activeControl = null;
			this.Cursor = Cursors.Default;
		} // End panelPerspective_MouseUp
		/// <summary>
		/// Forwards the picture box's mouse events to the panel handlers so that dragging the
		/// picture moves the whole panel. The coordinates belong to the picture box, but because
		/// both move together the computed offset is the same.
		/// </summary>
		private void pictureBoxPerspective_MouseDown(object sender, MouseEventArgs e)
		{
			this.panelPerspective_MouseDown(this.panelPerspective, e);
		}
		
		private void pictureBoxPerspective_MouseMove(object sender, MouseEventArgs e)
		{
			this.panelPerspective_MouseMove(this.panelPerspective, e);
		}
		
		private void pictureBoxPerspective_MouseUp(object sender, MouseEventArgs e)
		{
			this.panelPerspective_MouseUp(this.panelPerspective, e);
		}
		
		/// <summary>
		/// Saves the perspective-corrected picture as BMP, JPG or GIF. It does nothing when
		/// PerspPicture is null, and the default choice is JPG (FilterIndex 2). The suggested file
		/// name is the loaded picture's name without extension plus a fixed suffix.
		/// </summary>
		private void savePerspToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (PerspPicture != null)
			{
				writeLog("-- savePerspToolStripMenuItem_Click");
				this.saveFileDialog1.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif";
				this.saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(PictureFileName) + "_正面化画像";
				this.saveFileDialog1.FilterIndex = 2;
				this.saveFileDialog1.Title = rm.GetString("String095", CultureClass.culture);
                this.saveFileDialog1.RestoreDirectory = true;
				if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					// IO and access errors are shown to the user and logged; any other exception
					// propagates. The finally block resets the cursor on every path.
					try
					{
						this.Cursor = Cursors.WaitCursor;
						using Bitmap bmp1 = new Bitmap(PerspPicture);
						Graphics gr1 = Graphics.FromImage(bmp1);
						
						gr1.Dispose();
							// FilterIndex 1 selects BMP and 3 selects GIF; any other index keeps
							// JPEG.
							ImageFormat imgF = ImageFormat.Jpeg;
							if (this.saveFileDialog1.FilterIndex == 1)
							{
								imgF = ImageFormat.Bmp;
							}
							else if (this.saveFileDialog1.FilterIndex == 3)
							{
								imgF = ImageFormat.Gif;
							}
							bmp1.Save(this.saveFileDialog1.FileName, imgF);
							bmp1.Dispose();
							this.Cursor = Cursors.Default;
					}
					
					catch (System.IO.IOException IOe)
					{
						MessageBox.Show(IOe.Message);
                        writeLog("Error in savePerspToolStripMenuItem_Click " );
                        writeLog(IOe.Message);
					}
					
					catch (System.UnauthorizedAccessException AUe)
					{
						MessageBox.Show(AUe.Message);
                        writeLog("Error in savePerspToolStripMenuItem_Click") ;
                        writeLog(AUe.Message);
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                    writeLog("-- savePerspToolStripMenuItem_Click saved ");

					
				}
                else
                    writeLog("-- savePerspToolStripMenuItem_Click cancelled ");

            } // End - if there is a picture
		}
        
        /// <summary>
        /// Resets one view for a new perspective correction. It clears the old projection and
        /// reference objects, hides the perspective panel and disposes the shared PerspPicture. It
        /// then clears that view's areas, lines and the shared regions, and creates a fresh
        /// four-point polygon tagged with view v. Because foP is passed by ref, the caller's field
        /// is replaced.
        /// </summary>
        private void initializeObjectProy(ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR,
                                          ref MeasureLineList fll, ref PictureRegions r, ViewType v)
        {
            if (foP != null)
            {
                foP.DeletteAll();
            }

            if (fo != null)
            {
                fo.DeletteAll();
            }

            if (this.panelPerspective.Visible)
            {
                this.HidePerspectivePictureBox();
            }

            // PerspPicture is one field for all views, so starting a correction in any view
            // discards it.
            if (PerspPicture != null)
            {
                PerspPicture.Dispose();
                PerspPicture = null;
            }

            if (fa != null) fa.DeletteAll();
            if (r != null) r.DeleteAll();
            if (aR != null) aR.DeletteAll();
            if (fll != null) fll.DeletteAll();

            foP = new MeasureObjectPolygon4(ObjectProyColor);
            foP.View = v;
        }
        
        /// <summary>
        /// Starts perspective correction for the current view: it sets the cross cursor and
        /// FunctionInt, then resets that view's objects. ViewType.All resets nothing, but the
        /// cursor and FunctionInt are still changed.
        /// </summary>
        private void toolsPerspCorrectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            writeLog("-- toolsPerspCorrectionToolStripMenuItem_Click ");


            this.Cursor = this.CrossCursor;
            FunctionInt = 0;

            switch (this.CurrentViewType)
            {
                case ViewType.None:
                    initializeObjectProy(ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions, this.CurrentViewType);
                    break;
                case ViewType.North:
                    initializeObjectProy(ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, this.CurrentViewType);
                    break;
                case ViewType.South:
                    initializeObjectProy(ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, this.CurrentViewType);
                    break;
                case ViewType.East:
                    initializeObjectProy(ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, this.CurrentViewType);
                    break;
                case ViewType.West:
                    initializeObjectProy(ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, this.CurrentViewType);
                    break;
                case ViewType.All:
                    break;
            }

            this.pictureBoxImage.Invalidate();
        }

		/// <summary>
		/// Starts automatic segmentation inside the measured area. FArea's points are mapped from
		/// the original picture into perspective coordinates with the Min offsets. When IsBigPersp
		/// is set they are mapped again into the smaller perspective picture, and the result
		/// becomes the limit polygon of a new PRegions. Only the unsuffixed FArea is read here.
		/// </summary>
		private void AutomaticSegmentation()
		{
			// Used for calcules
			this.PRegions = new PictureRegions(AreaRemColor);
			Point perspPoint, regionPoint;
			for (int j = 0; j< FArea.Points.Count; j++)
			{
				perspPoint = Utils.TransformPointWithMatrix_Min(FArea.Points[j], TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
				regionPoint = System.Drawing.Point.Empty;
				if (this.IsBigPersp)
				{
					regionPoint = Utils.TransformPointWithMatrix(perspPoint, TMatrix_BigToSmallPersp);
				}
				else
				{
					regionPoint = perspPoint;
				}
				this.PRegions.Limits.AddPoint(regionPoint.X, regionPoint.Y);
			}

			
			// The worker receives a copy of OriginalPicture in TempPicture, so the background
			// thread does not use OriginalPicture.
			TempPicture = new Bitmap(OriginalPicture);
			BackgroundWorker bw1 = new BackgroundWorker();
			bw1.DoWork += new DoWorkEventHandler(bw_DoParamMask);
			bw1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted_ParamMask);
			
			this.m_fmProgress = new fmProgress();
			// Reading Handle forces the progress form's window to be created before the worker
			// starts reporting to it.
			IntPtr Handle1 = this.m_fmProgress.Handle;
			this.m_fmProgress.Begin(0, 100, rm.GetString("String071", CultureClass.culture) + "...", rm.GetString("String072", CultureClass.culture));
			bw1.RunWorkerAsync();
			// ShowDialog blocks until the completion handler closes the form. That handler runs on
			// the UI thread because the worker was started from it.
			this.m_fmProgress.ShowDialog();
			// The completion handler also nulls this field; clearing it here covers the case where
			// the dialog returned first.
			this.m_fmProgress = null;
		}
		
		/// <summary>
		/// Runs on the worker thread. If the progress form was already cancelled it stops at once.
		/// Otherwise it reports 10%, hands the form and e to the segmentation so progress and
		/// cancellation can reach it, and reports 100% at the end. PerspPicture and SegmMatrix are
		/// passed by ref and can be replaced by the algorithm.
		/// </summary>
		private void bw_DoParamMask(object sender, DoWorkEventArgs e)
		{
			if (m_fmProgress.Cancel)
			{
				e.Cancel = true;
				return;
			}

            this.m_fmProgress.StepTo(10);

			SegmentationAlgorithm.CreateRegionsFromPicture_ParamMask_PW(TempPicture,
                ref PerspPicture, TMatrix_OrigToPersp, TMatrix_PerspToOrig,
                MinX_PerspPicture, MinY_PerspPicture,
                MaxX_PerspPicture, MaxY_PerspPicture, this.Baundwidth, ref SegmMatrix,
                PRegions, m_fmProgress, e);

            this.m_fmProgress.StepTo(100);
        }
        
        /// <summary>
        /// Runs on the UI thread after the worker ends, and closing the progress form makes its
        /// ShowDialog return. On cancellation the regions, PerspPicture and TempPicture are
        /// discarded and FunctionInt is reset. On success only TempPicture is released, and
        /// PerspPicture and PRegions are kept for manual editing.
        /// </summary>
        private void bw_RunWorkerCompleted_ParamMask(object sender, RunWorkerCompletedEventArgs e)
        {
            // Brings the main form back to the front after the progress dialog.
            this.Activate();
			if (this.m_fmProgress != null)
			{
				m_fmProgress.Close();
				this.m_fmProgress = null;
			}
            // An error is reported in a message box and ends the handler, so no success is shown.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }
			
			// Cancellation leaves partial results, so all segmentation output is discarded before
			// the user is told.
			if (e.Cancelled)
			{
				if (PRegions != null) PRegions.DeleteAll();
				this.FunctionInt = FUNCTION_NOTHING;
				this.setCursor(Cursors.Default);
				
				if (PerspPicture != null)
				{
					PerspPicture.Dispose();
					PerspPicture = null;
				}
				if (TempPicture != null)
				{
					TempPicture.Dispose();
				}
				MessageBox.Show(this, rm.GetString("String074", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				writeLog("-- Aborting Automatic Masking");
				return;
			}
			
			//--masking is finished note that picture MUST be updatetd but first the masking needs to be changed manually
			TempPicture.Dispose();
			MessageBox.Show(this, rm.GetString("String073", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			writeLog("-- Ending Automatic Masking");
		}
		
		/// <summary>
		/// Clears earlier removal areas and regions and then segments, but only when FArea is
		/// completed. The region-based removal menu is enabled in both cases.
		/// </summary>
		private void toolsSegmentationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			writeLog("-- toolsSegmentationToolStripMenuItem_Click");
			if (this.FAreaRem != null) FAreaRem.DeletteAll();
			if (this.PRegions != null) this.PRegions.DeleteAll();
			if (FArea.Completed)
			{
				this.AutomaticSegmentation();
			}
			this.selectRemovingAreaWithRegionToolStripMenuItem.Enabled = true;
			writeLog("-- toolsSegmentationToolStripMenuItem_Click end");
		}
		
		/// <summary>
		/// The toolbar button runs the same code as the menu item.
		/// </summary>
		private void segmentationToolStripButton_Click(object sender, EventArgs e)
		{
			this.toolsSegmentationToolStripMenuItem_Click(sender, e);
		}
		
		private void resultDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
		}
		
		/// <summary>
		/// Lets the user load or replace the north, south, east and west pictures. Each changed
		/// picture is copied in, that view's measurement objects are cleared and its view controls
		/// are enabled. The form then switches to the first available view. When an already loaded
		/// picture was replaced and results exist, it offers saving and then removes the result
		/// rows and part entries of the replaced views. Finally it moves to the combined view.
		/// </summary>
		private void openNSEWPictureToolStripMenuItem_Click(object sender, EventArgs e)
		{
			createNSEWForm fmNSEW = new createNSEWForm();
            fmNSEW.NImage = NorthPicture;
            fmNSEW.SImage = SouthPicture;
            fmNSEW.EImage = EastPicture;
            fmNSEW.WImage = WestPicture;
			// Records which pictures existed before the dialog, so that loading a view for the
			// first time can be told apart from replacing it.
			bool northBefore = NorthPicture != null;
			bool southBefore = SouthPicture != null;
			bool eastBefore = EastPicture != null;
			bool westBefore = WestPicture != null;
            if (fmNSEW.ShowDialog() == DialogResult.OK)
            {
                if (fmNSEW.NImageChanged)
                {
					// The dialog's image is copied into a new Bitmap for the form's own field.
					NorthPicture = new Bitmap(fmNSEW.NImage);
					if (FObjectN != null) FObjectN.DeletteAll();
					if (FObjectProyN != null) FObjectProyN.DeletteAll();
					if (this.panelPerspective.Visible)
					{
						this.HidePerspectivePictureBox();
					}
					// The perspective picture is shared, so replacing any single elevation
					// discards it.
					if (this.PerspPicture != null)
					{
						this.PerspPicture.Dispose();
						this.PerspPicture = null;
					}
					if (FAreaN != null) FAreaN.DeletteAll();
					if (FAreaRemN != null) FAreaRemN.DeletteAll();
					if (FLineListN != null) FLineListN.DeletteAll();
					this.toolStripButtonN.Enabled = true;
					this.northElevationToolStripMenuItem.Enabled = true;
                }
                if (fmNSEW.SImageChanged)
                {
					SouthPicture = new Bitmap(fmNSEW.SImage);
					if (FObjectS != null) FObjectS.DeletteAll();
					if (FObjectProyS != null) FObjectProyS.DeletteAll();
					if (this.panelPerspective.Visible)
					{
						this.HidePerspectivePictureBox();
					}
					if (this.PerspPicture != null)
					{
						this.PerspPicture.Dispose();
						this.PerspPicture = null;
					}
					if (FAreaS != null) FAreaS.DeletteAll();
					if (FAreaRemS != null) FAreaRemS.DeletteAll();
					if (FLineListS != null) FLineListS.DeletteAll();
					this.toolStripButtonS.Enabled = true;
					this.southElevationToolStripMenuItem.Enabled = true;
                }
                if (fmNSEW.EImageChanged)
                {
					EastPicture = new Bitmap(fmNSEW.EImage);
					if (FObjectE != null) FObjectE.DeletteAll();
					if (FObjectProyE != null) FObjectProyE.DeletteAll();
					if (this.panelPerspective.Visible)
					{
						this.HidePerspectivePictureBox();
					}
					if (this.PerspPicture != null)
					{
						this.PerspPicture.Dispose();
						this.PerspPicture = null;
					}
					if (FAreaE != null) FAreaE.DeletteAll();
					if (FAreaRemE != null) FAreaRemE.DeletteAll();
					if (FLineListE != null) FLineListE.DeletteAll();
					this.toolStripButtonE.Enabled = true;
					this.eastElevationToolStripMenuItem.Enabled = true;
                }
                if (fmNSEW.WImageChanged)
                {
					WestPicture = new Bitmap(fmNSEW.WImage);
					if (FObjectW != null) FObjectW.DeletteAll();
					if (FObjectProyW != null) FObjectProyW.DeletteAll();
					if (this.panelPerspective.Visible)
					{
						this.HidePerspectivePictureBox();
					}
					if (this.PerspPicture != null)
					{
						this.PerspPicture.Dispose();
						this.PerspPicture = null;
					}
					if (FAreaW != null) FAreaW.DeletteAll();
					if (FAreaRemW != null) FAreaRemW.DeletteAll();
					if (FLineListW != null) FLineListW.DeletteAll();
					this.toolStripButtonW.Enabled = true;
					this.westElevationToolStripMenuItem.Enabled = true;
                }
				checkEnableShow4Views();
				//-- Free PictureZoom as soon as possible
				if (PictureZoom != null) PictureZoom.Dispose();
				//--Change the view to the first available picture
                if (NorthPicture != null)
                {
                    // Views are tried in north, south, east, west order, and the first loaded
                    // picture becomes the current view.
                    this.toolStripButtonN_Click(sender, e);
                }
                else if (SouthPicture != null)
                {
                    this.toolStripButtonS_Click(sender, e);
                }
                else if (EastPicture != null)
                {
                    this.toolStripButtonE_Click(sender, e);
                }
                else if (WestPicture != null)
                {
                    this.toolStripButtonW_Click(sender, e);
                }
				OpenPicture_MenuOptionsStatus();
				this.panelPerspective.Visible = false;
				this.setCursor(Cursors.Default);
				this.FunctionInt = FUNCTION_NOTHING;
                // Only replacing a picture that was already loaded can invalidate existing
                // results; a first load cannot.
                if ( (northBefore && fmNSEW.NImageChanged)  ||
					(southBefore && fmNSEW.SImageChanged)  ||
					(eastBefore && fmNSEW.EImageChanged)  ||
					(westBefore && fmNSEW.WImageChanged)
					)
                {
                    if (this.resultDataGridView.RowCount > 0)
                    {
                        DialogResult ret = MessageBox.Show(rm.GetString("String090", CultureClass.culture), rm.GetString("String014", CultureClass.culture),
                                               MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

						if (ret == DialogResult.Yes)
						{
							// Gives the user the chance to save the results before the rows of
							// replaced views are deleted.
							this.saveKSXToolStripMenuItem_Click(sender, e);
						}
                        // Check if any of the replaced views is used selected
                        for (int i = this.resultDataGridView.RowCount - 1; i >= 0; i--)
                        {
                            // Rows are visited from last to first, so removing a row does not
                            // shift rows still to be checked. Cell 6 holds the view name (parsed
                            // ignoring case), cell 3 the PartList index, cell 4 the measurement
                            // type and cell 5 the figure index. All of them must be strings, or
                            // the casts and int.Parse fail.
                            DataGridViewRow oldRow = this.resultDataGridView.Rows[i];
                            ViewType oldView = (ViewType)Enum.Parse(typeof(ViewType),
                                (string)this.resultDataGridView.Rows[i].Cells[6].Value, true);
                            int index = int.Parse((string)this.resultDataGridView.Rows[i].Cells[3].Value);
                            int type = int.Parse((string)this.resultDataGridView.Rows[i].Cells[4].Value);
                            int fIndex = int.Parse((string)this.resultDataGridView.Rows[i].Cells[5].Value);
                            switch (oldView)
                            {
                            	// Rows tagged None or All are never removed by a picture
                            	// replacement.
                            	case ViewType.None:
                            		break;
                                case ViewType.North:
                                    if (fmNSEW.NImageChanged)
                                    {
                                        this.resultDataGridView.Rows.Remove(oldRow);
                                        if (type == 6) // removeArea
                                        {
                                            // targetAreaList and removeAreaList are indexed in
                                            // parallel, so the same index is removed from both to
                                            // keep them paired.
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Area); // we want to find removeAreaList index: 0
                                            PartList[index].targetAreaList.RemoveAt(ind);
                                            PartList[index].removeAreaList.RemoveAt(ind);
                                        }
                                        else // distance
                                        {
                                            // Any type other than 6 is treated as a distance and
                                            // removed from distanceList at the index found for
                                            // MeasureType.Distance.
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Distance); // we want to find distance index :1
                                            PartList[index].distanceList.RemoveAt(ind);
                                        }
                                    }
                                    break;
                                case ViewType.South:
                                    if (fmNSEW.SImageChanged)
                                    {
                                        this.resultDataGridView.Rows.Remove(oldRow);
                                        if (type == 6) // removeArea
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Area); // we want to find removeAreaList index: 0
                                            PartList[index].targetAreaList.RemoveAt(ind);
                                            PartList[index].removeAreaList.RemoveAt(ind);
                                        }
                                        else // distance
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Distance); // we want to find distance index :1
                                            PartList[index].distanceList.RemoveAt(ind);
                                        }
                                    }
                                    break;
                                case ViewType.East:
                                    if (fmNSEW.EImageChanged)
                                    {
                                        this.resultDataGridView.Rows.Remove(oldRow);
                                        if (type == 6) // removeArea
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Area); // we want to find removeAreaList index: 0
                                            PartList[index].targetAreaList.RemoveAt(ind);
                                            PartList[index].removeAreaList.RemoveAt(ind);
                                        }
                                        else // distance
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Distance); // we want to find distance index :1
                                            PartList[index].distanceList.RemoveAt(ind);
                                        }
                                    }
                                    break;
                                case ViewType.West:
                                    if (fmNSEW.WImageChanged)
                                    {
                                        this.resultDataGridView.Rows.Remove(oldRow);
                                        if (type == 6) // removeArea
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Area); // we want to find removeAreaList index: 0
                                            PartList[index].targetAreaList.RemoveAt(ind);
                                            PartList[index].removeAreaList.RemoveAt(ind);
                                        }
                                        else // distance
                                        {
                                            int ind = PartList[index].findResultIndex(fIndex, (int)MeasureType.Distance); // we want to find distance index :1
                                            PartList[index].distanceList.RemoveAt(ind);
                                        }
                                    }
                                    break;
								case ViewType.All:
									break;
								default:
									break;
                            }
                        }
                    }
                }
                // Clears the selection and sets selectedMeasureIndex to -2 so that no measurement
                // stays selected after the lists changed; the tab buttons are disabled with it.
                this.resultDataGridView.ClearSelection();
                selectedMeasureIndex = -2;
                setTabButtonMenuEnabled(false);
                //-- Do not allow rotation when first open picture
                RefPointToRotate = new System.Drawing.Point(pictureBoxZoom.Width / 2, pictureBoxZoom.Height / 2);
                NewPointToRotate = new System.Drawing.Point(RefPointToRotate.X + 20, RefPointToRotate.Y);
                RotateActived = false;

				//--Update AllPicture
				if (NorthPicture != null || SouthPicture != null || EastPicture != null || WestPicture != null)
				{
					// The combined picture is flagged for rebuilding before the form switches to
					// the four-view display, which replaces the single view chosen earlier.
					this.AllPictureNeedsUpdate = true;
					this.toolStripButton4Views_Click(sender,e);
				}
			}
		}
		
		
		private void openNSEWPictureToolStripButton_Click(object sender, EventArgs e)
		{
			this.openNSEWPictureToolStripMenuItem_Click(sender, e);
		}
		
		/// <summary>
		/// Drops the current single picture and resets the base size, scale button, cursor and
		/// FunctionInt, then runs the normal picture-open command.
		/// </summary>
		private void openPictureFToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (SinglePicture != null)
			{
				SinglePicture.Dispose();
			}
			this.textBoxBaseW.Text = "";
			this.textBoxBaseH.Text = "";
			this.scaleChange.Enabled = false;
			this.setCursor(Cursors.Default);
			this.FunctionInt = FUNCTION_NOTHING;
			pictureBoxZoom.Invalidate();  // Refresh image
			this.openPictureToolStripMenuItem_Click(sender, e);
			
		}

        /// <summary>
        /// Creates a new declaration whose headers come from the resources of the current culture,
        /// and opens the declaration editor with the current measurement data. DeclarationList is
        /// replaced before the dialog opens, so cancelling still leaves the new list in place.
        /// </summary>
        public void newDeclarationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeclarationList = new DeclarationClass();
            DeclarationList.DeclarationHeader = rm.GetString("String154", CultureClass.culture);
            DeclarationList.WorkHeader = rm.GetString("String155", CultureClass.culture);
			DeclarationList.CompanyHeader = rm.GetString("String156", CultureClass.culture);
            DeclarationList.AreaHeader = rm.GetString("String157", CultureClass.culture);
            DeclarationList.UnitHeader = rm.GetString("String158", CultureClass.culture);
			DeclarationList.PriceXUnitHeader = rm.GetString("String159", CultureClass.culture);
			DeclarationList.PriceHeader = rm.GetString("String160", CultureClass.culture);
			DeclarationList.TotalHeader = rm.GetString("String167", CultureClass.culture);

			MeasureResultFile mRFile = GetMeasureResultFileWithData();
			string declarationTitle = rm.GetString("String170", CultureClass.culture);
			DeclarationForm fm2 = new DeclarationForm(declarationTitle, mRFile, this.Measurements, DeclarationList, PictureFileNameSingle, (int)CurrentMenuType, AppSettings);
			DialogResult rs2 = fm2.ShowDialog();
			if (rs2 == DialogResult.OK)
			{
				DeclarationList = fm2.DeclarationList;
			}
		}

		/// <summary>
		/// Reopens the editor for an existing declaration; nothing happens when there is none. The
		/// headers are reloaded from the current culture's resources first, so they follow the
		/// selected language even when the dialog is cancelled.
		/// </summary>
		private void modifyDeclarationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (DeclarationList != null)
			{
				DeclarationList.DeclarationHeader = rm.GetString("String154", CultureClass.culture);
				DeclarationList.WorkHeader = rm.GetString("String155", CultureClass.culture);
				DeclarationList.CompanyHeader = rm.GetString("String156", CultureClass.culture);
				DeclarationList.AreaHeader = rm.GetString("String157", CultureClass.culture);
				DeclarationList.UnitHeader = rm.GetString("String158", CultureClass.culture);
				DeclarationList.PriceXUnitHeader = rm.GetString("String159", CultureClass.culture);
				DeclarationList.PriceHeader = rm.GetString("String160", CultureClass.culture);
				DeclarationList.TotalHeader = rm.GetString("String167", CultureClass.culture);

				MeasureResultFile mRFile = GetMeasureResultFileWithData();
				string declarationTitle = rm.GetString("String170", CultureClass.culture);
				DeclarationForm fm2 = new DeclarationForm(declarationTitle, mRFile, this.Measurements, DeclarationList, PictureFileNameSingle, (int)CurrentMenuType, AppSettings);
				DialogResult rs2 = fm2.ShowDialog();
				if (rs2 == DialogResult.OK)
				{
					DeclarationList = fm2.DeclarationList;
				}
			}
		}
		
		/// <summary>
		/// Starts choosing a view rectangle on the original picture. It shows the image panel
		/// instead of the zoom panel, sets FUNCTION_VIEW_RECTANGLE and replaces any previous frame
		/// with a new cyan FigureRectangleClass.
		/// </summary>
		private void selectCutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			//-- Always shows original picture when selecting this function
			toolStripButtonF_Click(sender, e);
			this.panelZoom.Visible = false;
			this.panelImage.Visible = true;
			this.FunctionInt = FUNCTION_VIEW_RECTANGLE;
			this.selectCutToolStripButton.Checked = true;
			if (ViewFrame != null)
				this.ViewFrame.DeletteAll();
			this.ViewFrame = new FigureRectangleClass(System.Drawing.Color.Cyan, 2);
			this.setCursor(this.CrossCursor);
		}
		
		/// <summary>
		/// The toolbar button runs the same code as the menu item.
		/// </summary>
		private void selectCutToolStripButton_Click(object sender, EventArgs e)
		{
			this.selectCutToolStripMenuItem_Click(sender, e);
		}
	}
}
