namespace TORDAFEN
{
    /// <summary>
    /// Bandwidths of the mean-shift segmentation: the spatial radius in pixels, the colour radius
    /// as a distance in RGB, and the smallest region in pixels (a smaller one joins the
    /// neighbouring region of the closest colour).
    /// </summary>
    public class BaundwidthParameters
    {
        public int SpatialBandwidth = 5;
        public double ColorBandwidth = 20;
        public int MinRegionSize = 50;
    }
}
