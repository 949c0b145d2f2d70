// Replacement for the Foxit PDF rasterizer (continued): TalsaRia's frmCatalogar holds the input and the
// rasterizer in using blocks; there is nothing to release.
using System;

namespace Foxit.PDF.Rasterizer
{
    public partial class InputPdf : IDisposable
    {
        public void Dispose() { }
    }

    public partial class PdfRasterizer : IDisposable
    {
        public void Dispose() { }
    }
}
