// Replacement for the Dynamsoft Barcode Reader (Dynamsoft.Barcode): reads the 1D barcodes and QR codes of an
// image file or of image bytes by handing the image to ZXing.Net (NuGet package ZXing.Net 0.16.11).
// Called members only. The licence key is kept as set by the product; the replacement needs none.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Dynamsoft.Barcode
{
    public enum EnumBarcodeFormat
    {
        BF_UNKNOWN = 0,
        BF_CODE_39,
        BF_CODE_93,
        BF_CODE_128,
        BF_CODABAR,
        BF_ITF,
        BF_EAN_13,
        BF_EAN_8,
        BF_UPC_A,
        BF_UPC_E,
        BF_PDF417,
        BF_DATAMATRIX,
        BF_AZTEC,
        BF_QR_CODE
    }

    /// <summary>Older name of the format list, used as BarcodeFormat.QR_CODE.</summary>
    public static partial class BarcodeFormat
    {
        public const EnumBarcodeFormat QR_CODE = EnumBarcodeFormat.BF_QR_CODE;
    }

    public partial class TextResult
    {
        public EnumBarcodeFormat BarcodeFormat { get; set; }
        public string BarcodeText { get; set; }
    }

    public partial class BarcodeReaderException : Exception
    {
        public BarcodeReaderException(int code, string message) : base(message) { Code = code; }
        public int Code { get; private set; }
    }

    public partial class BarcodeReader
    {
        public string LicenseKeys { get; set; }

        /// <summary>Reads an image file; a file that is not an image raises BarcodeReaderException.</summary>
        public TextResult[] DecodeFile(string fileName, string template)
        {
            Bitmap imagem;
            try
            {
                imagem = new Bitmap(fileName);
            }
            catch (Exception ex)
            {
                throw new BarcodeReaderException(-10012, "File is not a supported image: " + ex.Message);
            }
            using (imagem)
                return Decode(imagem);
        }

        /// <summary>Reads image bytes (JPEG, PNG, BMP ...).</summary>
        public TextResult[] DecodeFileInMemory(byte[] fileBytes, string template)
        {
            Bitmap imagem;
            try
            {
                imagem = new Bitmap(new MemoryStream(fileBytes));
            }
            catch (Exception ex)
            {
                throw new BarcodeReaderException(-10012, "Bytes are not a supported image: " + ex.Message);
            }
            using (imagem)
                return Decode(imagem);
        }

        private static TextResult[] Decode(Bitmap imagem)
        {
            var leitor = new ZXing.BarcodeReader { AutoRotate = true };
            leitor.Options.TryHarder = true;
            ZXing.Result[] lidos = leitor.DecodeMultiple(imagem);
            if (lidos == null) return new TextResult[0];
            return lidos.Select(r => new TextResult { BarcodeFormat = Formato(r.BarcodeFormat), BarcodeText = r.Text }).ToArray();
        }

        private static EnumBarcodeFormat Formato(ZXing.BarcodeFormat formato)
        {
            EnumBarcodeFormat vFormato;
            return Enum.TryParse("BF_" + formato.ToString(), out vFormato) ? vFormato : EnumBarcodeFormat.BF_UNKNOWN;
        }
    }
}
