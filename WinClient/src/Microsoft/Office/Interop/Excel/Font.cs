// // Parche para compilar proyectos que dependen de Office y VbaCore

using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Declares only Bold of the Excel Font COM interface; with [TypeIdentifier] and this GUID the
    /// runtime can treat it as the same type as the full interop interface.
    /// </summary>
    [ComImport]
    [Guid("0002084D-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Font
    {
        /// <summary>
        /// Bold is read and written through IDispatch with dispatch id 96, and the value is
        /// marshalled as a VARIANT, hence object.
        /// </summary>
        [DispId(96)]
        object Bold
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(96)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(96)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
    }
}
