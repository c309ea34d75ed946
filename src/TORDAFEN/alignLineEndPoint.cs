/*
 * Snaps a line's end point to the nearest multiple of 15 degrees around its start point while
 * keeping the line's length. alignPointUnit pairs a cosine band with a unit direction. The static
 * constructor builds seven bands that cover 0 to 90 degrees. calcAlignedPoint folds the vector
 * into that quadrant using sign flags, finds its band and rebuilds the point.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace TORDAFEN
{
    class alignPointUnit
    {
        // 角度の上限・下限
        public double lowerBound { get; set; }
        public double upperBound { get; set; }
        // 方向ベクトル
        public double dirX { get; set; }
        public double dirY { get; set; }
        // 範囲判定
        public bool isInBound(double costheta)
        {
            // Bounds are inclusive; because the list is scanned in order, a cosine on a shared
            // edge matches the earlier, smaller-angle band.
            if( lowerBound <= costheta && upperBound >= costheta ){
                return true;
            }
            return false;
        }
        // 新しい座標を計算する
        public void calcNewPoint(Point origin, double length, bool revX, bool revY, ref int newX, ref int newY)
        {
            double vX = dirX;
            double vY = dirY;
            if(revX){
                vX *= -1.0;
            }
            if(revY){
                vY *= -1.0;
            }
            // Casting to int truncates toward zero.
            newX = (int)(origin.X + vX * length);
            newY = (int)(origin.Y + vY * length);
        }
    }
    class alignLineEndPoint
    {
        // 計算の基準点から終点に引いたベクトルが、どの範囲にあるかを検索する
        private static List<alignPointUnit> _mUnitList;
        static alignLineEndPoint()
        {
            _mUnitList = new List<alignPointUnit>();
            double fArcStep = 15.0 * Math.PI / 180.0;
            double fLowerBound = 0.0;
            double fUpperBound = 1.0;
            alignPointUnit eU;
            // 15度ずつずらしながら移動する座標
            fLowerBound = fArcStep / 2;
            double fArcDir = 0.0;
            for(int i=0; i<6; i++){
                eU = new alignPointUnit();
                eU.lowerBound = Math.Cos(fLowerBound);
                eU.upperBound = fUpperBound;
                eU.dirX = Math.Cos(fArcDir);
                eU.dirY = Math.Sin(fArcDir);
                fUpperBound = eU.lowerBound;
                fLowerBound += fArcStep;
                fArcDir += fArcStep;
                _mUnitList.Add(eU);
            }
            // The last band runs from cos 90° (0) up to cos 82.5° and snaps to 90 degrees.
            eU = new alignPointUnit();
            eU.lowerBound = 0.0;
            eU.upperBound = fUpperBound;
            eU.dirX = 0.0;
            eU.dirY = 1.0;
            _mUnitList.Add(eU);
        }
        // ベクトルから計算した結果を返す
        public static int calcAlignedPoint(Point originePoint, Point endPoint, ref int endX, ref int endY)
        {
            // 点が重なる場合は計算を行わない
            if (originePoint.Equals(endPoint)) {
                // Returns 2 and leaves endX and endY unchanged.
                return 2;
            }
            int nResult = 0;
            int x = originePoint.X;
            int y = originePoint.Y;
            bool bRevX = false;
            bool bRevY = false;
            double dX = endPoint.X - x;
            double dY = endPoint.Y - y;
            if (dX < 0.0) {
                bRevX = true;
                dX *= -1.0;
            }
            if(dY < 0.0){
                // dY keeps its sign because only its square is used; bRevY carries the sign
                // instead.
                bRevY = true;
            }
            double sqDist = dX * dX + dY * dY;
            double costheta = 0.0;
            bool bNear = false;
            // Example: from (0,0) to (10,-3) the cosine is 0.958 (about 16.7 degrees), so the
            // 15-degree band matches; the length 10.44 gives (10.08, -2.70), which truncates to
            // (10,-2).
            costheta = dX / Math.Sqrt(sqDist);
            foreach (alignPointUnit unit in _mUnitList) {
                if (unit.isInBound(costheta)) {
                    unit.calcNewPoint(originePoint, Math.Sqrt(sqDist), bRevX, bRevY, ref endX, ref endY);
                    bNear = true;
                    break;
                }
            }
            // Returns 0 when the point was snapped; otherwise returns 1 and copies the end point
            // unchanged.
            if (bNear == false) {
                endX = endPoint.X;
                endY = endPoint.Y;
                nResult = 1;
            }
            return nResult;
        }
    }
}
