/*
 * Declares the COM dispatch interface for a worksheet range, covering cell access, values,
 * formulas, copying, inserting, special-cell lookup, count, row and fill. Every member is invoked
 * through IDispatch by its DispId, and object and dynamic values are marshalled as VARIANTs.
 * Columns, Cells and SpecialCells return further Range objects, and Interior returns the Interior
 * interface, so calls chain in the form range.Cells[r, c].Interior.Color. IEnumerable lets a
 * foreach walk the range.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport]
    [TypeIdentifier]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : IEnumerable
    {
        /// <summary>
        /// DispId 0 is the dispatch default member, exposed in C# as an indexer named _Default.
        /// Both indices are optional, so a caller may pass one or two. The result is dynamic, so
        /// members used on it are bound only at run time, and a wrong name fails then rather than
        /// at build.
        /// </summary>
        [IndexerName("_Default")]
        [DispId(0)]
        dynamic this[[Optional][In][MarshalAs(UnmanagedType.Struct)] object RowIndex, [Optional][In][MarshalAs(UnmanagedType.Struct)] object ColumnIndex]
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(0)]
            set;
        }

        /// <summary>
        /// Destination is optional, and an omitted argument is sent as a missing parameter. The
        /// result comes back untyped as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(551)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy([Optional][In][MarshalAs(UnmanagedType.Struct)] object Destination);

        /// <summary>
        /// Shift and CopyOrigin are both optional and are passed through as VARIANTs without local
        /// checking.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(252)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Insert([Optional][In][MarshalAs(UnmanagedType.Struct)] object Shift, [Optional][In][MarshalAs(UnmanagedType.Struct)] object CopyOrigin);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(496)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Show();

        /// <summary>
        /// The XlCellType value is passed as a typed enum. Value is optional. The match comes back
        /// as another Range, so it can be enumerated or indexed like any other range.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(410)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Range SpecialCells([In] XlCellType Type, [Optional][In][MarshalAs(UnmanagedType.Struct)] object Value);

        /// <summary>
        /// get_Value and set_Value are the parameterized accessor pair behind DispId 6. SpecialName
        /// marks them as accessor methods, so callers can supply the optional RangeValueDataType
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Value([Optional][In][MarshalAs(UnmanagedType.Struct)] object RangeValueDataType);

        /// <summary>
        /// The new value goes in p1, after the optional RangeValueDataType argument. This matches
        /// the put order of a parameterized property.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(6)]
        void set_Value([Optional][In][MarshalAs(UnmanagedType.Struct)] object RangeValueDataType, [Optional][In][MarshalAs(UnmanagedType.Struct)] object p1);

        /// <summary>
        /// This property maps to the same DispId 6 as get_Value and set_Value but takes no
        /// RangeValueDataType argument. It returns dynamic, so the returned value's shape is
        /// resolved at run time.
        /// </summary>
        [DispId(6)]
        dynamic Value
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(6)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Value2 has its own DispId, so it is a separate dispatch entry from Value even though
        /// both read and write cell contents as VARIANTs.
        /// </summary>
        [DispId(1388)]
        dynamic Value2
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(1388)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(1388)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(241)]
        Range Columns
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(241)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(238)]
        Range Cells
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(238)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Returned as a plain int, with no VARIANT wrapping.
        /// </summary>
        [DispId(118)]
        int Count
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(118)]
            get;
        }

        /// <summary>
        /// Unlike Value, this is typed object rather than dynamic, so callers must cast the result
        /// before using it as a string or number.
        /// </summary>
        [DispId(261)]
        object Formula
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(261)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(261)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// This property has only a getter. Assigning a fill colour goes through the returned
        /// Interior's Color setter.
        /// </summary>
        [DispId(129)]
        Interior Interior
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(129)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(257)]
        int Row
        {
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            [DispId(257)]
            get;
        }
    }
}
