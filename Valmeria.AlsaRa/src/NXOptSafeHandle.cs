/*
 * Owns the native optimizer handle, so the runtime releases it through NXOptRelease when it is
 * disposed or finalized.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

namespace Valmeria.AlsaRa
{
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
    internal class NXOptSafeHandle : SafeHandle
    {
        /// <summary>
        /// The interop marshaller uses this constructor when a native call returns the handle
        /// through an out parameter; the wrapper starts at zero and owns the handle it receives.
        /// </summary>
        private NXOptSafeHandle() : base(IntPtr.Zero, true) { }

        public override bool IsInvalid
        {
            get { return IsClosed || handle == IntPtr.Zero; }
        }

        [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // A non-ok code returns false, which the runtime treats as a failed release.
            if (NativeMethods.NXOptRelease(out handle) == NXErr.nxerrOk)
            {
                return true;
            }
            return false;
        }
    }
}
