/*
 * Declares native layouts of LSA structures for platform invoke: a counted UTF-16 string and an
 * object-attributes block.
 */
using System;   
using System.Runtime.InteropServices;

namespace Torvenix.LsaSecurity
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct LSA_UNICODE_STRING
	{
		/// <summary>
		/// As in the Windows UNICODE_STRING, both lengths count bytes, so a five-character string
		/// has Length 10.
		/// </summary>
		internal ushort Length;
		internal ushort MaximumLength;
		[MarshalAs(UnmanagedType.LPWStr)]internal string Buffer;
	}

	internal struct LSA_OBJECT_ATTRIBUTES
	{
		internal int Length;
		internal IntPtr RootDirectory;
		internal IntPtr ObjectName;
		internal int Attributes;
		internal IntPtr SecurityDescriptor;
		internal IntPtr SecurityQualityOfService;
	}
}
