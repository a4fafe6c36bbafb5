/*
 * Declares a few ADOX catalog interfaces (table and view collections, a table's columns, a view)
 * as COM interop types, each matched to its COM type through its Guid and marked with
 * TypeIdentifier for type equivalence. Tables and Views are indexed by a VARIANT key to reach a
 * Table or View. A Table exposes its Columns, where Delete drops a column. Views.Append registers
 * a named view from a command object.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ADOX
{
    /// Member of ADOX
    [ComImport]
    [Guid("0000061D-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Columns : _Collection
    {
        /// <summary>
        /// Item is marshalled as a VARIANT, so either a column name or a position can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        void Delete([In][MarshalAs(UnmanagedType.Struct)] object Item);
    }

    /// Member of ADOX
    [ComImport]
    [Guid("00000611-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface Tables : _Collection
    {
        /// <summary>
        /// DispId 0 makes this indexer the collection's default member; the key travels as a
        /// VARIANT, so a name or an index both fit.
        /// </summary>
        [DispId(0)]
        Table this[[In][MarshalAs(UnmanagedType.Struct)] object Item]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// Member of ADOX
    [ComImport]
    [Guid("00000613-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Command")]
    [TypeIdentifier]
    public interface View
    {
        /// <summary>
        /// Command is the view's default member; its getter returns a VARIANT, while its setter
        /// takes an IDispatch object.
        /// </summary>
        [DispId(0)]
        object Command
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }

        [DispId(1)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// Member of ADOX
    [ComImport]
    [Guid("00000614-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface Views : _Collection
    {
        [DispId(0)]
        View this[[In][MarshalAs(UnmanagedType.Struct)] object Item]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Name goes across as a BSTR and Command as IDispatch, so the second argument must be a
        /// COM object exposing IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        void Append([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][MarshalAs(UnmanagedType.IDispatch)] object Command);
    }

    /// Member of ADOX
    [ComImport]
    [Guid("00000512-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface _Collection
    {
    }

    /// Member of ADOX
    [ComImport]
    [Guid("00000610-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Columns")]
    [TypeIdentifier]
    public interface Table
    {
        /// <summary>
        /// Columns carries DispId 0 and is also the DefaultMember, so a Table's default value is
        /// its column collection.
        /// </summary>
        [DispId(0)]
        Columns Columns
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
