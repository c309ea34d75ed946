/*
 * Collects the measurement results of one building part in three lists: target areas, deducted
 * areas and measured lines. The Paint and ZoomPaint methods pass drawing on to each shown item,
 * but only while the part's own display flag is set. The updateViewWithObject overloads take a
 * reference MeasureObject and compute its real area, green area and pixel count once. They pass
 * those values to every item in the same view, then call calcTotalForView, so the totals hold that
 * view alone. issueResultID hands out sequential numbers, and findResultIndex maps an item ID back
 * to its list position.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace TORDAFEN
{
    class BuildingPartObject
    {
        // メンバ変数の宣言
        public String partName { get; set; }
        public Color partColor { get; set; }
        public int partID { get; set; }
        public int partUsed { get; set; }
        /// <summary>
        /// Net area after deductions and summed line length; both are refreshed only by calcTotal
        /// or calcTotalForView, not when the lists change.
        /// </summary>
        public double totalAreaValue { get; set; }
        public double totalDistance { get; set; }
        /// <summary>
        /// Public lists filled from outside; an item's position in its list is what findResultIndex
        /// reports.
        /// </summary>
        public List<MeasureArea> targetAreaList = new List<MeasureArea>();
        public List<MeasureRemArea> removeAreaList = new List<MeasureRemArea>();
        public List<MeasureLine> distanceList = new List<MeasureLine>();
        /// <summary>
        /// Backing field for isDisplay; it starts false, so nothing is drawn until it is set.
        /// </summary>
        private bool _IsDisplay;
        public bool isDisplay {
            get { return _IsDisplay; }
            set { _IsDisplay = value; }
        }
        /// <summary>
        /// Next number that issueResultID returns; it starts at 0.
        /// </summary>
        private int _ResultIndex;
        public int resultIndex {
            get { return _ResultIndex; }
            set { _ResultIndex = value; }
        }

        // 描画処理
        public void Paint(Graphics g)
        {
            // A hidden part suppresses all of its items, whatever their own flags say.
            if(!isDisplay){
                return;
            }
            foreach(MeasureArea m in targetAreaList){
                if(m.isDisplay){
                    m.Paint(g);
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.isDisplay){
                    m.Paint(g);
                }
            }
            foreach(MeasureLine m in distanceList){
                if(m.isDisplay){
                    m.Paint(g);
                }
            }
        }
        // 指定したペインに対する描画処理
        public void Paint(Graphics g, ViewType v)
        {
            if(!isDisplay){
                return;
            }
            foreach(MeasureArea m in targetAreaList){
                if(m.isDisplay){
                    m.Paint(g, v);
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.isDisplay){
                    m.Paint(g, v);
                }
            }
            foreach(MeasureLine m in distanceList){
                if(m.isDisplay){
                    // Lines are painted through their concrete type: anything that is not a
                    // MeasureSegmentedLine is cast to MeasurePolyLine, so the list may hold only
                    // these two kinds or the cast throws InvalidCastException.
                    if(m is MeasureSegmentedLine){
                        ((MeasureSegmentedLine)m).Paint(g, v);
                    }
                    else{
                        ((MeasurePolyLine)m).Paint(g, v);
                    }
                }
            }
        }
        public void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            // Works like Paint, but each item maps its points through the zoom matrix, and no view
            // filter is applied.
            if(!isDisplay){
                return;
            }
            foreach(MeasureArea m in targetAreaList){
                if(m.isDisplay){
                    m.ZoomPaint(g, TMatrix_OrigToZoom);
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.isDisplay){
                    m.ZoomPaint(g, TMatrix_OrigToZoom);
                }
            }
            foreach(MeasureLine m in distanceList){
                if(m.isDisplay){
                    m.ZoomPaint(g, TMatrix_OrigToZoom);
                }
            }
        }
        // 指定したペインに対する描画処理
        public void ZoomPaintInView(Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            if(!isDisplay){
                return;
            }
            foreach(MeasureArea m in targetAreaList){
                if(m.isDisplay){
                    m.ZoomPaintInView(g, TMatrix_OrigToZoom, v);
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.isDisplay){
                    m.ZoomPaintInView(g, TMatrix_OrigToZoom, v);
                }
            }
            foreach(MeasureLine m in distanceList){
                if(m.isDisplay){
                    m.ZoomPaintInView(g, TMatrix_OrigToZoom, v);
                }
            }
        }

        // 集計の計算
        public void calcTotal()
        {
            // Net area is the sum of the target AreaValue values minus each deduction's
            // TotalAreaValue; for example, targets of 30 and 20 with a deduction of 5 give 45.
            totalAreaValue = 0.0;
            foreach(MeasureArea m in targetAreaList){
                totalAreaValue += m.AreaValue;
            }
            foreach(MeasureRemArea m in removeAreaList){
                totalAreaValue -= m.TotalAreaValue;
            }
            totalDistance = 0.0;
            foreach(MeasureLine m in distanceList){
                // Only the last entry of each line's DistanceList counts, so every line needs at
                // least one entry or the index -1 throws.
                totalDistance += m.DistanceList[m.DistanceList.Count-1];
            }
        }
        // 集計の計算
        public void calcTotalForView(ViewType v)
        {
            // Same sums as calcTotal, but only for items whose View equals v; the result
            // overwrites totals left from any other view.
            totalAreaValue = 0.0;
            foreach(MeasureArea m in targetAreaList){
                if(m.View == v){
                    totalAreaValue += m.AreaValue;
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.View == v){
                    totalAreaValue -= m.TotalAreaValue;
                }
            }
            totalDistance = 0.0;
            foreach(MeasureLine m in distanceList){
                if(m.View == v){
                    totalDistance += m.DistanceList[m.DistanceList.Count-1];
                }
            }
        }
        // objectから各ビュー内座標系を計算
        public void updateViewWithObject(MeasureObject o, List<Point> TObjectPoints)
        {
            // The reference object's AreaValue must be current before it is handed to the items
            // below; greenArea and pxCount are computed once from the given points and shared by
            // all items.
            o.CalculateRealArea();
            double greenArea = o.CalculateGreenArea(TObjectPoints);
            int pxCount = o.CalculatePixelsCount(TObjectPoints);
            // 適用面積の計算
            foreach(MeasureArea m in targetAreaList){
                if(m.View == o.View){
                    // This overload passes the area's own untransformed Points, while the other
                    // overload transforms them first.
                    m.CalculateRealArea(o.AreaValue, greenArea, m.Points);
                    // 屋根勾配が設定されていれば面積に勾配係数を適用する
                    if(m.PitchOfRoof.Length > 0){
                        String[] pitchList = m.PitchOfRoof.Split(' ');
                        double theta = Math.PI * m.RoofAngle / 180.0;
                        if(pitchList[0] == "立"){
                            m.AreaValue *= 1.0 / Math.Sin(theta);
                        }
                        else{
                            m.AreaValue *= 1.0 / Math.Cos(theta);
                        }
                    }
                }
            }
            // 控除面積の計算
            foreach(MeasureRemArea m in removeAreaList){
                if(m.View == o.View){
                    // In this overload deductions get no perspective correction; they use the
                    // reference area, green area, pixel count and view.
                    m.CalculateRealAreaWoPerspectiveCorrection(o.AreaValue, greenArea, pxCount, o.View);
                }
            }
            // 外部長の計算（色を塗るのと外部長の算出は別物なので、分けて計算する必要が有る）
            foreach(MeasureLine m in distanceList){
                if(m.View == o.View){
                    m.CalculateDistanceWoPerspectiveCorrection(o);
                }
            }
            // After this call the totals cover only o.View.
            calcTotalForView(o.View);
        }
        // objectから各ビュー内座標系を計算
        public void updateViewWithObject(MeasureObject o, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            List<Point> TObjectPoints = o.TransformPoints(TMatrix_OrigToPersp, MinX,  MinY, IsBigPersp, TMatrix_BigToSmallPersp);
            o.CalculateRealArea();
            double greenArea = o.CalculateGreenArea(TObjectPoints);
            int pxCount = o.CalculatePixelsCount(TObjectPoints);
            // 適用面積の計算
            foreach(MeasureArea m in targetAreaList){
                if(m.View == o.View){
                    List<Point> TPoints = m.TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
                    m.CalculateRealArea(o.AreaValue, greenArea, TPoints);
                    // 屋根勾配が設定されていれば面積に勾配係数を適用する
                    if(m.PitchOfRoof.Length > 0){
                        String[] pitchList = m.PitchOfRoof.Split(' ');
                        double theta = Math.PI * m.RoofAngle / 180.0;
                        if(pitchList[0] == "立"){
                            m.AreaValue *= 1.0 / Math.Sin(theta);
                        }
                        else{
                            m.AreaValue *= 1.0 / Math.Cos(theta);
                        }
                    }
                }
            }
            // 控除面積の計算
            foreach(MeasureRemArea m in removeAreaList){
                if(m.View == o.View){
                    m.CalculateRealAreaWithPerspectiveCorrection(o.AreaValue, greenArea, pxCount, o.View,
                        TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
                }
            }
            // 外部長の計算（色を塗るのと外部長の算出は別物なので、分けて計算する必要が有る）
            foreach(MeasureLine m in distanceList){
                if(m.View == o.View){
                    m.CalculateDistanceWoPerspectiveCorrection(o);
                }
            }

            calcTotalForView(o.View);
        }
        /// <summary>
        /// Empties the three lists but leaves the totals and the result counter as they are; call
        /// calcTotal afterwards to zero the totals.
        /// </summary>
        public void clearResults()
        {
            targetAreaList.Clear();
            removeAreaList.Clear();
            distanceList.Clear();
        }
        // 表示状態を指定
        public void setDisplayStatus(bool status)
        {
            // Sets the part flag and every item's flag to the same value.
            _IsDisplay = status;
            foreach(MeasureArea m in targetAreaList){
                m.isDisplay = status;
            }
            foreach(MeasureRemArea m in removeAreaList){
                m.isDisplay = status;
            }
            foreach(MeasureLine m in distanceList){
                m.isDisplay = status;
            }
        }
        // 表示状態を指定：ビューごと
        public void setDisplayStatus(bool status, ViewType v)
        {
            // The part flag is set for all views while only items in v change, so passing false
            // hides the whole part in every Paint call, even though items in other views keep
            // their flags.
            _IsDisplay = status;
            foreach(MeasureArea m in targetAreaList){
                if(m.View == v){
                    m.isDisplay = status;
                }
            }
            foreach(MeasureRemArea m in removeAreaList){
                if(m.View == v){
                    m.isDisplay = status;
                }
            }
            foreach(MeasureLine m in distanceList){
                if(m.View == v){
                    m.isDisplay = status;
                }
            }
        }
        // 集計番号を発行：適用・控除・外部
        public int issueResultID()
        {
            // Post-increment: the first call returns 0, the next returns 1, and so on.
            int result = _ResultIndex;
            _ResultIndex++;
            return result;
        }
        // 部材IDを集計から検索
        public int findResultIndex(int id, int resultType)
        {
            // A resultType of 0 searches the target areas and any other value searches the lines;
            // deductions are never searched. The method returns the position of the first matching
            // ID, or -1.
            int result = -1;
            int idx = 0;
            if(resultType == 0){
                foreach(MeasureArea area in targetAreaList){
                    if(area.ID == id){
                        result = idx;
                        break;
                    }
                    idx++;
                }
            }
            else{
                foreach(MeasureLine ln in distanceList){
                    if(ln.ID == id){
                        result = idx;
                        break;
                    }
                    idx++;
                }
            }
            return result;
        }
    }
}
