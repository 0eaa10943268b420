/*
 * Declares a COM dispatch interface with one property, Color, which is read and written through
 * IDispatch under DispId 99 and carried as a VARIANT. Range.Interior returns objects of this type.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("00020870-0000-0000-C000-000000000046")]
    public interface Interior
    {
        [DispId(99)]
        object Color
        {
            // The get and put accessors share DispId 99; the dispatch call kind (property get or
            // property put) tells them apart.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(99)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(99)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
}
