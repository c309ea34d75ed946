/*
 * Keeps the regions found in one picture, with each region's boundary and inside pixels, a working
 * area and the color used to paint active regions. A label matrix, read as Matrix[row][column]
 * with 0 meaning no region, is the shared source of truth. Merge, split and the brush, polygon and
 * ellipse operations rewrite labels in it and then call RestoreRegionsFromMatrix, which empties
 * the region list and rebuilds it from the matrix while carrying over fixed names. Free labels
 * live in HolesNumber, and labels touched by the current edit live in EditingRegionNumber. The
 * Prev lists and the copy methods save these lists and put them back. Each region's Activate flag
 * decides whether it is painted, measured and returned by the index and ID queries.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;


// ------------------------------------------------------------------------------------------
// CLASS PICTURE REGIONS
// ------------------------------------------------------------------------------------------
//
// Archivo: PictureRegions.cs
//
// Descripción: En este archivo se guarda la lista de regiones y sus propiedades de cada imagen
// cargada en el programa. Puede controlar el color de estas regiones que es distinto para las
// del original y para la perspectiva.
//

namespace TORDAFEN
{
    /// <summary>
    /// Most members walk RegionList in order. Some lookups return the first match
    /// (GetRegionIndexByName, GetIndexRegionByPoint, GetIndexRegionByMatrix), while activation and
    /// GetIndexRegionByNameOrID keep the last. Duplicate names or overlapping regions can therefore
    /// give different indexes depending on the call.
    /// </summary>
    public class PictureRegions
    {

        // ------------------------------------------------------------------------------------------
        // VARIABLES
        // ------------------------------------------------------------------------------------------

        public Color RegionColor;
        /// <summary>
        /// Index positions are rebuilt on every RestoreRegionsFromMatrix, so an index held by a
        /// caller is only good until the next edit.
        /// </summary>
        public List<Region> RegionList = new List<Region>();
        /// <summary>
        /// Its Points are used in the point-in-polygon tests of the create operations. Its LeftX,
        /// RightX, TopY and BottomY bound the matrix scan of the rebuild, where right and bottom
        /// are exclusive.
        /// </summary>
        public RegionLimits Limits = new RegionLimits();


        /// <summary>
        /// The base region name is read through this manager in CultureClass.culture each time a
        /// rebuild or renumbering runs, so a culture change affects the next call.
        /// </summary>
        System.Resources.ResourceManager rm = new System.Resources.ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly);


        /// <summary>
        /// Labels that can be reused. Create operations take the first one and remove it. A split
        /// uses the first one per part, drops it once used, and appends the split region's old
        /// label. A merge appends every label it absorbs.
        /// </summary>
        public List<int> HolesNumber = new List<int>();
        /// <summary>
        /// Saved copy filled by MakeCopyOfHoles and written back by UpdateHolesWithCopy.
        /// </summary>
        public List<int> PrevHolesNumber = new List<int>();

        /// <summary>
        /// Filled by SplitRegions with the split name, and by the progress-reporting rebuild with
        /// each new region whose label is in EditingRegionNumber. Nothing in this class clears it.
        /// </summary>
        public List<string> EditingRegionName = new List<string>();
        /// <summary>
        /// Saved copy used by MakeCopyOfEditingRegionName and UpdateEditingRegionNameWithCopy.
        /// </summary>
        public List<string> PrevEditingRegionName = new List<string>();

        /// <summary>
        /// Labels written by merge, split and create operations. The progress rebuild checks it to
        /// decide which new names go into EditingRegionName. It has no saved copy.
        /// </summary>
        public List<int> EditingRegionNumber = new List<int>();

        /// <summary>
        /// Snapshot of one fixed-name region taken before a rebuild. It lets the ID, the fixed name
        /// and the default-region index survive DeleteAllRegions, and be matched back by label
        /// afterwards.
        /// </summary>
        public struct Fixed
        {

            public System.String ID;
            public System.String NameFixed;
            /// <summary>
            /// Label read from the matrix at the region's first boundary point. During the rebuild,
            /// cells with this label go to the re-added region under its old ID instead of a
            /// generated name.
            /// </summary>
            public int RegionNumber;
            public int IndexDefaultRegion;

        }
        // ------------------------------------------------------------------------------------------
        // CONSTRUCTORES
        // ------------------------------------------------------------------------------------------

        public PictureRegions() : this(Color.Empty)
        {
        }
        /// <summary>
        /// RegionList, Limits and the label lists start empty, so lookups return -1 until regions
        /// are added or rebuilt.
        /// </summary>
        public PictureRegions(Color RColor)
        {
            this.RegionColor = RColor;
        }
        /// <summary>
        /// Coordinates are pixel positions; SetLimits turns them into a four-corner outline.
        /// </summary>
        public PictureRegions(int Left, int Rigth, int Top, int Bottom, Color RColor)
        {
            this.RegionColor = RColor;
            SetLimits(Left, Rigth, Top, Bottom);
        }

        /// <summary>
        /// Regions are copied through Region's copy constructor and the limits through
        /// RegionLimits' copy constructor. The int and string lists are copied element by element,
        /// so adding to or clearing a list on one object leaves the other's list as it was.
        /// </summary>
        public PictureRegions(PictureRegions PR)
        {
            int i;
            for (i = 0; i < PR.RegionList.Count; i++)
            {
                this.RegionList.Add(new Region(PR.RegionList[i]));
            }
            this.Limits = new RegionLimits(PR.Limits);

            int j;
            for (j = 0; j < PR.HolesNumber.Count; j++)
            {
                this.HolesNumber.Add(PR.HolesNumber[j]);
            }
            for (j = 0; j < PR.PrevHolesNumber.Count; j++)
            {
                this.PrevHolesNumber.Add(PR.PrevHolesNumber[j]);
            }
            for (j = 0; j < PR.EditingRegionName.Count; j++)
            {
                this.EditingRegionName.Add(PR.EditingRegionName[j]);
            }
            for (j = 0; j < PR.PrevEditingRegionName.Count; j++)
            {
                this.PrevEditingRegionName.Add(PR.PrevEditingRegionName[j]);
            }
            for (j = 0; j < PR.EditingRegionNumber.Count; j++)
            {
                this.EditingRegionNumber.Add(PR.EditingRegionNumber[j]);
            }

        }
        // ------------------------------------------------------------------------------------------
        // CHANGE NAMES
        // ------------------------------------------------------------------------------------------

        public void ChangeNameLanguage(
            System.String BaseName,
            List<System.String> DefaultRegionList,
            List<List<int>> Matrix
            )
        {
            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                // Every region gets the same base name, default list and matrix, and works out its
                // own new name from them.
                RegionList[i].ChangeNameLanguage(BaseName, DefaultRegionList, Matrix);
            }

        }

        /// <summary>
        /// Every region whose NameFixed equals FName is released, not just the first, so duplicated
        /// fixed names are all cleared.
        /// </summary>
        public void DeleteFixedName(
            System.String FName
            )
        {
            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].NameFixed == FName)
                {
                    RegionList[i].DeleteFixedName();
                }
            }

        }
        // ------------------------------------------------------------------------------------------
        // HOLES AND EDITING NAMES COPY
        // ------------------------------------------------------------------------------------------

        public void MakeCopyOfHoles()
        {
            // Overwrites the saved list with the current one. Calling it before an edit and
            // UpdateHolesWithCopy afterwards rolls the free labels back.
            PrevHolesNumber.Clear();
            int i;
            for (i = 0; i < HolesNumber.Count; i++)
            {
                PrevHolesNumber.Add(HolesNumber[i]);
            }
        }

        public void UpdateHolesWithCopy()
        {
            // The saved list stays as it is, so the same state can be put back more than once.
            HolesNumber.Clear();
            int i;
            for (i = 0; i < PrevHolesNumber.Count; i++)
            {
                HolesNumber.Add(PrevHolesNumber[i]);
            }
        }

        public void MakeCopyOfEditingRegionName()
        {
            // Same save step as MakeCopyOfHoles, for the names of the regions being edited.
            PrevEditingRegionName.Clear();
            int i;
            for (i = 0; i < EditingRegionName.Count; i++)
            {
                PrevEditingRegionName.Add(EditingRegionName[i]);
            }
        }

        public void UpdateEditingRegionNameWithCopy()
        {
            // Copies the saved names back and keeps the saved list for later restores.
            EditingRegionName.Clear();
            int i;
            for (i = 0; i < PrevEditingRegionName.Count; i++)
            {
                EditingRegionName.Add(PrevEditingRegionName[i]);
            }
        }

        // ------------------------------------------------------------------------------------------
        // LIMITS CONTROL
        // ------------------------------------------------------------------------------------------

        public void SetLimits(
            int Left,
            int Rigth,
            int Top,
            int Bottom
            )
        {
            // Limits are cleared with Delete, then the corners are added in the order top-left,
            // top-right, bottom-right, bottom-left. For example, (0, 640, 0, 480) gives (0,0),
            // (640,0), (640,480), (0,480). LimitsRect runs only after all four corners are
            // present.
            Limits.Delete();
            Limits.AddPoint(Left, Top);
            Limits.AddPoint(Rigth, Top);
            Limits.AddPoint(Rigth, Bottom);
            Limits.AddPoint(Left, Bottom);
            Limits.LimitsRect();
        }
        // ------------------------------------------------------------------------------------------
        // ACTIVATE REGIONS CONTROL
        // ------------------------------------------------------------------------------------------

        public List<int> IndexsOfActivateRegions()
        {
            // Returns indexes in list order. The result is an empty list, not null, when no region
            // is active or RegionList is null.
            List<int> t = new List<int>();

            if(RegionList != null)
            {
              int i;
              for (i = 0; i < RegionList.Count; i++)
              {
                  if (RegionList[i].Activate)
                  {
                      t.Add(i);
                  }
              }
            }

            return t;
        }

        public List<String> IDOfActivateRegions()
        {
            // Returns region IDs, not fixed names, in list order. The result is empty when nothing
            // is active.
            List<String> t = new List<String>();

            if(RegionList != null)
            {
              int i;
              for (i = 0; i < RegionList.Count; i++)
              {
                  if (RegionList[i].Activate)
                  {
                      t.Add(RegionList[i].ID);
                  }
              }
            }

            return t;
        }

        /// <summary>
        /// Sets Activate on every region that contains p, so overlapping regions are all switched
        /// on, and returns the index of the last one or -1. Regions that are already active stay
        /// active.
        /// </summary>
        public int ActivateRegionByPoint(Point p)
        {
            int Index = -1;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IfPointOfRegion(p))
                {
                    RegionList[i].Activate = true;
                    Index = i;
                }
            }

            return Index;
        }

        /// <summary>
        /// Reads flags without changing them. Returns the last index whose region both contains p
        /// and is active, or -1.
        /// </summary>
        public int IsActivateRegionByPoint(Point p)
        {
            int Index = -1;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IfPointOfRegion(p) && RegionList[i].Activate)
                {
                    Index = i;
                }
            }

            return Index;
        }

        /// <summary>
        /// The index is used directly, so it must be in range or the List indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void DesactivateOneRegion(int Index)
        {
            RegionList[Index].Activate = false;
        }

        /// <summary>
        /// A fixed-name region is compared only by NameFixed and any other region only by ID, so
        /// passing the ID of a fixed-name region finds nothing. Every match is activated, and the
        /// last index is returned or -1.
        /// </summary>
        public int ActivateRegionByNameOrFixedName(
            String name
            )
        {
            int Index = -1;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IsNameFixed)
                {
                    if (RegionList[i].NameFixed == name)
                    {
                        RegionList[i].Activate = true;
                        Index = i;
                    }
                }
                else
                {
                    if (RegionList[i].ID == name)
                    {
                        RegionList[i].Activate = true;
                        Index = i;
                    }
                }
            }

            return Index;
        }
        /// <summary>
        /// The index must be in range, as in DesactivateOneRegion.
        /// </summary>
        public void ActivateRegionByIndex(
            int Index
            )
        {
            RegionList[Index].Activate = true;

        }

        /// <summary>
        /// Activates every region whose IndexOfDefaultRegion equals defaultIndex and returns the
        /// last matching index, or -1.
        /// </summary>
        public int ActivateRegionByDefaultIndex(int defaultIndex)
        {
            int Index = -1;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IndexOfDefaultRegion == defaultIndex)
                {
                    RegionList[i].Activate = true;
                    Index = i;
                }
            }

            return Index;
        }

        /// <summary>
        /// Clears only the flags; regions and the matrix are untouched.
        /// </summary>
        public void DesactivateAllRegions()
        {
            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                RegionList[i].Activate = false;
            }
        }
        // ------------------------------------------------------------------------------------------
        // EXIST REGION CONTROL
        // ------------------------------------------------------------------------------------------

        public int GetRegionIndexByName(String Name)
        {
            int k = -1;
            int i = 0;
            // Stops at the first region whose ID or NameFixed equals Name.
            // GetIndexRegionByNameOrID instead checks only one of the two per region and keeps the
            // last match.
            while (i < RegionList.Count && (Name != RegionList[i].ID && Name != RegionList[i].NameFixed))
            {
                i++;
            }
            if (i < RegionList.Count)
            {
                k = i;
            }
            return k;
        }

        /// <summary>
        /// Walks the list until it reaches position index. The result is true exactly when 0 &lt;=
        /// index &lt; RegionList.Count, and a negative index scans the whole list and gives false.
        /// </summary>
        public Boolean RegionExistByIndex(int index)
        {
            Boolean t = false;
            int i = 0;
            while (i < RegionList.Count && index != i)
            {
                i++;
            }
            if (i < RegionList.Count)
            {
                t = true;
            }

            return t;
        }

        /// <summary>
        /// A region's label is read at its first boundary point, Matrix[Y][X]. Each region passed
        /// over must therefore have at least one boundary point. The first region carrying NMatrix
        /// wins, or -1.
        /// </summary>
        public int GetIndexRegionByMatrix(int NMatrix, List<List<int>> Matrix)
        {
            int k = -1;
            int i = 0;
            while (i < RegionList.Count && NMatrix != Matrix[RegionList[i].BoundaryPoints[0].Y][RegionList[i].BoundaryPoints[0].X])
            {
                i++;
            }
            if (i < RegionList.Count)
            {
                k = i;
            }
            return k;
        }

        public int GetIndexRegionByPoint(Point p)
        {
            int k = -1;
            int i = 0;
            // Returns the first region containing p, whereas ActivateRegionByPoint reports the
            // last.
            while (i < RegionList.Count && RegionList[i].IfPointOfRegion(p) == false)
            {
                i++;
            }
            if (i < RegionList.Count)
            {
                k = i;
            }
            return k;
        }

        public Region GetRegionByName(String RegionName)
        {
            int t = GetRegionIndexByName(RegionName);
            if (t != -1)
            {
                // Hands back a new Region built from the stored one rather than the stored object
                // itself, or null when the name matches nothing.
                return new Region(RegionList[t]);
            }
            return null;
        }

        /// <summary>
        /// Uses the same fixed-name-or-ID rule as ActivateRegionByNameOrFixedName but changes no
        /// flags. The last match wins, or -1.
        /// </summary>
        public int GetIndexRegionByNameOrID(String Name)
        {
            int k = -1;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IsNameFixed)
                {
                    if (RegionList[i].NameFixed == Name)
                    {
                        k = i;
                    }
                }
                else
                {
                    if (RegionList[i].ID == Name)
                    {
                        k = i;
                    }
                }
            }
            return k;
        }

        // ------------------------------------------------------------------------------------------
        // INSERT PIXEL IN REGION
        // ------------------------------------------------------------------------------------------

        public void AddBoundaryPointToRegion(String NameR, PointR p)
        {
            // An unknown name is silently ignored. The rebuild always creates the region under
            // that name before adding its first pixel.
            int i = GetRegionIndexByName(NameR);
            if (i != -1)
            {
                RegionList[i].AddBoundaryPoint(p);
            }
        }

        /// <summary>
        /// Same lookup as AddBoundaryPointToRegion, but the pixel goes to the inside list.
        /// </summary>
        public void AddInsidePointToRegion(String NameR, PointR p)
        {
            int i = GetRegionIndexByName(NameR);
            if (i != -1)
            {
                RegionList[i].AddInsidePoint(p);
            }
        }
        // ------------------------------------------------------------------------------------------
        // REGION NAME CONTROL
        // ------------------------------------------------------------------------------------------
        public void FixedRegionName(int index, String NName)
        {
            // The index is not checked and must be valid.
            RegionList[index].FixedName(NName);
        }

        /// <summary>
        /// Renumbers regions 1..n in list order. Each name becomes the base name plus the number in
        /// "D3" format, for example 1 gives 001 and 1234 gives 1234, since D3 pads and never
        /// truncates. Each region moves its own cells in Matrix to the new number.
        /// </summary>
        public void ChangeNameOfAllRegions(ref List<List<int>> Matrix)
        {
            // ------------------------------------------------------------------------------------
            // VARIABLES

            String RegionName = rm.GetString("String134", CultureClass.culture);

            int i;
            // Numbering starts at 1 because label 0 marks unlabelled cells that the rebuild skips.
            int t = 1;

            // ------------------------------------------------------------------------------------
            for (i = 0; i < RegionList.Count; i++)
            {
                RegionList[i].ChangeName(RegionName + t.ToString("D3"));

                RegionList[i].ChangeRegionNumberInMatrix(t, ref Matrix);

                t++;
            }
        }
        // ------------------------------------------------------------------------------------------
        // DISPLAY CONTROL


        public void PaintActiveRegions(Graphics g)
        {
            // Active regions paint in list order with RegionColor, so a later region draws over an
            // earlier one where they overlap.
            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    RegionList[i].Paint(g, RegionColor);
                }
            }
        }

        /// <summary>
        /// Same selection as the plain overload. Each active region maps its points through
        /// PInvMatrix with offsets MinX and MinY inside TransfPaint.
        /// </summary>
        public void PaintActiveRegions(
            Graphics g,
            double[,] PInvMatrix,
            int MinX,
            int MinY
            )
        {

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    RegionList[i].TransfPaint(g, RegionColor, PInvMatrix, MinX, MinY);
                }
            }
        }

        /// <summary>
        /// Same loop, but each region draws its inside pixels through TransfPaint_Inside.
        /// </summary>
        public void PaintActiveRegions_Inside(
            Graphics g,
            double[,] PInvMatrix,
            int MinX,
            int MinY
            )
        {

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    RegionList[i].TransfPaint_Inside(g, RegionColor, PInvMatrix, MinX, MinY);
                }
            }
        }

        /// <summary>
        /// All transform matrices and the IsBigPersp switch go unchanged to each active region's
        /// ZoomPaint, which applies them.
        /// </summary>
        public void ZoomPaintActiveRegions(
            Graphics g,
            double[,] TMatrix_PerspToOrig,
            double[,] TMatrix_OrigToZoom,
            int MinX,
            int MinY,
            Boolean IsBigPersp,
            double[,] TMatrix_SmallToBigPersp
            )
        {

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    RegionList[i].ZoomPaint(g, RegionColor, TMatrix_PerspToOrig, TMatrix_OrigToZoom, MinX, MinY, IsBigPersp, TMatrix_SmallToBigPersp);
                }
            }
        }

        /// <summary>
        /// Same loop as ZoomPaintActiveRegions, drawing inside pixels through ZoomPaint_Inside.
        /// </summary>
        public void ZoomPaintActiveRegions_Inside(
            Graphics g,
            double[,] TMatrix_PerspToOrig,
            double[,] TMatrix_OrigToZoom,
            int MinX,
            int MinY,
            Boolean IsBigPersp,
            double[,] TMatrix_SmallToBigPersp
            )
        {

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    RegionList[i].ZoomPaint_Inside(g, RegionColor, TMatrix_PerspToOrig, TMatrix_OrigToZoom, MinX, MinY, IsBigPersp, TMatrix_SmallToBigPersp);
                }
            }
        }

        // ------------------------------------------------------------------------------------------
        // GET DATA

        public double CalculateRealAreaOfActivateRegions_PixelsCount(
            double ObjectRealArea,
            double ObjectPixelsCount
            )
        {
            // Scales each active region's pixel count by the object's real area per pixel, then
            // sums. For example, an object of 200 units over 10000 pixels and a region of 2500
            // pixels adds 50. Inactive regions add nothing, and with none active the result is 0.
            double k = 0;

            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].Activate)
                {
                    // These are doubles, so an ObjectPixelsCount of 0 gives Infinity or NaN
                    // instead of an exception.
                    k += ObjectRealArea * RegionList[i].PixelsCount() / ObjectPixelsCount;
                }
            }
            return k;
        }

        // ------------------------------------------------------------------------------------------
        // MERGE AND SPLIT OPERATIONS
        // ------------------------------------------------------------------------------------------

        public void MergeRegions_GetRegionIndex(
            List<String> RegionsName,
            ref List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e,
            out int IndexOfFirstRegion
            )
        {
            // ------------------------------------------------------------------------------------
            // VARIABLES

            double tempPW = stepPW;
            // Progress moves once per matrix row and is capped at 65. For example, a matrix of 300
            // rows adds 0.2 per row.
            double stepValue = 60.0 / Matrix.Count;   // 60 es desde el 5 hasta el 65%
            int tempPW2 = 0;

            // Set first so that a cancelled run leaves the output at -1.
            IndexOfFirstRegion = -1;

            int i, j, k;
            List<int> RegionsNumber = new List<int>();

            // ------------------------------------------------------------------------------------
            // PASO 1: Almacenamos los numeros de cada seccion

            for (i = 0; i < RegionsName.Count; i++)
            {
                // Every name must resolve, since a -1 index would be used directly. Fixed names
                // are cleared so the rebuild does not pass them on to the merged result.
                int IndexRegion = GetRegionIndexByName(RegionsName[i]);
                RegionList[IndexRegion].IsNameFixed = false;
                RegionList[IndexRegion].NameFixed = "";

                // Each region's label is read at its first boundary point.
                int number = Matrix[RegionList[IndexRegion].BoundaryPoints[0].Y][RegionList[IndexRegion].BoundaryPoints[0].X];

                RegionsNumber.Add(number);

                // The first name's label survives the merge and is recorded as edited. Every later
                // label is freed into HolesNumber.
                if (i == 0)
                {
                    EditingRegionNumber.Add(number);
                }

                if (i > 0)
                {
                    HolesNumber.Add(number);
                }
            }

            // ------------------------------------------------------------------------------------
            // PASO 2: Modificamos la matriz de segmentacion

            for (i = 0; i < Matrix.Count; i++)
            {
                // Every cell holding one of the later labels is rewritten to the first one. For
                // example, with names whose labels are 4, 7 and 9, cells 7 and 9 become 4, and
                // HolesNumber gains 7 and 9.
                for (j = 0; j < Matrix[i].Count; j++)
                {
                    for (k = 1; k < RegionsNumber.Count; k++)
                    {
                        if (Matrix[i][j] == RegionsNumber[k])
                        {
                            Matrix[i][j] = RegionsNumber[0];
                        }
                    }
                }

                // Cancellation is checked after each row. Returning here skips the rebuild, so the
                // matrix keeps the rows already relabelled while RegionList still shows the old
                // regions.
                if (m_fmProgress != null)
                {
                    if (m_fmProgress.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                    tempPW += stepValue;
                    // stepPW is written back through ref so the rebuild continues the bar from
                    // where this loop stopped.
                    tempPW2 = stepPW = (int)Math.Min(65, tempPW);
                    m_fmProgress.StepTo(tempPW2);
                }
            }

            // ------------------------------------------------------------------------------------
            // PASO 3: Volvemos a estructurar las secciones

            RestoreRegionsFromMatrix(Matrix, ActualPicture, PrePicture, ref stepPW, m_fmProgress, e);


            // ------------------------------------------------------------------------------------
            // PASO 4: Salimos de la funcion

            IndexOfFirstRegion = GetIndexRegionByMatrix(RegionsNumber[0], Matrix);
        }
        // ------------------------------------------------------------------------------------------
        // RESTORE REGIONS
        public void RestoreRegionsFromMatrix(
            List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture
            )
        {
            //------------------------------------------------------------------------------------
            // Obtener el nombre base de las regiones desde los recursos
            String RegionName = rm.GetString("String134", CultureClass.culture);




            // ------------------------------------------------------------------------------------
            // ALMACENAMOS LAS REGIONES QUE TIENEN NOMBRE FIJO

            List<Fixed> Regions = new List<Fixed>();

            int i;
            Fixed f;
            // Fixed-name regions are captured before DeleteAllRegions, because their ID, fixed
            // name and label can't be read once the list is emptied.
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IsNameFixed)
                {
                    f = new Fixed();
                    f.ID = RegionList[i].ID;
                    f.NameFixed = RegionList[i].NameFixed;
                    f.RegionNumber = Matrix[RegionList[i].BoundaryPoints[0].Y][RegionList[i].BoundaryPoints[0].X];
                    f.IndexDefaultRegion = RegionList[i].IndexOfDefaultRegion;
                    Regions.Add(f);
                }
            }

            // ------------------------------------------------------------------------------------
            // PASO 1: ELIMINAMOS TODAS LAS REGIONES

            DeleteAllRegions();

            int j;
            Region r;
            // Fixed regions are re-added first and empty, under their old ID, fixed name and
            // default index. Pixels reach them later because the scan maps their label to that ID.
            for (j = 0; j < Regions.Count; j++)
            {
                r = new Region(Regions[j].ID);
                r.FixedName(Regions[j].NameFixed);
                r.IndexOfDefaultRegion = Regions[j].IndexDefaultRegion;
                RegionList.Add(r);
            }

            // ------------------------------------------------------------------------------------
            // PASO 2: RECORREMOS LA MATRIZ Y RELLENAMOS LAS ESTRUCTURAS

            int top, lft;

            String NName;
            int v;
            PointR p;
            // Only cells inside Limits are scanned, with right and bottom exclusive. Regions
            // therefore only get pixels within the working area.
            for (top = Limits.TopY; top < Limits.BottomY; top++)
            {
                for (lft = Limits.LeftX; lft < Limits.RightX; lft++)
                {
                    // Label 0 means the cell belongs to no region.
                    if (Matrix[top][lft] != 0)
                    {
                        // The generated name is the base name plus the label in D3 format; for
                        // example, label 7 gives base+"007".
                        NName = RegionName + Matrix[top][lft].ToString("D3");
                        v = 0;
                        // A linear search through the snapshot. When the label belonged to a fixed
                        // region, its old ID replaces the generated name.
                        while (v < Regions.Count && Matrix[top][lft] != Regions[v].RegionNumber)
                        {
                            v++;
                        }
                        if (v < Regions.Count)
                        {
                            NName = Regions[v].ID;
                        }

                        // A region is created at the first pixel of each new name. Later pixels
                        // with the same name find it through GetRegionIndexByName.
                        if (RegionList.Count == 0 || GetRegionIndexByName(NName) == -1)
                        {
                            RegionList.Add(new Region(NName));
                        }

                        // The point keeps its column, row and the pixel color taken from
                        // ActualPicture.
                        p = new PointR(lft, top, ActualPicture.GetPixel(lft, top));

                        // IfBoundaryPoint reads the matrix with the row first and the column
                        // second, the same order as the scan.
                        if (SegmentationAlgorithm.IfBoundaryPoint(Matrix, top, lft))
                        {
                            AddBoundaryPointToRegion(NName, p);
                        }
                        else
                        {
                            AddInsidePointToRegion(NName, p);
                        }
                    }
                }
            }

            int k;
            // Limits are worked out only after every pixel has been added, so each region's bounds
            // cover all its points.
            for (k = 0; k < RegionList.Count; k++)
            {
                RegionList[k].GetLimits();
            }
        }

        /// <summary>
        /// Does the same rebuild as the other overload, with three additions. Names of new regions
        /// whose label is in EditingRegionNumber are recorded. Progress is reported per row, capped
        /// at 99. Cancellation exits after the current row with RegionList only partly rebuilt.
        /// m_fmProgress and e are used unconditionally, so both must be non-null.
        /// </summary>
        public void RestoreRegionsFromMatrix(
            List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {
            // ------------------------------------------------------------------------------------
            // Obtener el nombre base de las regiones desde los recursos
            String RegionName = rm.GetString("String074", CultureClass.culture);


            // ------------------------------------------------------------------------------------
            // PASO 0: DEFINIMOS ALGUNAS VARIABLES

            double tempPW = stepPW;
            // Progress is spread over the picture height, not the Limits height. For example, 600
            // rows add 0.05 each, so a full-height scan starting at 65 ends at 95.
            double stepValue = 30.0 / ActualPicture.Height;
            int tempPW2 = 0;

            // ------------------------------------------------------------------------------------
            // PASO 1: ALMACENAMOS LAS REGIONES QUE TIENEN NOMBRE FIJO

            List<Fixed> Regions = new List<Fixed>();

            int i;
            Fixed f;
            for (i = 0; i < RegionList.Count; i++)
            {
                if (RegionList[i].IsNameFixed)
                {
                    f = new Fixed();
                    f.ID = RegionList[i].ID;
                    f.NameFixed = RegionList[i].NameFixed;
                    f.RegionNumber = Matrix[RegionList[i].BoundaryPoints[0].Y][RegionList[i].BoundaryPoints[0].X];
                    f.IndexDefaultRegion = RegionList[i].IndexOfDefaultRegion;
                    Regions.Add(f);
                }
            }

            // ------------------------------------------------------------------------------------
            // PASO 1: ELIMINAMOS TODAS LAS REGIONES

            DeleteAllRegions();

            int j;
            Region r;
            for (j = 0; j < Regions.Count; j++)
            {
                r = new Region(Regions[j].ID);
                r.FixedName(Regions[j].NameFixed);
                r.IndexOfDefaultRegion = Regions[j].IndexDefaultRegion;
                RegionList.Add(r);
            }

            // ------------------------------------------------------------------------------------
            // PASO 2: RECORREMOS LA MATRIZ Y RELLENAMOS LAS ESTRUCTURAS

            int top, lft;

            String NName;
            int v;
            PointR p;
            for (top = Limits.TopY; top < Limits.BottomY; top++)
            {
                for (lft = Limits.LeftX; lft < Limits.RightX; lft++)
                {
                    if (Matrix[top][lft] != 0)
                    {
                        NName = RegionName + Matrix[top][lft].ToString("D3");
                        v = 0;
                        while (v < Regions.Count && Matrix[top][lft] != Regions[v].RegionNumber)
                        {
                            v++;
                        }
                        if (v < Regions.Count)
                        {
                            NName = Regions[v].ID;
                        }

                        if (RegionList.Count == 0 || GetRegionIndexByName(NName) == -1)
                        {
                            RegionList.Add(new Region(NName));
                            // A name is added when its region is created, so once per rebuild. The
                            // list is not cleared here, so repeated rebuilds add the name again.
                            if (EditingRegionNumber.Contains(Matrix[top][lft]))
                            {
                                EditingRegionName.Add(NName);
                            }
                        }

                        p = new PointR(lft, top, ActualPicture.GetPixel(lft, top));

                        if (SegmentationAlgorithm.IfBoundaryPoint(Matrix, top, lft))
                        {
                            AddBoundaryPointToRegion(NName, p);
                        }
                        else
                        {
                            AddInsidePointToRegion(NName, p);
                        }

                    }
                }
                // Checked after each completed row; RegionList then holds only the rows scanned so
                // far.
                if (m_fmProgress.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                tempPW += stepValue;
                // The cap of 99 holds back the final step of the bar for the caller.
                tempPW2 = stepPW = (int)Math.Min(99, tempPW);
                m_fmProgress.StepTo(tempPW2);
            }

            // ------------------------------------------------------------------------------------
            // PASO 3: PARA CADA SECCION ENCONTRADA OBTENEMOS SUS LIMITES Y NORMALIZAMOS SU FORMA

            int k;
            // Runs only when the scan was not cancelled.
            for (k = 0; k < RegionList.Count; k++)
            {
                RegionList[k].GetLimits();
            }
        }

        // ------------------------------------------------------------------------------------------
        // SPLIT OPERATIONS

        public int FindRegionBoundaryOfOnePoint(Point[] Around, int RowIndex, int CollIndex, List<List<int>> OriginalMatrix)
        {
            // Counts how many neighbours carry each label that differs from the centre cell, and
            // returns the most frequent one, or -1 when every neighbour shares the centre label.
            // An offset's X is added to the row and its Y to the column, and (0,0) is skipped.
            // Indices are not range-checked here, so Around must only hold offsets that stay
            // inside the matrix.
            int k = -1;
            int j = -1;

            List<int> RegionNumber = new List<int>();
            List<int> RegionCont = new List<int>();

            int i;
            int Index;
            for (i = 0; i < Around.Length; i++)
            {
                if (!((Around[i].X) == 0 && (Around[i].Y) == 0))
                {
                    if (OriginalMatrix[RowIndex + Around[i].X][CollIndex + Around[i].Y] != OriginalMatrix[RowIndex][CollIndex])
                    {
                        Index = 0;
                        // RegionNumber and RegionCont are parallel lists. A linear search finds
                        // the label's slot, or a new slot is added with count 1.
                        while (Index < RegionNumber.Count && RegionNumber[Index] != OriginalMatrix[RowIndex + Around[i].X][CollIndex + Around[i].Y])
                        {
                            Index++;
                        }

                        if (Index < RegionNumber.Count)
                        {
                            RegionCont[Index] += 1;
                        }
                        else
                        {
                            RegionNumber.Add(OriginalMatrix[RowIndex + Around[i].X][CollIndex + Around[i].Y]);
                            RegionCont.Add(1);
                        }
                    }
                }
            }
            if (RegionNumber.Count > 0)
            {
                k = RegionCont[0];
                j = RegionNumber[0];
                // The strict < keeps the earliest label on a tie. For example, counts 3:2, 5:2,
                // 8:1 in meeting order return 3.
                for (i = 1; i < RegionCont.Count; i++)
                {
                    if (k < RegionCont[i])
                    {
                        k = RegionCont[i];
                        j = RegionNumber[i];
                    }
                }
            }

            return j;
        }

        /// <summary>
        /// A majority vote over points. Each point votes for the label most common around it, and
        /// points with no foreign neighbour do not vote. At least one point must vote, because the
        /// first slot is read unconditionally.
        /// </summary>
        public int FindRegionBoundaryOfPoints(
            List<PointR> Points,
            List<List<int>> Matrix
            )
        {
            List<int> RegionNumber = new List<int>();
            List<int> RegionCont = new List<int>();
            int i;
            for (i = 0; i < Points.Count; i++)
            {
                int j = 0;
                // Points carry X as column and Y as row, so Y goes in as the row index for both
                // PointsAround and the neighbour count.
                int t = FindRegionBoundaryOfOnePoint(SegmentationAlgorithm.PointsAround(Matrix, Points[i].Y, Points[i].X), Points[i].Y, Points[i].X, Matrix);
                if (t != -1)
                {
                    while (j < RegionNumber.Count && RegionNumber[j] != t)
                    {
                        j++;
                    }

                    if (j < RegionNumber.Count)
                    {
                        RegionCont[j] += 1;
                    }
                    else
                    {
                        RegionNumber.Add(t);
                        RegionCont.Add(1);
                    }
                }
            }

            // Ties keep the label met first, as in FindRegionBoundaryOfOnePoint.
            int r = RegionCont[0];
            int p = RegionNumber[0];
            for (i = 1; i < RegionCont.Count; i++)
            {
                if (r < RegionCont[i])
                {
                    r = RegionCont[i];
                    p = RegionNumber[i];
                }
            }
            return p;
        }

        public void SplitRegions(
            String RegionsName,
            ref List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {
            // ------------------------------------------------------------------------------------
            // VARIABLES

            int SeedNumber = 1;
            // The name must exist, because the index is used unchecked. Its fixed name is cleared
            // so the parts come back under generated names.
            int IndexRegion = GetRegionIndexByName(RegionsName);
            RegionList[IndexRegion].IsNameFixed = false;
            RegionList[IndexRegion].NameFixed = "";


            int RowIndex, CollIndex;
            int RegionNumber = -1;

            // The split name is recorded before any change, so EditingRegionName names the region
            // being split.
            EditingRegionName.Add(RegionsName);

            // ------------------------------------------------------------------------------------
            // PASO DE GUARDAR EL NUMERO DE REGION DE TRABAJO

            EditingRegionNumber.Add(Matrix[RegionList[IndexRegion].BoundaryPoints[0].Y][RegionList[IndexRegion].BoundaryPoints[0].X]);

            // ------------------------------------------------------------------------------------
            // VARIABLES

            double tempPW = stepPW;
            // Progress moves once per dequeued cell. For example, 400 boundary plus 1600 inside
            // points give 0.03 per cell, capped at 65.
            double stepValue = 60.0 / (RegionList[IndexRegion].BoundaryPoints.Count + RegionList[IndexRegion].InsidePoints.Count);   // 60 es desde el 5 hasta el 65%
            int tempPW2 = 0;

            int QueueIndex = 0;
            // The size of HolesNumber is captured before any label is taken, so newly made labels
            // are RegionList.Count + HolesAtStart + SeedNumber. SeedNumber goes up by one per
            // seed, so each part gets a distinct label.
            int HolesAtStart = HolesNumber.Count;

            // ------------------------------------------------------------------------------------
            // PASO 1: GUARDAMOS EL NUMERO DE LA REGION ORIGINAL

            int OriginalRegionNumber = Matrix[RegionList[IndexRegion].BoundaryPoints[0].Y][RegionList[IndexRegion].BoundaryPoints[0].X];



            // ------------------------------------------------------------------------------------
            // PASO 2: SEPARAMOS LAS REGIONES

            List<Point> r = new List<Point>();

            int j;
            Point p;
            int i, k, QueueSize;
            // Each boundary point seeds an 8-connected flood fill over cells holding the seed's
            // current label. Boundary points the fill reaches are removed from the region's list,
            // which also shortens this loop.
            for (j = 0; j < RegionList[IndexRegion].BoundaryPoints.Count; j++)
            {
                QueueSize = 1;
                p = new Point(RegionList[IndexRegion].BoundaryPoints[j].X, RegionList[IndexRegion].BoundaryPoints[j].Y);
                // The seed's label is read per seed, because an earlier fill may already have
                // relabelled this cell.
                i = Matrix[p.Y][p.X];
                r.Add(p);

                // r works as a queue: QueueSize grows as neighbours are appended, and QueueIndex
                // walks it. Points in r hold X as the column and Y as the row.
                for (QueueIndex = 0; QueueIndex < QueueSize; QueueIndex++)
                {
                    CollIndex = r[QueueIndex].X;
                    RowIndex = r[QueueIndex].Y;

                    // k is the column offset and o the row offset over the full 3x3 block. (0,0)
                    // is included, so on its first visit the seed cell is relabelled and queued
                    // again.
                    for (k = -1; k <= 1; k++)
                    {
                        int o;
                        for (o = -1; o <= 1; o++)
                        {
                            // Matrix[0].Count is used as the width of every row.
                            if (CollIndex + k >= 0 && CollIndex + k < Matrix[0].Count && RowIndex + o >= 0 && RowIndex + o < Matrix.Count)
                            {
                                if (Matrix[RowIndex + o][CollIndex + k] == i)
                                {
                                    // The label stays the same for the whole fill of one seed. The
                                    // first hole is only removed and SeedNumber only raised after
                                    // the fill ends. For example, with 10 regions, no holes at the
                                    // start and no holes left, seeds 1 and 2 get labels 11 and 12.
                                    if (HolesNumber.Count > 0)
                                    {
                                        RegionNumber = HolesNumber[0];
                                    }
                                    else
                                    {
                                        RegionNumber = RegionList.Count + HolesAtStart + SeedNumber;
                                    }

                                    if (!EditingRegionNumber.Contains(RegionNumber))
                                    {
                                        EditingRegionNumber.Add(RegionNumber);
                                    }

                                    // The new label is written before the cell is queued. When
                                    // RegionNumber differs from i, the cell then stops matching i
                                    // and is not queued again.
                                    Matrix[RowIndex + o][CollIndex + k] = RegionNumber;

                                    r.Add(new Point(CollIndex + k, RowIndex + o));

                                    // A relabelled boundary point is dropped so it is not used as
                                    // a later seed.
                                    int PointIndex = RegionList[IndexRegion].IndexOfBoundaryPoint(CollIndex + k, RowIndex + o);
                                    if (PointIndex != -1)
                                    {
                                        RegionList[IndexRegion].BoundaryPoints.RemoveAt(PointIndex);
                                    }
                                    QueueSize += 1;
                                }
                            }
                        }
                    }
                    // The cancel check runs once per dequeued cell. Returning here leaves the
                    // matrix partly relabelled and skips the rebuild.
                    if (m_fmProgress != null)
                    {
                        if (m_fmProgress.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }

                        tempPW += stepValue;
                        tempPW2 = stepPW = (int)Math.Min(65, tempPW);
                        m_fmProgress.StepTo(tempPW2);
                    }
                }

                SeedNumber += 1;

                // The first hole is consumed only when the last fill actually wrote it;
                // RegionNumber holds the last label written.
                if (HolesNumber.Count > 0)
                {
                    if (HolesNumber[0] == RegionNumber)
                    {
                        HolesNumber.RemoveAt(0);
                    }
                }

                // Clears the queue so the next seed starts from an empty list.
                r.Clear();
            }

            // This check and the final step read m_fmProgress without a null test, so split needs
            // a progress form even though the loop above allows null.
            if (m_fmProgress.Cancel)
            {
                e.Cancel = true;
                return;
            }

            tempPW += stepValue;
            tempPW2 = stepPW = (int)Math.Min(65, tempPW);
            m_fmProgress.StepTo(tempPW2);

            // The split region's old label is freed for later creates and splits.
            HolesNumber.Add(OriginalRegionNumber);

            // ------------------------------------------------------------------------------------
            // ELIMINAMOS LA REGION

            RegionList[IndexRegion].DeleteRegion();

            // ------------------------------------------------------------------------------------
            // VOLVEMOS A CALCULAR TODAS LAS REGIONES

            RestoreRegionsFromMatrix(Matrix, ActualPicture, PrePicture, ref stepPW, m_fmProgress, e);
        }

        // ------------------------------------------------------------------------------------------
        // BRUSH OPERATIONS
        // ------------------------------------------------------------------------------------------
        // CREATE REGIONS
        public void CreateRegionWithBrush(
            List<Point> PointsBrush,
            ref List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {

            // ------------------------------------------------------------------------------------
            // VARIABLES

            int i;
            // A free label is reused first, otherwise the label is Count + 1. For example, holes
            // [5, 8] give 5 and leave [8], while no holes and 12 regions give 13.
            int RegionNumber = -1;
            if (HolesNumber.Count > 0)
            {
                RegionNumber = HolesNumber[0];
                HolesNumber.RemoveAt(0);
            }
            else
            {
                RegionNumber = RegionList.Count + 1;
            }

            // Recording the label lets the progress rebuild list the new region's name in
            // EditingRegionName.
            if (!EditingRegionNumber.Contains(RegionNumber))
            {
                EditingRegionNumber.Add(RegionNumber);
            }

            for (i = 0; i < PointsBrush.Count; i++)
            {
                // Brush points with X or Y equal to -1 are skipped.
                if (!(PointsBrush[i].X == -1))
                {
                    if (!(PointsBrush[i].Y == -1))
                    {
                        // Only points inside the Limits outline are written. They overwrite
                        // whatever label was there, so pixels are taken away from the regions
                        // under the brush before the rebuild.
                        if (Utils.PointInPoly(Limits.Points, PointsBrush[i].X, PointsBrush[i].Y))
                        {
                            Matrix[PointsBrush[i].Y][PointsBrush[i].X] = RegionNumber;
                        }
                    }
                }
            }
            RestoreRegionsFromMatrix(Matrix, ActualPicture, PrePicture, ref stepPW, m_fmProgress, e);
        }

        public void CreateRegionWithPolygon(
            RegionLimits PolygonPoints,
            ref List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {

            // ------------------------------------------------------------------------------------
            // VARIABLES

            int i, k;
            // Label choice is the same as for the brush: the first hole, otherwise
            // RegionList.Count + 1.
            int RegionNumber = -1;
            if (HolesNumber.Count > 0)
            {
                RegionNumber = HolesNumber[0];
                HolesNumber.RemoveAt(0);
            }
            else
            {
                RegionNumber = RegionList.Count + 1;
            }

            if (!EditingRegionNumber.Contains(RegionNumber))
            {
                EditingRegionNumber.Add(RegionNumber);
            }

            // The polygon's bounding box is scanned inclusively on all sides. A cell is relabelled
            // only when it lies both in the polygon and in Limits, and it is written as Matrix[row
            // k][column i].
            for (i = PolygonPoints.LeftX; i <= PolygonPoints.RightX; i++)
            {
                for (k = PolygonPoints.TopY; k <= PolygonPoints.BottomY; k++)
                {
                    if (Utils.PointInPoly(PolygonPoints.Points, i, k) && Utils.PointInPoly(Limits.Points, i, k))
                    {
                        Matrix[k][i] = RegionNumber;
                    }
                }
            }
            RestoreRegionsFromMatrix(Matrix, ActualPicture, PrePicture, ref stepPW, m_fmProgress, e);
        }

        public void CreateRegionWithEllipse(
            RegionLimits PolygonPoints,
            ref List<List<int>> Matrix,
            Bitmap ActualPicture,
            Bitmap PrePicture,
            ref int stepPW,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {
            // ------------------------------------------------------------------------------------
            // VARIABLES

            int left = Math.Min(PolygonPoints.Points[0].X, PolygonPoints.Points[2].X);
            int rigth = Math.Max(PolygonPoints.Points[0].X, PolygonPoints.Points[2].X);
            int top = Math.Min(PolygonPoints.Points[0].Y, PolygonPoints.Points[2].Y);
            int bottom = Math.Max(PolygonPoints.Points[0].Y, PolygonPoints.Points[2].Y);

            // MinAxis is half the width and MajAxis half the height, whichever is larger. For
            // example, corners (10,20) and (50,80) give MinAxis 20, MajAxis 30 and centre (30,50).
            double MinAxis = (rigth - left) / 2.0;
            double MajAxis = (bottom - top) / 2.0;
            // Convert.ToInt16 rounds halves to even, so 30.5 becomes 30. It throws
            // OverflowException above 32767.
            Point centro = new Point(Convert.ToInt16(left + MinAxis), Convert.ToInt16(top + MajAxis));

            // Label choice is the same as for brush and polygon.
            int RegionNumber = -1;
            if (HolesNumber.Count > 0)
            {
                RegionNumber = HolesNumber[0];
                HolesNumber.RemoveAt(0);
            }
            else
            {
                RegionNumber = RegionList.Count + 1;
            }

            if (!EditingRegionNumber.Contains(RegionNumber))
            {
                EditingRegionNumber.Add(RegionNumber);
            }

            int i, k;
            for (i = left; i <= rigth; i++)
            {
                for (k = top; k <= bottom; k++)
                {
                    // Each cell in the box must be inside Limits and inside the ellipse. The cell
                    // is written as Matrix[row k][column i].
                    if (Utils.PointInPoly(Limits.Points, i, k) && Utils.PointInEllipse(centro, MinAxis, MajAxis, new Point(i, k)))
                    {
                        Matrix[k][i] = RegionNumber;
                    }
                }
            }
            RestoreRegionsFromMatrix(Matrix, ActualPicture, PrePicture, ref stepPW, m_fmProgress, e);
        }
        // ------------------------------------------------------------------------------------------
        // DELETE OPERATIONS
        // ------------------------------------------------------------------------------------------
        public void DeleteAll()
        {
            // Removes every region and also clears Limits, while DeleteAllRegions keeps Limits.
            if (RegionList != null)
            {
                int i;
                for (i = 0; i < RegionList.Count; i++)
                {
                    RegionList[i].DeleteRegion();
                }
                RegionList.Clear();
            }
            Limits.Delete();
        }

        /// <summary>
        /// The matrix is not changed and the label is not freed. Later regions move down one index.
        /// </summary>
        public void DeleteOneRegion(int index)
        {
            RegionList[index].DeleteRegion();
            RegionList.RemoveAt(index);
        }

        /// <summary>
        /// Used by the rebuilds. It keeps Limits and all the label and name lists, which the
        /// rebuild still reads.
        /// </summary>
        public void DeleteAllRegions()
        {
            int i;
            for (i = 0; i < RegionList.Count; i++)
            {
                RegionList[i].DeleteRegion();
            }
            RegionList.Clear();
        }
    }
}
