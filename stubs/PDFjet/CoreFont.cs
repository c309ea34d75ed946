// Stand-in for PDFjet.NET's CoreFont: the one core font the code names.
namespace PDFjet.NET {
    public enum CoreFont {
        HELVETICA
    }
}
