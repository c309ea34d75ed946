namespace TORDAFEN
{
    /// <summary>
    /// The same question as roofTopSideSelectDrawing, asked of a photo: taken from the side (立,
    /// DialogResult.Yes) or from above (伏, DialogResult.No).
    /// </summary>
    public class roofTopSideSelectPhoto : roofTopSideSelectDrawing
    {
        public roofTopSideSelectPhoto() : base("String055")     //写真は横から(立)か上から(伏)か
        {
            this.Name = "roofTopSideSelectPhoto";
        }
    }
}
