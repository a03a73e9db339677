// // Parche para compilar proyectos que dependen de Office y VbaCore

using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Declares only Color of the Excel Interior COM interface; with [TypeIdentifier] and this GUID
    /// the runtime can treat it as the same type as the full interop interface.
    /// </summary>
    [ComImport]
    [Guid("00020870-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Interior
    {
        /// <summary>
        /// Color is read and written through IDispatch with dispatch id 99, and the value is
        /// marshalled as a VARIANT, hence object.
        /// </summary>
        [DispId(99)]
        object Color
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(99)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(99)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
    }
}
