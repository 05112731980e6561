/*
 * Makes the folders and files the tests scan: a new temp folder per call, noisy JPEGs of a chosen
 * size, a blank PNG and a text file. Each file is written into a given folder and returned as its
 * full path. Win gives a path the backslash form that the location rows and models are matched
 * against.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Folders and files that the tests make, in the Windows form the program uses (rooted at \).
    /// </summary>
    public static class TestFiles
    {
        public static string NewFolder()
        {
            // The GUID keeps each folder apart from every other.
            string path = Path.Combine(Path.GetTempPath(), "alsara-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string Win(string unixPath)
        {
            // Only slashes change; the path is not checked or rooted.
            return unixPath.Replace('/', '\\');
        }

        /// <summary>
        /// A noisy photo-like JPEG at high quality, so that the engine can shrink it.
        /// </summary>
        public static string Jpeg(string folder, string name, int width = 1600, int height = 1200)
        {
            string path = Path.Combine(folder, name);
            // Seeded by width, so photos of the same width get the same pixels.
            Random random = new Random(width);
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                // Stride may pad each row past width × 3 bytes, so the buffer covers the whole
                // locked area.
                byte[] pixels = new byte[data.Stride * height];
                random.NextBytes(pixels);
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = (byte)(pixels[i] / 4 + (i / 3 % width) / 8);
                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
                bitmap.UnlockBits(data);
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg");
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 98L);
                bitmap.Save(path, codec, parameters);
            }
            return path;
        }

        public static string Png(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            // A new bitmap has no pixels set, so the PNG comes out blank.
            using (Bitmap bitmap = new Bitmap(300, 200))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static string Text(string folder, string name, string content = "plain text, not an image")
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }
    }
}
