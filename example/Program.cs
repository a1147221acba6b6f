/*
 * Runs ImgToGray with input path, output path and DPI taken from the command-line arguments.
 */
using GalviRa;

class Program
{
    static void Main(string[] args)
    {
        LannevelClassLibImg.ImgToGray(args[0], args[1], int.Parse(args[2]));
    }
}
