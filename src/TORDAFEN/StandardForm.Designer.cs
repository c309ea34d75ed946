using System.Drawing;
using System.Windows.Forms;

namespace TORDAFEN
{
    partial class StandardForm
    {
        private System.Windows.Forms.Cursor CrossCursor;
        private bool IsCursorNearOfPoints;
        public double[,] TMatrix_OrigToPersp;
        public int MinX_PerspPicture;
        public int MinY_PerspPicture;

        public MeasureObject FObject;
        public MeasureArea FArea;
        public MeasureLineList FLineList;

        private MenuType CurrentMenuType;


        public PictureRegions PRegions;
        private ViewType CurrentViewType;

        private FigureRectangleClass ViewFrame;


        public MeasureObject FObjectN;
        public MeasureArea FAreaN;
        public MeasureRemArea FAreaRemN;
        public MeasureLineList FLineListN;

        public MeasureObject FObjectS;
        public MeasureArea FAreaS;
        public MeasureRemArea FAreaRemS;
        public MeasureLineList FLineListS;

        public MeasureObject FObjectE;
        public MeasureArea FAreaE;
        public MeasureRemArea FAreaRemE;
        public MeasureLineList FLineListE;

        public MeasureObject FObjectW;
        public MeasureArea FAreaW;
        public MeasureRemArea FAreaRemW;
        public MeasureLineList FLineListW;





        private System.Windows.Forms.Panel panelImage;
        private PictureBoxExtended pictureBoxImage;
        private System.Windows.Forms.PictureBox pictureBoxZoom;
        private System.Windows.Forms.ToolStripStatusLabel curPointToolStripStatusLabel;
        private System.Windows.Forms.TextBox textBoxBaseH;
        private System.Windows.Forms.TextBox textBoxBaseW;
        private System.Windows.Forms.Panel panelPerspective;
        private System.Windows.Forms.Button scaleChange;
        private System.Windows.Forms.ContextMenuStrip cutContextMenuStrip;
        private int FunctionInt;

        public MeasureRemArea FAreaRem;
        public System.Drawing.Color AreaRemColor;
        public System.Drawing.Color LineColor;

        public int NearRadius;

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
                            FAreaRem.Completed = ma.Completed;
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
            if ((pictureBoxImage.Image != null) && ((p.X > 0) && (p.X <= pictureBoxImage.Image.Width)) &&
                ((p.Y > 0) && (p.Y <= pictureBoxImage.Image.Height)))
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
            if ((pictureBoxImage.Image != null) && ((p.X > 0) && (p.X <= pictureBoxImage.Image.Width)) &&
                ((p.Y > 0) && (p.Y <= pictureBoxImage.Image.Height)))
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
                        ((MeasureRemAreaPolygon)aR).ChangeCursorPoint(p.X, p.Y, FArea);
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
            if ((pictureBoxImage.Image != null) && ((p.X > 0) && (p.X <= pictureBoxImage.Image.Width)) &&
                ((p.Y > 0) && (p.Y <= pictureBoxImage.Image.Height)))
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
                            cutContextMenuStrip.Show(new Point(e.X, e.Y));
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
