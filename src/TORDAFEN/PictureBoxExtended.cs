/*
 * Converts a point in the control's client area to the pixel of the shown image by undoing the
 * scale and offset of the current SizeMode. Modes with no case here keep scale 1 and offset 0, so
 * the point comes back unchanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// PictureBox that maps a point of the control to the pixel of the shown image, whatever the
    /// SizeMode.
    /// </summary>
    public class PictureBoxExtended : PictureBox
    {
        public Point TranslatePointToImageCoordinates(Point P)
        {
            if (Image == null)
                return P;
            double sx = 1, sy = 1, ox = 0, oy = 0;
            switch (SizeMode)
            {
                case PictureBoxSizeMode.StretchImage:
                    sx = (double)Image.Width / ClientSize.Width;
                    sy = (double)Image.Height / ClientSize.Height;
                    break;
                case PictureBoxSizeMode.CenterImage:
                    ox = (ClientSize.Width - Image.Width) / 2;
                    oy = (ClientSize.Height - Image.Height) / 2;
                    break;
                case PictureBoxSizeMode.Zoom:
                    // Zoom scales by the smaller ratio so that the whole image fits. With a 200 x
                    // 100 client and a 400 x 100 image, r is 0.5, so sx is 2, ox is 0 and oy is
                    // 25; the point (50,50) then maps to (100,50).
                    double r = System.Math.Min((double)ClientSize.Width / Image.Width, (double)ClientSize.Height / Image.Height);
                    sx = sy = 1 / r;
                    ox = (ClientSize.Width - Image.Width * r) / 2;
                    oy = (ClientSize.Height - Image.Height * r) / 2;
                    break;
            }
            return new Point((int)((P.X - ox) * sx), (int)((P.Y - oy) * sy));
        }
    }
}
