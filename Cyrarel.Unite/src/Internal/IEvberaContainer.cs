/*
 * COM interfaces with fixed IIDs and IUnknown-based layouts for asking a container for a named
 * child or for its parent; both hand back the requested interface as a raw pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyrarel.Unite.Internal {
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("446AD65E-2B6B-431f-92ED-A932C5477B78")]
    public interface IEvberaContainer {
        void GetChild([MarshalAs(UnmanagedType.LPWStr)] string Name, ref System.Guid Riid, out System.IntPtr ppvObj);
    }


	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("D0DC6EB3-4A45-435b-B96F-0B4A0E10200A")]
	public interface IEvberaContainer2 {
		void GetParent(ref System.Guid Riid, out System.IntPtr ppvObj);
	}
}
