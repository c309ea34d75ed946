/*
 * Groups MeasureArea regions, keeps their view, pitch and roof angle in step, and totals their
 * real area while subtracting the overlap between pairs. Each CalculateRealArea variant first
 * computes every chosen area's value and sums it into TotalAreaValue. It then runs
 * CheckOverlapping to rebuild the symmetric OverlapMatrix and the Overlap flag, and finally
 * subtracts CalculateOverlappingArea. The matrix is indexed like AreaList, so it is rebuilt on
 * every calculation. Hit testing sets IndexOfAreaRemToChange, which GetAreaToChange reads, while
 * painting and undo are passed on to the areas.
 */
using System;
using System.Collections.Generic;

namespace TORDAFEN
{
    public class MeasureRemArea
    {
        /// <summary>
        /// Order matters: positions here are the row and column indices of OverlapMatrix and the
        /// values stored in IndexOfAreaRemToChange.
        /// </summary>
        public List<MeasureArea> AreaList = new List<MeasureArea>();
        private bool _IsDisplay = true;
        public int ID { get; set; }
        /// <summary>
        /// Result of the last CalculateRealArea variant, with overlaps already subtracted.
        /// DeletteAll resets it to zero.
        /// </summary>
        public double TotalAreaValue;

        public bool isDisplay
        {
            get { return _IsDisplay; }
            set { _IsDisplay = value; }
        }

        public bool IsChangePosOfPoint;
        public bool Completed;
        /// <summary>
        /// -1 means no area is selected. IsMouseNearOfPoint sets it only on a hit, so a later miss
        /// leaves the previous value in place.
        /// </summary>
        public int IndexOfAreaRemToChange = -1;
        public ViewType _View;

        /// <summary>
        /// The setter copies the view only to areas already in the list. Areas added afterwards
        /// keep their own view until the setter runs again.
        /// </summary>
        public ViewType View
        {
            get { return _View; }
            set
            {
                _View = value;
                for (int i = 0; i < AreaList.Count; i++)
                {
                    AreaList[i].View = value;
                }
            }
        }

        public bool Overlap;
        /// <summary>
        /// After CheckOverlapping this is an n×n symmetric table for n areas, with a false
        /// diagonal.
        /// </summary>
        public List<List<bool>> OverlapMatrix = new List<List<bool>>();

        public string _PitchOfRoof = "";

        /// <summary>
        /// Like View, this copies the value only to the areas present at the time of the set.
        /// </summary>
        public String PitchOfRoof
        {
            get { return _PitchOfRoof; }
            set
            {
                _PitchOfRoof = value;
                for (int i = 0; i < AreaList.Count; i++)
                {
                    AreaList[i].PitchOfRoof = value;
                }
            }
        }

        public double _RoofAngle;

        /// <summary>
        /// Stored and copied to each current area; the calculations read the copy on each area, not
        /// this field.
        /// </summary>
        public double RoofAngle
        {
            set
            {
                _RoofAngle = value;
                for (int i = 0; i < AreaList.Count; i++)
                {
                    AreaList[i].RoofAngle = value;
                }
            }
            get { return _RoofAngle; }
        }

        /// <summary>
        /// Does not copy View, PitchOfRoof or RoofAngle to the new area.
        /// </summary>
        public void AddArea(MeasureArea AnArea)
        {
            AreaList.Add(AnArea);
        }

