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
            string path = Path.Combine(Path.GetTempPath(), "alsara-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string Win(string unixPath)
        {
            return unixPath.Replace('/', '\\');
        }

        /// <summary>
        /// A noisy photo-like JPEG at high quality, so that the engine can shrink it.
        /// </summary>
        public static string Jpeg(string folder, string name, int width = 1600, int height = 1200)
        {
            string path = Path.Combine(folder, name);
            Random random = new Random(width);
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        bitmap.SetPixel(x, y, Color.FromArgb((x + random.Next(40)) % 256, (y + random.Next(40)) % 256, random.Next(256)));
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg");
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 98L);
                bitmap.Save(path, codec, parameters);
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
