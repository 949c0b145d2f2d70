/*
 * Shrinks images to fit a byte limit and stamps a text or picture watermark on photos. ResizeImage
 * returns the input when it is already small enough, then tries plain JPEG re-encoding, then
 * repeatedly scales the image through RedimensionarImagem until the encoded size fits. The
 * constructor loads the watermark settings from system parameters into three fields.
 * Aplicar_MarcaDagua later reads those fields to choose between no watermark, the text path and
 * the image path. Both watermark paths redraw the photo onto a 24-bit bitmap and return JPEG
 * bytes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;


public class TratamentoImagem
{
    /// <summary>
    /// Watermark settings filled by RecuperarDadosMarcaDagua; each keeps its initial null or empty
    /// value when its parameter is missing or blank.
    /// </summary>
    private byte[] _MarcaDagua_Imagem = null;
    private string _MarcaDagua_Tipo = string.Empty;
    private string _MarcaDagua_Texto = string.Empty;

    public TratamentoImagem() 
    {
        // Construction reads the database, so if the parameter read fails, no instance is created.
        RecuperarDadosMarcaDagua();
    }
    
    /// <summary>
    /// tamanho_max is a byte count compared against stream lengths. The result may be fromStream
    /// itself, the JPEG re-encode or a newly scaled stream, and each is rewound to position 0.
    /// </summary>
    public Stream ResizeImage(int tamanho_max, Stream fromStream, string name)
    {
        Stream toStream = null;
        MemoryStream tempStream = null;

        Image Img = null;

        try
        {
            //Caso o tamanho do arquivo esteja dentro do estipulado ele não fará a redução
            if (fromStream.Length <= tamanho_max)
            {
                fromStream.Position = 0;
                return fromStream;
            }
            Img = Image.FromStream(fromStream);

            //Salva a imagem em memória
            tempStream = new MemoryStream();
            // Re-encoding as JPEG may by itself bring the size under the limit, which is checked
            // next before any scaling.
            Img.Save(tempStream, ImageFormat.Jpeg);
            long lTamanhoTemp = tempStream.Length;

            //Caso o tamanho do arquivo esteja dentro do estipulado ele não fará a redução
            if (lTamanhoTemp <= tamanho_max)
            {
                tempStream.Position = 0;
                return tempStream;
            }

            //Recaptura para limpar os dados da memória
            Img.Dispose();
            tempStream.Position = 0;
            Img = Image.FromStream(tempStream);

            // With bInicio true the first pass keeps the original dimensions and only re-saves the
            // image; scaling starts in the loop.
            toStream = RedimensionarImagem(Img, name, lTamanhoTemp, tamanho_max, true);

            // Each pass decodes the previous result and shrinks it by a factor based on how far it
            // still is from the limit, and passes continue until the length fits.
            while (toStream.Length > tamanho_max)
            {
                Img.Dispose();
                Img = Image.FromStream(toStream);

                toStream = RedimensionarImagem(Img, name, toStream.Length, tamanho_max, false);
            }
            
            // All three streams are rewound so whichever one the caller receives reads from its
            // start.
            fromStream.Position = 0;
            toStream.Position = 0;
            tempStream.Position = 0;

            return toStream;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch(GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Only the image is disposed here, because one of the streams is the return value.
            if(Img != null)
                Img.Dispose();
        }
    }

    /// <summary>
    /// Returns a new MemoryStream holding the image saved in its RawFormat. On the first pass the
    /// size is kept; on later passes both sides are multiplied by Escala.
    /// </summary>
    protected Stream RedimensionarImagem(Image Img, string name, long TamanhoArquivo, int tamanho_max, bool bInicio)
    {
        Stream oStream = null;

        Bitmap oBitmap = null;
        Graphics oGraph = null;

        double Escala = 0.99;

        try
        {
            int newWidth = Img.Width;
            int newHeight = Img.Height;

            if (!bInicio)
            {
                // This is the target size as a whole percentage of the current size, truncated by
                // integer division. Example: limit 200000 and file 800000 give 25, so Escala is
                // 0.70 and a 1000x800 image becomes 700x560. Because callers only pass oversize
                // files, the value is below 100, and anything above 70 uses 0.99.
                long Tam_Calc = Convert.ToInt64((tamanho_max * 100) / TamanhoArquivo);

                if ((Tam_Calc >= 0) && (Tam_Calc <= 10))
                { Escala = 0.60; }
                else if ((Tam_Calc >= 11) && (Tam_Calc <= 20))
                { Escala = 0.65; }
                else if ((Tam_Calc >= 21) && (Tam_Calc <= 30))
                { Escala = 0.70; }
                else if ((Tam_Calc >= 31) && (Tam_Calc <= 40))
                { Escala = 0.75; }
                else if ((Tam_Calc >= 41) && (Tam_Calc <= 50))
                { Escala = 0.80; }
                else if ((Tam_Calc >= 51) && (Tam_Calc <= 60))
                { Escala = 0.85; }
                else if ((Tam_Calc >= 61) && (Tam_Calc <= 70))
                { Escala = 0.90; }
                else
                { Escala = 0.99; }

                newWidth = (int)(Img.Width * Escala);
                newHeight = (int)(Img.Height * Escala);
            }

            // The resampling to the new size happens in this Bitmap constructor.
            oBitmap = new Bitmap(Img, newWidth, newHeight);
            oGraph = Graphics.FromImage(oBitmap);
            oGraph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            oGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            oGraph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            oGraph.DrawImage(oBitmap, 0, 0, newWidth, newHeight);

            oStream = new MemoryStream();
            // The stream keeps its own encoded bytes, so disposing the bitmap in finally does not
            // affect the returned data.
            oBitmap.Save(oStream, Img.RawFormat);
            oStream.Position = 0;

            return oStream;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (oGraph != null)
                oGraph.Dispose();
            if (oBitmap != null)
                oBitmap.Dispose(); 
        }
    }

    /// <summary>
    /// Fills the watermark fields from a flat list of names and values.
    /// </summary>
    protected void RecuperarDadosMarcaDagua()
    {
        ArrayList Lista = null;

        try
        {
            // Uses ParamSistema's parameterless constructor, unlike the licence lookup, which
            // passes a connection string.
            ParamSistema oParam = new ParamSistema();

            Lista = oParam.ListaParametros(0, "'MARCADAGUA_TIPO','MARCADAGUA_TEXTO','MARCADAGUA_IMAGEM'");
            // The scan starts at index 1, so element 0 is never tested as a name.
            for (int i = 1; i < Lista.Count; i++)
            {
                if (Lista[i].ToString() == "MARCADAGUA_TIPO")
                {
                    if (Lista[i + 1].ToString() != "")
                        _MarcaDagua_Tipo = Lista[i + 1].ToString();
                }
                else if (Lista[i].ToString() == "MARCADAGUA_TEXTO")
                {
                    if (Lista[i + 1].ToString() != "")
                        _MarcaDagua_Texto = Lista[i + 1].ToString();
                }
                else if (Lista[i].ToString() == "MARCADAGUA_IMAGEM")
                {
                    // The image entry keeps its bytes two elements after the name, not one; the
                    // "as" cast leaves the field null if that element is not a byte array.
                    if (Lista[i + 2].ToString() != "")
                        _MarcaDagua_Imagem = (Lista[i + 2] as byte[]);
                }
            }
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOp)
        {
            throw new GoExceptionOperacional(exOp.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
        }
    }

    /// <summary>
    /// Type empty, whitespace or "0" returns the photo untouched, "1" selects the text watermark,
    /// and any other value selects the image watermark. Missing image bytes then make the
    /// MemoryStream constructor throw, and that surfaces as an Exception.
    /// </summary>
    public byte[] Aplicar_MarcaDagua(byte[] oFoto)
    {
        try
        {
            if ((string.IsNullOrWhiteSpace(_MarcaDagua_Tipo)) || (_MarcaDagua_Tipo == "0"))
                return oFoto;
            else
            {
                if (_MarcaDagua_Tipo == "1")
                    return Aplicar_MarcaDagua_Texto(oFoto, _MarcaDagua_Texto);
                else
                    return Aplicar_MarcaDagua_Imagem(oFoto, _MarcaDagua_Imagem);
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    protected byte[] Aplicar_MarcaDagua_Texto(byte[] source, string sTexto)
    {
        try
        {
            // The 24-bit copy drops any alpha channel. Everything after that draws onto the copy,
            // not the decoded original.
            System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(source));
            int width = img.Width;
            int height = img.Height;

            Bitmap newBitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            newBitmap.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            Graphics graphics = Graphics.FromImage(newBitmap);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawImage(
                    img,
                    new Rectangle(0, 0, width, height),
                    0,
                    0,
                    width,
                    height,
                    GraphicsUnit.Pixel);


            // Font sizes run from 100 down to 4 in steps of 2, which is 49 entries and matches the
            // loop bound.
            int[] sizes = new int[] { 100, 98, 96, 94, 92, 90, 88, 86, 84, 82, 80, 78, 76, 74, 72, 70, 68, 66, 64, 62, 60, 58, 56, 54, 52, 50, 48, 46, 44, 42, 40, 38, 36, 34, 32, 30, 28, 26, 24, 22, 20, 18, 16, 14, 12, 10, 8, 6, 4 };

            Font font = null;
            SizeF crSize = new SizeF();
            // Picks the largest bold Arial size whose measured text width is below the image
            // width; if none fits, the loop ends on size 4 and that font is used anyway.
            for (int i = 0; i < 49; i++)
            {
                font = new Font("arial", sizes[i], FontStyle.Bold);
                crSize = graphics.MeasureString(sTexto, font);

                if ((ushort)crSize.Width < (ushort)width)
                    break;
            }

            // Half the height minus half the text height centres the text vertically; for example,
            // height 600 and text height 40 give y = 280. With centre alignment, xCenterOfImg is
            // the horizontal midpoint of the string.
            int yPixlesFromBottom = (int)(height * 0.50);
            float yPosFromBottom = ((height - yPixlesFromBottom) - (crSize.Height / 2));
            float xCenterOfImg = (width / 2);

            StringFormat StrFormat = new StringFormat();
            StrFormat.Alignment = StringAlignment.Center;

            // A black copy with alpha 100 out of 255, offset by one pixel, is drawn first, so the
            // semi-transparent white text on top has a faint shadow.
            Brush SombraBrush = new SolidBrush(Color.FromArgb(100, 0, 0, 0));
            graphics.DrawString(sTexto, font, SombraBrush, new PointF(xCenterOfImg + 1, yPosFromBottom + 1), StrFormat);

            Brush textBrush = new SolidBrush(Color.FromArgb(100, 255, 255, 255));
            graphics.DrawString(sTexto, font, textBrush, new PointF(xCenterOfImg, yPosFromBottom), StrFormat);

            img = newBitmap;

            graphics.Dispose();
            Stream stream = new MemoryStream();

            // The output is always JPEG, whatever the input format was.
            img.Save(stream, ImageFormat.Jpeg);
            img.Dispose();

            stream.Position = 0;

            return BaseUtility.CarregaStreamParaByte(stream);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The watermark is drawn at its own pixel size, centred. For example, a 200x100 mark on an
    /// 800x600 photo lands at (300, 250). A mark larger than the photo gets negative offsets and is
    /// clipped.
    /// </summary>
    protected byte[] Aplicar_MarcaDagua_Imagem(byte[] source, byte[] ImagemMarcaDagua)
    {
        try
        {
            System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(source));
            int width = img.Width;
            int height = img.Height;

            Bitmap newBitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            newBitmap.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            Graphics graphics = Graphics.FromImage(newBitmap);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawImage(
                    img,
                    new Rectangle(0, 0, width, height),
                    0,
                    0,
                    width,
                    height,
                    GraphicsUnit.Pixel);


            // The watermark is drawn on this copy of the 24-bit bitmap, and the copy is what gets
            // saved.
            Bitmap bitmap = new Bitmap(newBitmap);
            bitmap.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            Graphics imageGraphics = Graphics.FromImage(bitmap);
            ImageAttributes imageAttributes = new ImageAttributes();

            Image wmImage = new Bitmap(new MemoryStream(ImagemMarcaDagua));

            int wmWidth = wmImage.Width;
            int wmHeight = wmImage.Height;

            int wmPosX = ((width - wmWidth) / 2);
            int wmPosY = ((height - wmHeight) / 2);

            imageGraphics.DrawImage(wmImage, new Rectangle(wmPosX, wmPosY, wmWidth, wmHeight), 0, 0, wmWidth, wmHeight, GraphicsUnit.Pixel, null);

            img = bitmap;

            graphics.Dispose();
            imageGraphics.Dispose();
            Stream stream = new MemoryStream();

            // The result is saved as JPEG before the bitmap and the watermark image are disposed.
            img.Save(stream, ImageFormat.Jpeg);
            img.Dispose();
            wmImage.Dispose();

            stream.Position = 0;

            return BaseUtility.CarregaStreamParaByte(stream);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
}
