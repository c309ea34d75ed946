/*
 * Declares an area group that adds nothing to MeasureRemArea.
 */
namespace TORDAFEN
{
    public class MeasureRemAreaRectangle : MeasureRemArea
    {
    }
}
