/*
 * COM factory interface that creates components by name, lists the known names as a string
 * enumerator and checks whether a name exists, answering only through the call's result code.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyrarel.Unite.Internal {
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("2E6B400F-2268-4e37-9E41-024F1F99ACFC")]
    public interface IMultiClassFactoryCLS {
        void CreateInstance(IntPtr Outer, [MarshalAs(UnmanagedType.LPWStr)] string CompName, ref System.Guid Riid, out IntPtr ppvObj);
        void GetNames(out System.Runtime.InteropServices.UCOMIEnumString Names);
        void NameExists([MarshalAs(UnmanagedType.LPWStr)] string Name);
    }
}
