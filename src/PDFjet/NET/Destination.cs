/*
 * Records a named target position: a vertical coordinate stored as a float, and a page object
 * number that is filled in later through the internal setter.
 */
using PDFjet.NET;

namespace PDFjet.NET
{
    public class Destination
    {
        public string name = null;
        public int pageObjNumber;
        public float yPosition;

        public Destination(string name, double yPosition)
        {
            this.name = name;
            this.yPosition = (float)yPosition;
        }

        public Destination(string name, float yPosition)
        {
            this.name = name;
            this.yPosition = yPosition;
        }

        internal void SetPageObjNumber(int pageObjNumber)
        {
            this.pageObjNumber = pageObjNumber;
        }
    }
}
