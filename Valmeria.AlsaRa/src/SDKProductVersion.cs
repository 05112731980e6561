namespace Valmeria.AlsaRa
{
    /// <summary>
    /// Defines the product version of this SDK.  Passed to the native library when it is initialized.
    /// </summary>
    internal class SDKProductVersion
    {
        /// <summary>
        /// Sent to the native library unchanged on every initialization; it is not checked in this
        /// code.
        /// </summary>
        public const int NXSDK_PRODUCT_VERSION = 656129;
    }
}
