using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using PdfiumViewer;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Resources;

namespace TORDAFEN
{
    public class Region
    {
        #region "Variables"
        private string _ID;
        private string _NameFixed;
        private bool _IsNameFixed;
        private bool _Activate;
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;
        public int IndexOfDefaultRegion; //Se utiliza cuando la región tiene un nombre fijo
        public string ID     //Propiedad que guarda el Nombre de la Región (SinBonificación_000), para que no sea posible modificar la variable directamente
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value; ;
            }
        }
        public string NameFixed     //Propiedad que guarda el Nombre fijo de la Región (Sin Bonificación), para que no sea posible modificar la variable directamente
        {
            get
            {
                return _NameFixed;
            }
            set
            {
                _NameFixed = value; ;
            }
        }
        public bool IsNameFixed     //Propiedad que guarda si la región tiene un nombre fijo (que no se genera como el ID),
                                    // para que no sea posible modificar la variable directamente
        {
            get
            {
                return _IsNameFixed;
            }
            set
            {
                _IsNameFixed = value; ;
            }
        }

        public bool Activate    //Propiedad que guarda si la región se debe de pintar al dibujar la imagen
                                // (seleccionado de la Lista, por ejemplo), para que no sea posible modificar la variable directamente
        {
            get
            {
                return _Activate;
            }
            set
            {
                _Activate = value; ;
            }
        }

        public List<PointR> InsidePoints = new List<PointR>(); //Puntos que están dentro del borde de la región
        public List<PointR> BoundaryPoints = new List<PointR>(); //Puntos que forman el borde de la región
        #endregion;

        #region "Constructor"
        /// <summary>
        /// A new region starts with no fixed name, IndexOfDefaultRegion at -1 (no default), bounds
        /// at zero and empty point lists. The bounds stay zero until GetLimits runs.
        /// </summary>
        public Region(string I)
        {
            this.ID = I;
            this.NameFixed = "";
            this.Activate = false;
            this.IsNameFixed = false;
            this.Left = 0;
            this.Right = 0;
            this.Top = 0;
            this.Bottom = 0;
            this.IndexOfDefaultRegion= -1;
        }

        /// <summary>
        /// Makes a deep copy. Every PointR is rebuilt, so editing the clone's points does not
        /// change the source region.
        /// </summary>
        public Region(Region R) //Constructor de clonación
        {
            this.ID = R.ID;
            this.NameFixed = R.NameFixed;
            this.IsNameFixed = R.IsNameFixed;
            this.Activate = R.Activate;
            this.Left = R.Left;
            this.Right = R.Right;
            this.Top = R.Top;
            this.Bottom = R.Bottom;
            this.IndexOfDefaultRegion = R.IndexOfDefaultRegion;
            for (int i = 0; i < R.BoundaryPoints.Count; i++)
            {
                this.BoundaryPoints.Add(new PointR(R.BoundaryPoints[i].X, R.BoundaryPoints[i].Y, R.BoundaryPoints[i].ColorP));
            }
            for (int i = 0; i < R.InsidePoints.Count; i++)
            {
                this.InsidePoints.Add(new PointR(R.InsidePoints[i].X, R.InsidePoints[i].Y, R.InsidePoints[i].ColorP));
            }

        }
        #endregion

        #region "Métodos"
        public void Paint(Graphics g, Color RegionColor)
        {
            using SolidBrush s1 = new SolidBrush(RegionColor);
            //Respecto a la imagen original
            for (int i = 0; i < BoundaryPoints.Count; i++)
            {

                g.FillEllipse(s1, BoundaryPoints[i].X-1, BoundaryPoints[i].Y-1, 2, 2);
            }
        }

        /// <summary>
        /// Draws only the border points in perspective view. Each point is shifted by MinX and MinY
        /// and then mapped through PInvMatrix.
        /// </summary>
        public void TransfPaint(Graphics g, Color RegionColor, double[,] PInvMatrix, int MinX, int MinY)
        {
            using SolidBrush s1 = new SolidBrush(RegionColor);
            //Borde de la región (Relativo a la imagen en perspectiva)
            for (int i = 0; i < BoundaryPoints.Count; i++)
            {
                // The offset turns region coordinates into the coordinates the matrix expects
                // before the transform. A 2×2 ellipse at point minus 1 centres each dot on the
                // transformed point.
                Point point = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X + MinX, BoundaryPoints[i].Y + MinY), PInvMatrix);
                g.FillEllipse(s1, point.X - 1, point.Y - 1, 2, 2);
            }
        }

        public void TransfPaint_Inside(Graphics g, Color RegionColor, double[,] PInvMatrix, int MinX, int MinY)
        {
            using SolidBrush s1 = new SolidBrush(RegionColor);
            //Borde de la región (Relativo a la imagen en perspectiva)
            for (int i = 0; i < BoundaryPoints.Count; i++)
            {
                Point p1 = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X + MinX, BoundaryPoints[i].Y + MinY), PInvMatrix);
                g.FillEllipse(s1, p1.X - 1, p1.Y - 1, 2, 2);
            }
            //Puntos interiores (Relativo a la imagen en perspectiva)
            for (int i = 0; i < InsidePoints.Count; i++)
            {
                Point p1 = Utils.TransformPointWithMatrix(new Point(InsidePoints[i].X + MinX, InsidePoints[i].Y + MinY), PInvMatrix);
                g.FillEllipse(s1, p1.X - 1, p1.Y - 1, 2, 2);
            }
        }

        /// <summary>
        /// Draws the border on the zoom view. The chain is: optionally small to big perspective,
        /// add the MinX/MinY offset, perspective to original, then original to zoom.
        /// TMatrix_SmallToBigPersp is read only when IsBigPersp is true.
        /// </summary>
        public void ZoomPaint(Graphics g, Color RegionColor, double[,] TMatrix_PerspToOrig, double[,] TMatrix_OrigToZoom, int MinX, int MinY,
        bool IsBigPersp, double[,] TMatrix_SmallToBigPersp)
        {
            //Imagen de zoom en perspectiva, parámetros necesarios para
            //trasnformar el punto a la imagen original y después la imagen de zoom
            using SolidBrush s1 = new SolidBrush(RegionColor);
            //Borde de la región (Relativo a la imagen en perspectiva)
            for (int i = 0; i < BoundaryPoints.Count; i++)
            {
                Point p1 = Point.Empty;
                if (IsBigPersp)
                {
                    Point pTemp = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X, BoundaryPoints[i].Y), TMatrix_SmallToBigPersp);
                    // Here MinX and MinY are added after the small-to-big perspective transform,
                    // so the offset is in big-perspective coordinates. In the other branch the
                    // offset is added to the raw point. Moving the addition changes where every
                    // point lands.
                    p1 = Utils.TransformPointWithMatrix(new Point(pTemp.X + MinX, pTemp.Y + MinY), TMatrix_PerspToOrig); //Detallito al hacer esto!
                }
                else
                {
                    p1 = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X + MinX, BoundaryPoints[i].Y + MinY), TMatrix_PerspToOrig);
                }
                //Método para hacer la nueva transformación
                Point p2 = Utils.TransformPoint_OrigToZoom(p1, TMatrix_OrigToZoom);
                g.FillEllipse(s1, p2.X - 1, p2.Y - 1, 2, 2);
            }
        }

        /// <summary>
        /// Like ZoomPaint, but also draws InsidePoints, so the whole area of the region is filled,
        /// not just its outline.
        /// </summary>
        public void ZoomPaint_Inside(Graphics g, Color RegionColor, double[,] TMatrix_PerspToOrig, double[,] TMatrix_OrigToZoom, int MinX, int MinY
            , bool IsBigPersp, double[,] TMatrix_SmallToBigPersp)
        {
            //Imagen de zoom en perspectiva, parámetros necesarios para
            //trasnformar el punto a la imagen original y después la imagen de zoom
            using SolidBrush s1 = new SolidBrush(RegionColor);
            //Borde de la región (Relativo a la imagen en perspectiva)
            for (int i = 0; i < BoundaryPoints.Count; i++)
            {
                Point p1 = Point.Empty;
                if (IsBigPersp)
                {
                    Point pTemp = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X, BoundaryPoints[i].Y), TMatrix_SmallToBigPersp);
                    // The offset is added after the small-to-big transform, the same as in
                    // ZoomPaint. Both methods must stay in step so the border and the inner points
                    // line up.
                    p1 = Utils.TransformPointWithMatrix(new Point(pTemp.X + MinX, pTemp.Y + MinY), TMatrix_PerspToOrig); //Detallito al hacer esto!
                }
                else
                {
                    p1 = Utils.TransformPointWithMatrix(new Point(BoundaryPoints[i].X + MinX, BoundaryPoints[i].Y + MinY), TMatrix_PerspToOrig);
                }
                //Método para hacer la nueva transformación
                Point p2 = Utils.TransformPoint_OrigToZoom(p1, TMatrix_OrigToZoom);
                g.FillEllipse(s1, p2.X - 1, p2.Y - 1, 2, 2);
            }
            //Puntos interiores (Relativo a la imagen en perspectiva)
            for (int i = 0; i < InsidePoints.Count; i++)
            {
                Point p1 = Point.Empty;
                if (IsBigPersp)
                {
                    Point pTemp = Utils.TransformPointWithMatrix(new Point(InsidePoints[i].X, InsidePoints[i].Y), TMatrix_SmallToBigPersp);
                    // The inner points follow the same order as the border points: small to big
                    // perspective first, then the offset, then perspective to original.
                    p1 = Utils.TransformPointWithMatrix(new Point(pTemp.X + MinX, pTemp.Y + MinY), TMatrix_PerspToOrig); //Detallito al hacer esto!
                }
                else
                {
                    p1 = Utils.TransformPointWithMatrix(new Point(InsidePoints[i].X + MinX, InsidePoints[i].Y + MinY), TMatrix_PerspToOrig);
                }
                //Método para hacer la nueva transformación
                Point p2 = Utils.TransformPoint_OrigToZoom(p1, TMatrix_OrigToZoom);
                g.FillEllipse(s1, p2.X - 1, p2.Y - 1, 2, 2);
            }
        }

        public void ChangeNameLanguage(string BaseID, List<string> DefaultRegionList, List<List<int>> Matrix)
        {
           
            if (!IsNameFixed) //Si la región NO tiene el nombre fijado
            {
                //Se obtiene la posición X,Y del primer punto del BORDE
                int number; //Se busca el número de la región en la posición matricial

                // Reads the region number stored at the first border point, so BoundaryPoints must
                // hold at least one point, and Matrix is indexed row (Y) first and then column
                // (X). An empty border throws ArgumentOutOfRangeException.
                number = Matrix[BoundaryPoints[0].Y][BoundaryPoints[0].X];
                // Pads the number to three digits. For example, BaseID "SinBonificación_" and
                // number 7 give "SinBonificación_007". A number of 1000 or more gives four or more
                // digits.
                this.ID = BaseID + number.ToString("D3");

            }
            else //Si la región tiene un nombre fijo
            {
                // A value of -1 means no default name is linked. In that case the current
                // NameFixed is kept as it is, and only names linked to DefaultRegionList are
                // reloaded in the new language.
                if (IndexOfDefaultRegion != -1) //Sí el número de la Región está predefinido
                {
                    NameFixed = DefaultRegionList[IndexOfDefaultRegion];
                }
            }
        }

        /// <summary>
        /// Counts border and inner points together. If the same point were in both lists, it would
        /// be counted twice.
        /// </summary>
        public int PixelsCount()
        {
            return this.BoundaryPoints.Count + this.InsidePoints.Count;
        }

        public void ChangeName(string I)
        {
            this.ID = I;
        }

        /// <summary>
        /// IndexOfDefaultRegion is left unchanged here. A caller that sets a fixed name without a
        /// default entry must also set it to -1, or ChangeNameLanguage may overwrite the name.
        /// </summary>
        public void FixedName(string NName)
        {
            this.NameFixed = NName;
            this.IsNameFixed = true;
        }

        /// <summary>
        /// Resetting the index together with the flag stops ChangeNameLanguage from reloading a
        /// default name later.
        /// </summary>
        public void DeleteFixedName()
        {
            this.NameFixed = "";
            this.IndexOfDefaultRegion = -1;
            this.IsNameFixed = false;
        }

        /// <summary>
        /// Redraws the border in colour C. A width of 1 stamps a single pixel at each point,
        /// because FillEllipse or DrawEllipse would not give exactly one pixel. Wider borders draw
        /// a 1-pixel-tall ellipse shifted left by RegionWidth - 2.
        /// </summary>
        public void ChangeBorderForActivation(Color C, Graphics g, int RegionWidth)
        {
           // Only pixel (0,0) is set. With RegionWidth 1 the bitmap is 1×1, so only that pixel is
           // drawn. RegionWidth must be at least 1, or the Bitmap constructor throws.
           Bitmap bmp1=new Bitmap(RegionWidth,RegionWidth);
           bmp1.SetPixel(0, 0, C);
           Pen p1 = new Pen(C, RegionWidth);
            if (RegionWidth == 1)
            {
                for (int i = 0; i < this.BoundaryPoints.Count; i++)
                {
                    g.DrawImageUnscaled(bmp1, this.BoundaryPoints[i].X, this.BoundaryPoints[i].Y);
                }
            }
            else //Sí el tamaño del borde es mayor a 1
            {
                for (int i = 0; i < this.BoundaryPoints.Count; i++)
                {
                    g.DrawEllipse(p1, this.BoundaryPoints[i].X - (RegionWidth - 2), this.BoundaryPoints[i].Y, RegionWidth, 1);
                }
            }
           bmp1.Dispose();
           p1.Dispose();
        }

        public bool IfPointOfBoundaryPoints(Point p)
        {
            int i = 0;
            bool Estado = false;
            // This is a linear search with an empty body. The loop stops at the first matching
            // point, or at Count when nothing matches.
            for (; i < this.BoundaryPoints.Count && ((this.BoundaryPoints[i].X != p.X) || (this.BoundaryPoints[i].Y != p.Y)); i++) ;
            // i only stays below Count when a match was found.
            if (i < this.BoundaryPoints.Count) 
            {
                Estado = true;
            }
            return Estado;
        }

        public bool IfPointOfInsidePoints(Point p)
        {
            int i = 0;
            bool Estado = false;
            for (; i < this.InsidePoints.Count && ((this.InsidePoints[i].X != p.X) || (this.InsidePoints[i].Y != p.Y)); i++) ;
            if (i < this.InsidePoints.Count)
            {
                Estado = true;
            }
            return Estado;
        }

        public int IndexOfInsidePoint(int X, int Y)
        {
            int i = 0;
            int Index = -1;
            // Returns the index of the first match, or -1. The cost is O(n) per call.
            for (; i < this.InsidePoints.Count && ((this.InsidePoints[i].X != X) || (this.InsidePoints[i].Y != Y)); i++) ;
            if (i < this.InsidePoints.Count)
            {
                Index = i;
            }
            return Index;
        }

        public int IndexOfBoundaryPoint(int X, int Y)
        {
            int i = 0;
            int Index = -1;
            // Returns the first matching border index, or -1 when nothing matches.
            for (; i < this.BoundaryPoints.Count && ((this.BoundaryPoints[i].X != X) || (this.BoundaryPoints[i].Y != Y)); i++) ;
            if (i < this.BoundaryPoints.Count)
            {
                Index = i;
            }
            return Index;
        }

        public bool IfPointOfRegion(Point p)
        {
            return this.IfPointOfInsidePoints(p) || this.IfPointOfBoundaryPoints(p);
        }

        public void AddBoundaryPoint(PointR p)
        {
            this.BoundaryPoints.Add(p);
        }

        public void AddInsidePoint(PointR p)
        {
            this.InsidePoints.Add(p);
        }

        /// <summary>
        /// Writes number into every cell the region covers. Every point must lie inside Matrix,
        /// with Y as the row and X as the column.
        /// </summary>
        public void ChangeRegionNumberInMatrix(int number, ref List<List<int>> Matrix)
        {
            for (int i = 0; i < this.BoundaryPoints.Count; i++)
            {
                Matrix[BoundaryPoints[i].Y][BoundaryPoints[i].X] = number;
            }
            for (int i = 0; i < this.InsidePoints.Count; i++)
            {
                Matrix[InsidePoints[i].Y][InsidePoints[i].X] = number;
            }
        }

        /// <summary>
        /// Needs at least one border point, or BoundaryPoints[0] throws. Only border points are
        /// scanned, since inner points lie inside the border. The bounds are inclusive: for
        /// example, points with X of 3, 8 and 5 give Left 3 and Right 8.
        /// </summary>
        public void GetLimits()
        {
            //Se toma el primer punto del BORDE de la región para comenzar a calcular las coordenadas que delimitan el área de la región máximas que son: 
            Left = this.BoundaryPoints[0].X;
            Right = this.BoundaryPoints[0].X;
            Top = this.BoundaryPoints[0].Y;
            Bottom = this.BoundaryPoints[0].Y;

            for (int i = 1; i < this.BoundaryPoints.Count; i++)
            {
                //Se comprueba si el punto actual se encuentra fuera de las coordenadas máximas calculadas anterior mente, y 
                //de ser así se cambia el punto como el valor máximo de la región
                if (Left > this.BoundaryPoints[i].X)
                {
                    Left = this.BoundaryPoints[i].X;
                }
                if (Right < this.BoundaryPoints[i].X)
                {
                    Right = this.BoundaryPoints[i].X;
                }
                if (Top > this.BoundaryPoints[i].Y)
                {
                    Top = this.BoundaryPoints[i].Y;
                }
                if (Bottom < this.BoundaryPoints[i].Y)
                {
                    Bottom = this.BoundaryPoints[i].Y;
                }
            }
        }

        /// <summary>
        /// The list holds the border points first, then the inner points, in their stored order.
        /// </summary>
        public List<Point> ConvertAllPointRToPoint()
        {
            List<Point> p1 = new List<Point>();
            for (int i = 0; i < this.BoundaryPoints.Count; i++)
            {
                p1.Add(new Point(this.BoundaryPoints[i].X, this.BoundaryPoints[i].Y));
            }
            for (int i = 0; i < this.InsidePoints.Count; i++)
            {
                p1.Add(new Point(this.InsidePoints[i].X, this.InsidePoints[i].Y));
            }
            return p1;
        }
        //Se elmina la región completa sin modificar la matriz de segmentación
        public void DeleteRegion()
        {
            this.BoundaryPoints.Clear();
            this.InsidePoints.Clear();
        }
        #endregion;
    }

    public class RegionLimits //Se utiliza para guardar los límites del área medida, por lo que se tiene: 
    {                           //Punto más a la izquierda, arriba, derecha y abajo de la región (RegionLimits)
        public int TopY;
        public int RightX;
        public int LeftX;
        public int BottomY;
        public bool Completed;  //Se utiliza cuando el RegionLimits quedó definido y se ha completado el proceso.
        public List<Point> Points = new List<Point>();

        public RegionLimits()
        {
        }
        /// <summary>
        /// The bounds are recomputed from the copied points, not copied directly. With no points
        /// they stay at 0.
        /// </summary>
        public RegionLimits(RegionLimits RL)
        {
            for (int i=0; i<RL.Points.Count;i++)
            {
                AddPoint(RL.Points[i].X, RL.Points[i].Y);
            }
            // LimitsRect already checks Count, so this test only skips a call that would do
            // nothing.
            if (this.Points.Count > 0)
            {
                LimitsRect();
            }
            Completed = RL.Completed;
        }

        public void AddPoint(int x, int y)
        {
            Points.Add(new Point(x, y));
        }
        //Se busca el máximo y mínimo en el RegionLimits para colocar el límite del área en estos puntos
        public void LimitsRect()
        {
            //Se comprueba que haya al menos un punto agregado a la variable
            if (Points.Count > 0)
            {
                //Se colocan los límites con los valores del primer punto que se agregó
                TopY = Points[0].Y;
                BottomY = Points[0].Y;
                LeftX = Points[0].X;
                RightX = Points[0].X;

                for (int i = 1; i < Points.Count; i++)
                {
                    if (TopY > Points[i].Y)
                    {
                        TopY = Points[i].Y;
                    }
                    if (BottomY < Points[i].Y)
                    {
                        BottomY = Points[i].Y;
                    }
                    if (LeftX > Points[i].X)
                    {
                        LeftX = Points[i].X;
                    }
                    if (RightX < Points[i].X)
                    {
                        RightX = Points[i].X;
                    }
                }
            }
        }

        //Método para pasar los valores de un rectangulo a un Rombo
        public void DefaultValues(int Left, int Right, int Top, int Bottom)
        {
            //Se coloca de izquierda a derecha y sentido de las manecillas del reloj ya que es en este sentido que se deben ingresar
            Points.Add(new Point(Left, Top));
            Points.Add(new Point(Right, Top));
            Points.Add(new Point(Right, Bottom));
            Points.Add(new Point(Left, Bottom));
            Completed = true;
            LimitsRect();
        }
           

        //Método para eliminar el RegionLimits
        public void Delete()
        {
            // Resets everything to the state of a newly built object, so Completed is false until
            // a new outline is set.
            Points.Clear();
            TopY = 0;
            BottomY = 0;
            LeftX = 0;
            RightX = 0;
            Completed = false;
        }

    }

}