        /// <summary>
        /// Starts from an all-false matrix, then tests each unordered pair once and mirrors the
        /// result. For example, with three areas it tests (0,1), (0,2) and (1,2). With fewer than
        /// two areas, Overlap stays false.
        /// </summary>
        public void CheckOverlapping()
        {
            OverlapMatrix.Clear();
            for (int a = 0; a < AreaList.Count; a++)
            {
                List<bool> row = new List<bool>();
                for (int b = 0; b < AreaList.Count; b++)
                {
                    row.Add(false);
                }
                OverlapMatrix.Add(row);
            }
            Overlap = false;
            if (AreaList.Count > 1)
            {
                for (int c = 0; c < AreaList.Count; c++)
                {
                    for (int d = (c + 1); d < AreaList.Count; d++)
                    {
                        // Only AreaList[c] tests against AreaList[d]; the reverse direction is
                        // taken as the same answer.
                        if (AreaList[c].CheckOverlapping(AreaList[d]))
                        {
                            OverlapMatrix[c][d] = true;
                            OverlapMatrix[d][c] = true;
                            Overlap = true;
                        }
                        else
                        {
                            OverlapMatrix[c][d] = false;
                            OverlapMatrix[d][c] = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the real area of every overlapping pair, scaling overlapped pixel counts by
        /// ObjectRealArea / ObjectPixelsCount; assumes CheckOverlapping ran first so the matrix
        /// matches AreaList. ObjectPixelsCount of zero divides by zero. With a view v other than All,
        /// only pairs of two areas in v count.
        /// </summary>
        public double CalculateOverlappingArea(double ObjectRealArea, int ObjectPixelsCount, ViewType v = ViewType.All)
        {
            double overlappingArea = 0.0;
            for (int a = 0; a < OverlapMatrix.Count; a++)
            {
                for (int b = (a + 1); b < OverlapMatrix[a].Count; b++)
                {
                    // With a specific view, a pair counts only when both of its areas are in that
                    // view.
                    if (OverlapMatrix[a][b] && (v == ViewType.All || (AreaList[a].View == v && AreaList[b].View == v)))
                    {
                        // The count comes from area a's side of the pair.
                        int countOfOverlappedPoints = AreaList[a].GetCountOfOverlappedPoints(AreaList[b]);
                        if (AreaList[a].PitchOfRoof.Length > 0 && AreaList[b].PitchOfRoof.Length > 0)
                        {
                            // Pixels convert to real area at ObjectRealArea / ObjectPixelsCount.
                            // For example, 2.0 over 1000 pixels with 50 overlapped pixels gives
                            // 0.1.
                            double overlappingRealArea = ObjectRealArea * countOfOverlappedPoints / ObjectPixelsCount;
                            String[] pitchOfRoofList = AreaList[a].PitchOfRoof.Split(new[] { ' ' });
                            double angleRad = Math.PI * AreaList[a].RoofAngle / 180.0;

                            // Both areas need a pitch, but only area a's pitch and angle pick the
                            // correction. The matching literal divides by sine; anything else
                            // divides by cosine. For example, 0.1 at RoofAngle 30 in the cosine
                            // branch becomes 0.1 / 0.866 ≈ 0.1155.
                            if (pitchOfRoofList[0] == "立")
                            {
                                double divisor = 1.0 / Math.Sin(angleRad);
                                overlappingRealArea = overlappingRealArea * divisor;
                            }
                            else
                            {
                                double divisor = 1.0 / Math.Cos(angleRad);
                                overlappingRealArea = overlappingRealArea * divisor;
                            }
                            overlappingArea += overlappingRealArea;
                        }
                        else
                        {
                            // Without a pitch on both areas, the overlap is only scaled, with no
                            // angle correction.
                            overlappingArea += (ObjectRealArea * countOfOverlappedPoints / ObjectPixelsCount);
                        }
                    }
                }
            }
            return overlappingArea;
        }

        /// <summary>
        /// Clears each area's own data before dropping them, then resets selection, completion and
        /// the overlap table.
        /// </summary>
        public void DeletteAll()
        {
            for (int a = 0; a < AreaList.Count; a++)
            {
                AreaList[a].DeletteAll();
            }
            AreaList.Clear();
            TotalAreaValue = 0.0;
            IndexOfAreaRemToChange = -1;
            IsChangePosOfPoint = false;
            Completed = false;

            for (int a = 0; a < OverlapMatrix.Count; a++)
            {
                OverlapMatrix[a].Clear();
            }
            OverlapMatrix.Clear();
        }

        /// <summary>
        /// Returns true when there are no areas, or when any single area reports empty, not only
        /// when all of them do.
        /// </summary>
        public bool IsEmpty()
        {
            bool empty = false;
            if (AreaList.Count == 0)
            {
                return true;
            }
            for (int a = 0; a < AreaList.Count; a++)
            {
                empty = (empty || AreaList[a].IsEmpty());
            }
            return empty;
        }

        /// <summary>
        /// Draws every area regardless of view. The overload below filters on the group's View.
        /// </summary>
        public void Paint(System.Drawing.Graphics g)
        {
            for (int a = 0; a < AreaList.Count; a++)
            {
                AreaList[a].Paint(g);
            }
        }
        public void Paint(System.Drawing.Graphics g, ViewType v)
        {
            if (View == v)
            {
                Paint(g);
            }
        }
        public void ZoomPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToZoom)
        {
            for (int a = 0; a < AreaList.Count; a++)
            {
                AreaList[a].ZoomPaint(g, TMatrix_OrigToZoom);
            }
        }
        public void ZoomPaintInView(System.Drawing.Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            if (View == v)
            {
                ZoomPaint(g, TMatrix_OrigToZoom);
            }
        }
        
        public void TransfPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            for (int a = 0; a < AreaList.Count; a++)
            {
                AreaList[a].TransfPaint(g, TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
            }
        }

        /// <summary>
        /// Returns null when the group has no areas; Undo relies on this.
        /// </summary>
        public MeasureArea GetLastArea()
        {
            if (AreaList.Count > 0)
            {
                return AreaList[AreaList.Count - 1];
            }
            else
            {
                return null;
            }
        }

        public MeasureArea GetAreaToChange()
        {
            if (IndexOfAreaRemToChange != -1)
            {
                return AreaList[IndexOfAreaRemToChange];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Stops at the first area near P, so earlier areas win when several are near.
        /// </summary>
        public bool IsMouseNearOfPoint(System.Drawing.Point P, int Threshold)
        {
            bool Near = false;
            for (int a = 0; ((a < AreaList.Count) && !Near); a++)
            {
                Near = AreaList[a].IsMouseNearOfPoint(P, Threshold);
                if (Near)
                {
                    IndexOfAreaRemToChange = a;
                }
            }

            return Near;
        }

        /// <summary>
        /// P is converted to original coordinates first; Threshold is passed on unchanged.
        /// </summary>
        public bool IsMouseNearOfPointFromZoom(System.Drawing.Point P, int Threshold, double[,] TMatrix_ZoomToOrig)
        {
            return IsMouseNearOfPoint(Utils.TransformPoint_ZoomToOrig(P, TMatrix_ZoomToOrig), Threshold);
        }

        /// <summary>
        /// Undo is passed to the last area, and that area is dropped once it has no points left.
        /// Completed then mirrors the new last area, or becomes false when none remain.
        /// </summary>
        public void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {
            if (GetLastArea() != null)
            {
                GetLastArea().Undo(X, Y, TMatrix_ZoomToOrig);
                if (GetLastArea().Points.Count == 0)
                {
                    AreaList.RemoveAt(AreaList.Count - 1);
                }
            }
            if (AreaList.Count == 0)
            {
                Completed = false;
            }
            else
            {
                Completed = GetLastArea().Completed;
            }
        }

        /// <summary>
        /// Uses areas of every view and applies no pitch correction. Each area is measured on its
        /// perspective-transformed points, and overlaps are subtracted for all views.
        /// </summary>
        public void CalculateRealArea(double ObjectRealArea, double ObjectGreenArea, int ObjectPixelCount, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            TotalAreaValue = 0.0;
            for (int counter = 0; counter < AreaList.Count; counter++)
            {
                List<System.Drawing.Point> TransfPointList = AreaList[counter].TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
                AreaList[counter].CalculateRealArea(ObjectRealArea, ObjectGreenArea, TransfPointList);
                TotalAreaValue += AreaList[counter].AreaValue;
            }
            CheckOverlapping();
            if (Overlap)
            {
                TotalAreaValue -= CalculateOverlappingArea(ObjectRealArea, ObjectPixelCount);
            }
        }

        /// <summary>
        /// Only areas in view v are summed and pitch-corrected, and only their overlaps are
        /// subtracted; CheckOverlapping still sets Overlap from areas of every view.
        /// </summary>
        public void CalculateRealAreaWithPerspectiveCorrection(double ObjectRealArea, double ObjectGreenArea, int ObjectPixelCount, ViewType v, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            TotalAreaValue = 0.0;
            for (int counter = 0; counter < AreaList.Count; counter++)
            {
                if (AreaList[counter].View == v)
                {
                    List<System.Drawing.Point> TransfPointList = AreaList[counter].TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
                    AreaList[counter].CalculateRealArea(ObjectRealArea, ObjectGreenArea, TransfPointList);
                    
                    if (AreaList[counter].PitchOfRoof.Length > 0)
                    {
                        String[] pitchOfRoofList = AreaList[counter].PitchOfRoof.Split(new[] {' '});
                        double angleRad = Math.PI * AreaList[counter].RoofAngle / 180.0;

                        // The area value is divided by the sine or cosine of RoofAngle. For
                        // example, 10 at 45° becomes about 14.14 in either branch.
                        if (pitchOfRoofList[0] == "立")
                        {
                            double divisor = 1.0 / Math.Sin(angleRad);
                            AreaList[counter].AreaValue = AreaList[counter].AreaValue * divisor;
                        }
                        else
                        {
                            double divisor = 1.0 / Math.Cos(angleRad);
                            AreaList[counter].AreaValue = AreaList[counter].AreaValue * divisor;
                        }
                    }

                    TotalAreaValue += AreaList[counter].AreaValue;
                }
            }
            CheckOverlapping();
            if (Overlap)
            {
                TotalAreaValue -= CalculateOverlappingArea(ObjectRealArea, ObjectPixelCount, v);
            }
        }

        /// <summary>
        /// Same steps as the perspective variant, but each area is measured on its untransformed
        /// Points.
        /// </summary>
        public void CalculateRealAreaWoPerspectiveCorrection(double ObjectRealArea, double ObjectGreenArea, int ObjectPixelCount, ViewType v)
        {
            TotalAreaValue = 0.0;
            for (int counter = 0; counter < AreaList.Count; counter++)
            {
                if (AreaList[counter].View == v)
                {
                    AreaList[counter].CalculateRealArea(ObjectRealArea, ObjectGreenArea, AreaList[counter].Points);
                    
                    if (AreaList[counter].PitchOfRoof.Length > 0)
                    {
                        String[] pitchOfRoofList = AreaList[counter].PitchOfRoof.Split(new[] {' '});
                        double angleRad = Math.PI * AreaList[counter].RoofAngle / 180.0;

                        // Same sine-or-cosine choice as in the perspective variant, applied to the
                        // area's raw value.
                        if (pitchOfRoofList[0] == "立")
                        {
                            double divisor = 1.0 / Math.Sin(angleRad);
                            AreaList[counter].AreaValue = AreaList[counter].AreaValue * divisor;
                        }
                        else
                        {
                            double divisor = 1.0 / Math.Cos(angleRad);
                            AreaList[counter].AreaValue = AreaList[counter].AreaValue * divisor;
                        }
                    }
                    
                    TotalAreaValue += AreaList[counter].AreaValue;
                }
            }
            CheckOverlapping();
            if (Overlap)
            {
                // Only overlaps between two areas in view v are subtracted.
                TotalAreaValue -= CalculateOverlappingArea(ObjectRealArea, ObjectPixelCount, v);
            }
        }
    }
}
