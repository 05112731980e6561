/*
 * Opens one registry subkey read-only for the object's lifetime and reads integer values from it,
 * returning a caller-supplied default when the subkey or value is missing. Dispose is an explicit
 * interface method, so callers need a using block or an IDisposable cast to close the key.
 */
using System;
using Microsoft.Win32;

namespace SharedCS.Configuration
{
    public class RegistryReader : IDisposable
    {
        RegistryKey _key;
        Boolean _disposed;

        public RegistryReader(RegistryKey rootKey, string keyPath)
        {
            // OpenSubKey returns null when the subkey does not exist; ReadIntValue then always
            // returns the default.
            _key = rootKey.OpenSubKey(keyPath, false);
        }

        public int ReadIntValue(string name, int defaultVal)
        {
            if (_key == null)
            {
                return defaultVal;
            }
            // GetValue returns the default when the name is absent; otherwise Convert.ToInt32
            // converts the stored value, so a string "12" gives 12.
            return Convert.ToInt32(_key.GetValue(name, defaultVal));
        }

        ~RegistryReader()
        {
            // Passes false so that a finalizer run only sets the flag and does not touch the key
            // object.
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _key != null)
                {
                    _key.Dispose();
                    _key = null;
                }
            }
            _disposed = true;
        }
    }
}
