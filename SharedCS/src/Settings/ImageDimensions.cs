/*
 * Supplies a fixed table of 17 image sizes in non-increasing width and looks up a width or height
 * by position. An index outside 0 to 16 throws IndexOutOfRangeException.
 */
namespace SharedCS.Settings {
    public class ImageDimensions {
        public static WidthHeight[] ImageDimensionsList = {
            new WidthHeight( 3840, 2160 ),          // 16:9
            new WidthHeight( 2880, 1800 ),          // MBP Retina
            new WidthHeight( 2560, 1600 ),          // 16:10
            new WidthHeight( 2560, 1440 ),          // 16:9
            new WidthHeight( 2560, 1080 ),           // 21:9
            new WidthHeight( 1920, 1200 ),          // 16:10
            new WidthHeight( 1920, 1080 ),          // 16:9
            new WidthHeight( 1680, 1050 ),          // 16:10
            new WidthHeight( 1600, 1200 ),          // 4:3
            new WidthHeight( 1440,  900 ),          // 16:10
            new WidthHeight( 1280, 1024 ),          // 5:4
            new WidthHeight( 1280,  800 ),          // 16:10
            new WidthHeight( 1024,  768 ),          // 4:3
            new WidthHeight(  800,  600 ),          // 4:3
            new WidthHeight(  640,  480 ),          // 4:3
            new WidthHeight(  480,  480 ),          // 1:1
            new WidthHeight(  320,  240 )           // 4:3
        };

        /// <summary>
        /// Cannot change once built; the copy constructor takes both fields from another instance.
        /// </summary>
        public class WidthHeight {
            public readonly int width;
            public readonly int height;

            public WidthHeight( int w, int h ) {
                width  = w;
                height = h;
            }

            public WidthHeight( WidthHeight rhs ) {
                width  = rhs.width;
                height = rhs.height;
            }

            /// <summary>
            /// Puts a multiplication sign between spaces, so the seventh entry gives "1920 × 1080".
            /// </summary>
            public string AsString() {
                return width.ToString() + " × " + height.ToString();
            }
        }

        /// <summary>
        /// For example, index 6 yields height 1080 here and width 1920 from the method below.
        /// </summary>
        public static int  GetImageHeightFromIndex( int index ) { return ImageDimensionsList[ index ].height; }
        public static int  GetImageWidthFromIndex ( int index ) { return ImageDimensionsList[ index ].width; }
    }
}
