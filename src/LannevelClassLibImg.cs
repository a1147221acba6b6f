/*
 * Loads an image and turns it into a grayscale JPEG sized to an A4 page at the given DPI.
 * Landscape images are first rotated to portrait. Unless the source is already 16bpp grayscale, it
 * is redrawn through a luminance colour matrix. It is then scaled to fit the A4 box with its
 * aspect ratio kept. Each intermediate bitmap is copied and then disposed, so only loBitmap is
 * left live.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;


namespace GalviRa
{

	public class LannevelClassLibImg
	{
        public static void ImgToGray(string xcIn, string xcOut, int xnDPI)
        {
            Bitmap loBitmap;
            Bitmap loBitmapNew;
            double lnInch = 25.4;
            double lnWidthA4 = 210;
            double lnHeightA4 = 297;
            // A4 in pixels is millimetres divided by 25.4, times DPI; at 300 DPI this gives 2480
            // by 3508.
            double lnWidth = Math.Round((lnWidthA4 / lnInch) * (xnDPI), 0);
            double lnHeight = Math.Round((lnHeightA4 / lnInch) * (xnDPI), 0);


            loBitmap = new Bitmap(xcIn);

            //ak je obrazok na sirku tak ho otoc
            if (loBitmap.Width> loBitmap.Height)
	        {
                // Turning the image to portrait makes its orientation match the portrait A4 box
                // used for the scale factors below.
                loBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
	        }


            //ak nie je sedotonovy
            if (loBitmap.PixelFormat != PixelFormat.Format16bppGrayScale)
            {
                //convert to grey scale
                loBitmapNew = new Bitmap(loBitmap.Width, loBitmap.Height);
                Graphics loGraphics = Graphics.FromImage(loBitmapNew);

                // Every output channel gets 0.2126R + 0.7152G + 0.0722B, so R, G and B come out
                // equal, and alpha passes through unchanged.
                ColorMatrix colorMatrix = new ColorMatrix(new float[][]
              {
                 new float[] {.2126f, .2126f, .2126f, 0, 0},
                 new float[] {.7152f, .7152f, .7152f, 0, 0},
                 new float[] {.0722f, .0722f, .0722f, 0, 0},
                 new float[] {0, 0, 0, 1, 0},
                 new float[] {0, 0, 0, 0, 1}
              });

                ImageAttributes attributes = new ImageAttributes();

                attributes.SetColorMatrix(colorMatrix);

                loGraphics.DrawImage(loBitmap, new Rectangle(0, 0, loBitmap.Width, loBitmap.Height),
                   0, 0, loBitmap.Width, loBitmap.Height, GraphicsUnit.Pixel, attributes);

                //dispose the Graphics object
                loGraphics.Dispose();
                attributes.Dispose();

                //dispose bitmaps
                loBitmap.Dispose();
                // A copy is taken before loBitmapNew is disposed, so loBitmap stays usable.
                loBitmap = new Bitmap(loBitmapNew);

                loBitmapNew.Dispose();
            }

            loBitmap.SetResolution(xnDPI, xnDPI);

            //prepocitaj do A4
            double lnWidthFactor = loBitmap.Width / lnWidth;
            double lnHeightFactor = loBitmap.Height / lnHeight;

            // The larger factor sets the scale, so the result fits inside A4; it can also enlarge
            // an image when the factor is below 1. At 300 DPI, a 3000x4000 image gives 1.2097 and
            // 1.1403, so the result is 2480x3306, with the cast cutting off fractions.
            if (lnWidthFactor > lnHeightFactor)
            {
                loBitmapNew = new Bitmap(loBitmap, (int) (loBitmap.Width / lnWidthFactor), (int) (loBitmap.Height / lnWidthFactor));                
            }
            else
                if (lnHeightFactor > lnWidthFactor)
                {
                    loBitmapNew = new Bitmap(loBitmap, (int) (loBitmap.Width / lnHeightFactor), (int) (loBitmap.Height / lnHeightFactor));                
                }
                else
                {
                    // Equal factors mean the page already has A4 proportions, so both sides are
                    // divided by the same factor and the page becomes A4 at the given DPI.
                    loBitmapNew = new Bitmap(loBitmap, (int) (loBitmap.Width / lnWidthFactor), (int) (loBitmap.Height / lnWidthFactor));
                }

            loBitmap.Dispose();
            loBitmap = new Bitmap(loBitmapNew);
           
            loBitmapNew.Dispose();


            // Sets the DPI on the final bitmap so the saved JPEG carries the resolution the A4
            // size was worked out for.
            loBitmap.SetResolution(xnDPI, xnDPI);
            loBitmap.Save(xcOut, ImageFormat.Jpeg);
            loBitmap.Dispose();
        }
    }
}
