/*
 * Checks ImgToGray by saving a solid red PNG to a temporary file, converting it, and then checking
 * the output's size and colour. At 100 DPI the expected A4 page is 827 by 1169 pixels.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalviRa;
using Xunit;

public class LannevelClassLibImgTests
{
    static Bitmap Convert(int xnWidth, int xnHeight, int xnDPI)
    {
        string lcIn = Path.GetTempFileName();
        string lcOut = Path.GetTempFileName();
        using (Bitmap loBitmap = new Bitmap(xnWidth, xnHeight))
        {
            using (Graphics loGraphics = Graphics.FromImage(loBitmap))
                loGraphics.Clear(Color.Red);
            loBitmap.Save(lcIn, ImageFormat.Png);
        }
        LannevelClassLibImg.ImgToGray(lcIn, lcOut, xnDPI);
        // The output is read into memory first so both files can be deleted before the Bitmap is
        // returned.
        byte[] loBytes = File.ReadAllBytes(lcOut);
        File.Delete(lcIn);
        File.Delete(lcOut);
        return new Bitmap(new MemoryStream(loBytes));
    }

    [Fact]
    public void LandscapeColourPageBecomesGrayA4Portrait()
    {
        using (Bitmap loBitmap = Convert(400, 300, 100))
        {
            // The 300 by 400 portrait page is bound by its width, so it is 827 wide and
            // 827*400/300 = 1102.67 tall, expected as 1102.
            Assert.Equal(new Size(827, 1102), loBitmap.Size);
            // The pixel is near the page centre. Equal channels mean gray, and the range bounds
            // the level that red becomes.
            Color loPixel = loBitmap.GetPixel(400, 550);
            Assert.Equal(loPixel.R, loPixel.G);
            Assert.Equal(loPixel.G, loPixel.B);
            Assert.InRange(loPixel.R, 40, 70);
        }
    }

    [Fact]
    public void A4FitKeepsProportions()
    {
        // Portrait page bound by its height: not rotated, height becomes A4 height.
        using (Bitmap loBitmap = Convert(200, 400, 100))
            Assert.Equal(new Size(584, 1169), loBitmap.Size);
        // Exact A4 proportions at twice the size: scaled down to A4.
        using (Bitmap loBitmap = Convert(1654, 2338, 100))
            Assert.Equal(new Size(827, 1169), loBitmap.Size);
    }
}
