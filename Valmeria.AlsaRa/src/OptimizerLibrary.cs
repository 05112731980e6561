using System;

namespace Valmeria.AlsaRa
{
    /// <summary>
    /// Initializes and terminates the optimization library.
    /// 
    /// Do not use GetLastError in this class as the current CLR will not keep the
    /// Win32 error code reliably after a P-Invoke in these remote calls.
    /// </summary>
    public class OptimizerLibrary : IDisposable
    {
        // Creator must call Dispose to free the optimizers.
        private bool disposed;
        /// <summary>
        /// Set only after native initialization succeeds, so CleanUp calls NXOptTerminate only for
        /// a library that was actually initialized.
        /// </summary>
        private bool initialized;
        private const int DEFAULT_NUM_OPTIMIZERS = 1;
        /// Callers must pass this Major version number.  Any other value gives nxerrSDKIncompatible.
        public const int NXSDK_VER_MAJOR = 6;

        /// Callers must pass a Minor version number no greater than this value.  A greater value gives
        /// nxerrSDKTooOld.  This result is only made when the Major version numbers match.
        public const int NXSDK_VER_MINOR = 0;

        /// <summary>
        /// Uses a single optimizer; see DEFAULT_NUM_OPTIMIZERS.
        /// </summary>
        public OptimizerLibrary(int majorVersion, int minorVersion)
        {
            Initialize(majorVersion, minorVersion, DEFAULT_NUM_OPTIMIZERS);
        }

        /// <summary>
        /// maxOptimizers goes to the native library unchecked, so any range rule is enforced there.
        /// </summary>
        public OptimizerLibrary(int majorVersion, int minorVersion, int maxOptimizers)
        {
            Initialize(majorVersion, minorVersion, maxOptimizers);
        }

        /// <summary>
        /// Runs only if Dispose was never called, and still terminates the native library so it is
        /// not left initialized.
        /// </summary>
        ~OptimizerLibrary()
        {
            CleanUp(false);
        }

        public void Dispose()
        {
            CleanUp(true);

            // Skips the finalizer because CleanUp has already run; a second CleanUp would do
            // nothing anyway once disposed is set.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is ignored, so Dispose and the finalizer do the same work.
        /// </summary>
        private void CleanUp(bool disposing)
        {
            if (!disposed && initialized)
            {
                NativeMethods.NXOptTerminate();
            }
            // Set even when initialization never finished, so later calls never terminate.
            disposed = true;
            initialized = false;
        }

        private void Initialize(int majorVersion, int minorVersion, int maxOptimizers)
        {
            // The version is checked before any native call, so a rejected version leaves nothing
            // to terminate.
            NXErr err = validateCAPIProtocol(majorVersion, minorVersion);
            if (err != NXErr.nxerrNoError)
            {
                throw new AlsaRaException(err);
            }
            // If this throws, initialized stays false and the finalizer does not call
            // NXOptTerminate.
            err = NativeMethods.NXOptInitializeInternal(SDKProductVersion.NXSDK_PRODUCT_VERSION, maxOptimizers);
            if (err != NXErr.nxerrNoError)
            {
                throw new AlsaRaException(err);
            }
            initialized = true;
        }

        private NXErr validateCAPIProtocol(int nMajorVersion, int nMinorVersion)
        {
            // Example: major 6 with minor 0 passes; major 5 gives nxerrSDKIncompatible whatever
            // the minor is.
            if (NXSDK_VER_MAJOR != nMajorVersion)
            {
                return NXErr.nxerrSDKIncompatible;
            }
            else if (NXSDK_VER_MINOR < nMinorVersion)
            {
                // Example: major 6 with minor 1 gives nxerrSDKTooOld because 1 exceeds
                // NXSDK_VER_MINOR.
                return NXErr.nxerrSDKTooOld;
            }
            else
            {
                return NXErr.nxerrNoError;
            }
        }
    }
}
