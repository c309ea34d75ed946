/*
 * Groups a sequence of MeasureLine figures into one measurement and passes drawing, hit testing,
 * point editing and distance work on to them. The last figure in FigureList is the active one:
 * cursor moves, undo and previous-point lookup go only to it. The near-point tests record the
 * index of the figure that was hit in IndexOfFigureToChange. The ChangePoint variants then edit
 * only that figure, so a near-point test has to run before them. CalculateDistance and its
 * uncorrected variant rebuild DistanceList as one entry per figure followed by the sum of those
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TORDAFEN
{
    public class MeasureLineList
    {
        public Color LineColor;
        /// <summary>
        /// Order matters here: GetLastFigure treats the final element as the figure currently being
        /// drawn, and Undo removes it once it has no points left.
        /// </summary>
        public List<MeasureLine> FigureList = new System.Collections.Generic.List<MeasureLine>();
        public Point CursorPoint = Point.Empty;
        /// <summary>
        /// Rebuilt from scratch by the CalculateDistance methods, so it holds the figure count plus
        /// one entry: each figure's last distance in order, then their total.
        /// </summary>
        public System.Collections.Generic.List<double> DistanceList = new System.Collections.Generic.List<double>();
        public bool IsChangePosOfPoint = false;
        /// <summary>
        /// A value of -1 means no figure is selected for editing; the near-point tests set it, the
        /// ChangePoint methods read it, and DeletteAll resets it.
        /// </summary>
        public int IndexOfFigureToChange = -1;

        public string LineName;
        private int _ID;
        
        private bool _IsDisplay;
        private ViewType _View;
        public string _PitchOfRoof = "";
        private bool _Completed;
        public double _RoofAngle = 0.0;

        public int PartsId
        {
            get;
            set;
        }

        public bool isDisplay
        {
            get { return _IsDisplay; }
            set { _IsDisplay = value; }
        }

        public ViewType View
        {
            get { return _View; }
            set { _View = value;}
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }


        /// <summary>
        /// The value is pushed only to figures already in FigureList. A figure added afterwards
        /// keeps its own value until this property is assigned again.
        /// </summary>
        public string PitchOfRoof
        {
            get { return _PitchOfRoof; }
            set
            {
                _PitchOfRoof = value;
                for (int i = 0; i < FigureList.Count; i++)
                {
                    FigureList[i].PitchOfRoof = value;
                }
            }
        }

        /// <summary>
        /// Propagates like PitchOfRoof, and only to the figures present at the time of assignment.
        /// </summary>
        public double RoofAngle
        {
            get { return _RoofAngle; }
            set
            {
                _RoofAngle = value;
                for (int i = 0; i < FigureList.Count; i++)
                {
                    FigureList[i].RoofAngle = value;
                }
            }
        }

        public bool Completed
        {
            // The result is taken from the last figure alone, so earlier figures do not affect it;
            // with no figures it is false.
            get
            {
                MeasureLine M = GetLastFigure();

                if (M != null)
                {
                    return M.Completed;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                _Completed = value;
            }
        }

        public MeasureLineList(Color LC)
        {
            LineColor = LC;
        }
        

        /// <summary>
        /// After a CalculateDistance call this is the combined total. If nothing has been
        /// calculated yet, the list is empty and indexing throws ArgumentOutOfRangeException.
        /// </summary>
        public double GetLastDistance()
        {
            return DistanceList[DistanceList.Count - 1];
        }     

        public MeasureLine GetLastFigure()
        {
            if (FigureList.Count > 0)
            {
                return FigureList[FigureList.Count - 1];
            }
            else
            {
                return null;
            }
        }

        public void AddFigure(MeasureLine AnFigure)
        {
            FigureList.Add(AnFigure);
        }

        public void InsertFigure(int Index, MeasureLine AnFigure)
        {
            FigureList.Insert(Index, AnFigure);
        }


        /// <summary>
        /// Each figure's own DeletteAll runs before the list is cleared. Then the selection index
        /// and the position-change flag are reset so that no later ChangePoint reaches a removed
        /// figure.
        /// </summary>
        public virtual void DeletteAll()
        {
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].DeletteAll();
            }

            FigureList.Clear();

            IndexOfFigureToChange = -1;

            IsChangePosOfPoint = false;
        }

        /// <summary>
        /// True both when there are no figures and when figures exist but hold no points at all.
        /// For example, two figures with 0 and 0 points sum to 0 and give true.
        /// </summary>
        public bool IsEmpty()
        {
            bool Result = false;

            if (FigureList.Count == 0)
            {
                Result = true;
            }
            else
            {
                int sum = 0;
                for (int i = 0; i < FigureList.Count; i++)
                {
                    sum += FigureList[i].Points.Count;

                }
                if (sum == 0)
                {
                    Result = true;
                }
            }

            return Result;
        }

        //检测鼠标点击当前点是否靠近列表中的某一点
        public bool IsMouseNearOfPoint(Point P, int Threshold)
        {
            // The index is reset first so that a miss leaves no figure selected. The loop stops at
            // the first hit, so when figures overlap the earliest one in the list wins.
            IndexOfFigureToChange = -1;

            bool Result = false;

            for (int i = 0; i < FigureList.Count && Result == false; i++)
            {
                Result = FigureList[i].IsMouseNearOfPoint(P, Threshold);
                if (Result == true)
                {
                    IndexOfFigureToChange = i;
                }
            }
            return Result;
        }

        //此检测为将当前鼠标点转换为原始图比例到原始点之后，检测原始点是否靠近列表中的某一点。
        public bool IsMouseNearOfPointFromZoom(Point P, int Threshold, double[,] TMatrix_ZoomToOrigPoints)
        {
            // This variant does not reset IndexOfFigureToChange beforehand, so when nothing is
            // near, the selection from an earlier test stays in place.
            bool Result = false;

            for (int i = 0; i < FigureList.Count && Result == false; i++)
            {
                Result = FigureList[i].IsMouseNearOfPointFromZoom(P, Threshold, TMatrix_ZoomToOrigPoints);
                if (Result == true)
                {
                    IndexOfFigureToChange = i;
                }
            }
            return Result;
        }

        public void ChangeCursorPoint(int px, int py)
        {
            MeasureLine M = GetLastFigure();
            if (M != null)
            {
                M.ChangeCursorPoint(px, py);
            }
        }

        public void ChangeCursorPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {            
            // The zoomed mouse position is mapped back to original picture coordinates before
            // being handed to the active figure.
            Point OP = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangeCursorPoint(OP.X, OP.Y);
        }

        public void ChangePoint(int X, int Y)
        {
            // The count check keeps a stale index from throwing after figures have been removed,
            // for example by Undo.
            if (IndexOfFigureToChange != -1 && FigureList.Count > IndexOfFigureToChange)
            {
                FigureList[IndexOfFigureToChange].ChangePoint(X, Y);
            }
        }

        public void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {
            // Only the active figure is undone. If it ends up with no points it is dropped, so the
            // figure before it becomes the one that receives further input.
            MeasureLine M = GetLastFigure();

            if (M != null)
            {
                M.Undo(X, Y, TMatrix_ZoomToOrig);
                if (M.Points.Count == 0)
                {
                    FigureList.RemoveAt(FigureList.Count - 1);
                }
            }
        }
       
        public void ZoomPaintInView(Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            // Figures are drawn only when the list belongs to the requested view, which lets
            // several lists share one drawing surface.
            if (this.View == v)
            {
                ZoomPaint(g, TMatrix_OrigToZoom);
            }
        }
        public void ChangeCursorPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            MeasureLine M = GetLastFigure();
            if (M != null)
            {
                M.ChangeCursorPointFromZoomWithAlign(px, py, TMatrix_ZoomToOrig);
            }
        }

        // Like ChangePoint, these change only the figure found by the last near-point test.
        public void ChangePointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Same guard as ChangePoint; the figure does the zoom-to-original mapping and
            // alignment itself.
            if (IndexOfFigureToChange != -1 && FigureList.Count > IndexOfFigureToChange)
            {
                FigureList[IndexOfFigureToChange].ChangePointFromZoomWithAlign(px,py, TMatrix_ZoomToOrig);
            }
        }

        public void ChangePointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            if (IndexOfFigureToChange != -1 && FigureList.Count > IndexOfFigureToChange)
            {
                FigureList[IndexOfFigureToChange].ChangePointFromZoom(px, py, TMatrix_ZoomToOrig);
            }
        }

        //获取前一个Point的index
        public virtual void setPrevPoint(ref int prevIndex)
        {
            MeasureLine M = GetLastFigure();
            if (M != null)
            {
                M.setPrevPoint(ref prevIndex);
            }
        }

        /// <summary>
        /// Figures are drawn in list order, so later figures are painted over earlier ones.
        /// </summary>
        public virtual void Paint(Graphics g)
        {
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].Paint(g);
            }
        }

        public virtual void Paint(Graphics g, ViewType v)
        {
            if (View == v)
            {
                Paint(g);
            }
        }

        public virtual void TransfPaint(Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            //此方法为将图片先进行位置变换后，对于不同数量的点类型分别进行点列表的整体位置变换
            //再画该点和连线
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].TransfPaint(g, TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
            }
        }

        public virtual void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].ZoomPaint(g, TMatrix_OrigToZoom);
            }
        }

        /// <summary>
        /// The running total adds each figure's GetLastDistance after that figure has recalculated.
        /// For example, figures ending in 3.0 and 4.5 give DistanceList [3.0, 4.5, 7.5].
        /// </summary>
        public virtual void CalculateDistance(MeasureObject FObject, double[,] PerspMatrix, int MinX, int MinY)
        {
            double Total = 0;
            DistanceList.Clear();
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].CalculateDistance(FObject, PerspMatrix, MinX, MinY);
                Total += FigureList[i].GetLastDistance();
                DistanceList.Add(FigureList[i].GetLastDistance());
            }

            DistanceList.Add(Total);
        }

        public virtual void CalculateDistanceWoPerspectiveCorrection(MeasureObject FObject)
        {
            double Total = 0;
            DistanceList.Clear();
            for (int i = 0; i < FigureList.Count; i++)
            {
                FigureList[i].CalculateDistanceWoPerspectiveCorrection(FObject);
                Total += FigureList[i].GetLastDistance();
                DistanceList.Add(FigureList[i].GetLastDistance());
            }

            DistanceList.Add(Total);
        }


        //将需输出到excel的点信息转换为对应再切正过的图片的坐标
        public List<Point> TransformPoints(double[,] TMatrix_OrigToPersp, int MinX_PerspPicture, int MinY_PerspPicture,
            bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            // The figures' transformed points are concatenated into one flat list in figure order,
            // so the boundaries between figures are not kept.
            List<Point> TransfPoints = new List<Point>();
            for (int i = 0; i < FigureList.Count; i++)
            {
                List<Point> Pts = FigureList[i].TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                for (int j = 0; j < Pts.Count; j++)
                {
                    TransfPoints.Add(Pts[j]);
                }

            }
            return TransfPoints;
        }



    }


}
