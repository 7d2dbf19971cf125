// Stand-in for iText 7 (iText.Kernel.Pdf and iText.Kernel.Pdf.Annot), which no registry here serves:
// only the members that the program calls, handing the reading and writing to iTextSharp.LGPLv2.Core.
using iText.Forms;
using Sharp = iTextSharp.text.pdf;

namespace iText.Kernel.Pdf
{
    /// <summary>
    /// A PDF read from a path. It may be opened by several PdfDocuments in turn.
    /// </summary>
    public class PdfReader
    {
        internal readonly Sharp.PdfReader reader;

        public PdfReader(string filename)
        {
            reader = new Sharp.PdfReader(filename);
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class PdfWriter
    {
        internal readonly Stream stream;

        public PdfWriter(Stream stream)
        {
            this.stream = stream;
        }
    }

    /// <summary>
    /// A document open for reading, or for writing its changes to a PdfWriter.
    /// </summary>
    public class PdfDocument
    {
        internal readonly PdfReader reader;
        internal readonly Sharp.PdfStamper? stamper;
        internal PdfAcroForm? acroForm;

        public PdfDocument(PdfReader reader)
        {
            this.reader = reader;
        }

        public PdfDocument(PdfReader reader, PdfWriter writer)
        {
            this.reader = reader;
            stamper = new Sharp.PdfStamper(reader.reader, writer.stream);
        }

        public void Close()
        {
            stamper?.Close();
        }
    }

    public class PdfPage
    {
    }

    public class PdfArray
    {
        private readonly float[] values;

        public PdfArray(float[] values)
        {
            this.values = values;
        }

        public float[] ToFloatArray()
        {
            return values;
        }
    }
}

namespace iText.Kernel.Pdf.Annot
{
    /// <summary>
    /// A field's widget on a page, by the rectangle [llx, lly, urx, ury].
    /// </summary>
    public class PdfWidgetAnnotation
    {
        private readonly PdfArray rectangle;

        public PdfWidgetAnnotation(PdfArray rectangle)
        {
            this.rectangle = rectangle;
        }

        public PdfArray GetRectangle()
        {
            return rectangle;
        }
    }
}
