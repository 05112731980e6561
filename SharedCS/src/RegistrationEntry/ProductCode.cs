/*
 * Explicit integer identifiers for products. PCNone is -1, and the other values run from 0 to 11
 * with no gaps. A new entry needs its own explicit value so that existing numbers do not shift.
 */
namespace SharedCS.RegistrationEntry
{
    public enum ProductCode
    {
        PCNone = -1,
        
        PCAlsaRaDesktop = 0,
        PCAlsaRaFileServerSMB = 1,
        PCAlsaRaFileServerEnterprise = 2,

        PCAlsaRaBusinessEvaluation = 3,

        PCAlsaRaPowerPointMac = 4,
        PCNCPowerLiteExchange = 5,

        PCAlsaRaCombined = 6,

        // Beta version for testing all optimzers.
        PXAlsaRaBeta = 7,

        PCAlsaRaJPEG = 8,
        PCAlsaRaFileServerSubscription = 9,

        PCAlsaRaVideoSubscription = 10,
        PCAlsaRaVideo = 11,
    }
}
