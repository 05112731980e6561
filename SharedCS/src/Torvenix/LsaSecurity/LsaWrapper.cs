using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Torvenix.LsaSecurity
{
    /// <summary>
    /// Grants account rights through the local security policy (LSA). The policy handle is opened
    /// on construction and closed on Dispose.
    /// </summary>
    public sealed class LsaWrapper : IDisposable
    {
        private const int POLICY_CREATE_ACCOUNT = 0x00000010;
        private const int POLICY_LOOKUP_NAMES = 0x00000800;

        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, int countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint status);

        private IntPtr _policyHandle;

        public LsaWrapper()
        {
            LSA_UNICODE_STRING localSystem = new LSA_UNICODE_STRING();
            LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
            attributes.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));
            CheckStatus(LsaOpenPolicy(ref localSystem, ref attributes, POLICY_CREATE_ACCOUNT | POLICY_LOOKUP_NAMES, out _policyHandle));
        }

        /// <summary>
        /// Gives the named account the named right, such as SeServiceLogonRight.
        /// </summary>
        public void AddPrivileges(string account, string privilege)
        {
            SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier));
            byte[] sidBytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(sidBytes, 0);

            LSA_UNICODE_STRING[] rights = new LSA_UNICODE_STRING[1];
            rights[0].Buffer = privilege;
            rights[0].Length = (ushort)(privilege.Length * System.Text.UnicodeEncoding.CharSize);
            rights[0].MaximumLength = (ushort)((privilege.Length + 1) * System.Text.UnicodeEncoding.CharSize);
            CheckStatus(LsaAddAccountRights(_policyHandle, sidBytes, rights, 1));
        }

        public void Dispose()
        {
            if (_policyHandle != IntPtr.Zero)
            {
                LsaClose(_policyHandle);
                _policyHandle = IntPtr.Zero;
            }
        }

        private static void CheckStatus(uint status)
        {
            if (status != 0)
            {
                throw new Win32Exception(LsaNtStatusToWinError(status));
            }
        }
    }
}
