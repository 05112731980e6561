/*
 * Numbers file formats by kind; zero, the default value, marks a format as not supported.
 */
namespace Valmeria.AlsaRa
{
    public enum NXFileType
    {
        nxftNotSupported = 0,
        nxftPPT = 1,
        nxftDOC = 2,
        nxftXLS = 3,
        nxftPPTX = 4,
        nxftDOCX = 5,
        nxftXLSX = 6,
        nxftJPEG = 7,
        nxftZIP = 8,
        nxftPDF = 9,
        nxftTIFF = 10
    }
}
