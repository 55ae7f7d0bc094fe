/*
 * Managed copy of the Win32 PROFILEINFO structure; the layout attributes fix field order and
 * 4-byte packing, and pass each string as a native character pointer whose width follows
 * CharSet.Auto.
 */
using System;
using System.Runtime.InteropServices;

namespace SmaPri.Server.JafUtil.win32api
{
	[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
	public struct PROFILEINFO
	{
		public uint dwSize;
		public uint dwFlags;
		[MarshalAs(UnmanagedType.LPTStr)]
		public String lpUserName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public String lpProfilePath;
		[MarshalAs(UnmanagedType.LPTStr)]
		public String lpDefaultPath;
		[MarshalAs(UnmanagedType.LPTStr)]
		public String lpServerName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public String lpPolicyPath;
		public IntPtr hProfile;
	}
}
