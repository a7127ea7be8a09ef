/*
 * Embedded COM declarations for part of the DAO object model. A caller opens or creates a Database
 * through _DBEngine. It reads rows by opening a Recordset and calling MoveFirst, then MoveNext
 * until EOF is true. It builds a table by creating a TableDef, appending Fields made with
 * CreateField, then appending the TableDef to TableDefs. The DispId values identify members to the
 * type library and must stay as given. DispId(0) pairs with each DefaultMember attribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;

namespace DAO
{
	/// <summary>
	/// No InterfaceType is given, so the runtime treats this interface as dual.
	/// </summary>
	[ComImport]
	[DefaultMember("TableDefs")]
	[Guid("00000071-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface Database : _DAO
	{
		[DispId(0)]
		TableDefs TableDefs
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809358)]
		void Close();

		/// <summary>
		/// Every argument is marshaled as an optional VARIANT, because UnmanagedType.Struct on an
		/// object parameter means VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809363)]
		[return: MarshalAs(UnmanagedType.Interface)]
		TableDef CreateTableDef([In][Optional][MarshalAs(UnmanagedType.Struct)] object Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Attributes, [In][Optional][MarshalAs(UnmanagedType.Struct)] object SourceTableName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Connect);

		/// <summary>
		/// Name is a required BSTR, while Type, Options and LockEdit are optional VARIANTs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809383)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Recordset OpenRecordset([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Type, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Options, [In][Optional][MarshalAs(UnmanagedType.Struct)] object LockEdit);
	}
	[ComImport]
	[Guid("00000053-0000-0010-8000-00AA006D2EA4")]
	[DefaultMember("Item")]
    [TypeIdentifier]
    public interface Fields : _DynaCollection
	{
		/// <summary>
		/// DispId -4 is the standard new-enum member. The custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator, so foreach works over the collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		/// <summary>
		/// The item is marshaled as IDispatch, so it must be a COM object that exposes that
		/// interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		void Append([In][MarshalAs(UnmanagedType.IDispatch)] object Object);
	}

	[ComImport]
	[DefaultMember("Fields")]
	[Guid("00000031-0000-0010-8000-00AA006D2EA4")]
	[TypeIdentifier()]
    public interface Recordset : _DAO
	{
		/// <summary>
		/// Test EOF before reading Fields. Each access to this property calls into the COM object
		/// again.
		/// </summary>
		[DispId(105)]
		bool EOF
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(105)]
			get;
		}

		[DispId(0)]
		Fields Fields
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(133)]
		void Close();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(141)]
		void MoveFirst();

		/// <summary>
		/// Moving past the last row makes EOF true, so loops should test EOF after each call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(143)]
		void MoveNext();
	}

	[ComImport]
	[Guid("0000004B-0000-0010-8000-00AA006D2EA4")]
	[DefaultMember("Item")]
	[TypeIdentifier()]
    public interface TableDefs : _DynaCollection
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		void Append([In][MarshalAs(UnmanagedType.IDispatch)] object Object);
	}

	[ComImport]
	[Guid("00000021-0000-0010-8000-00AA006D2EA4")]
	[DefaultMember("Workspaces")]
    [TypeIdentifier]
    public interface _DBEngine : _DAO
	{
		[DispId(0)]
		Workspaces Workspaces
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// SrcName and DstName are required BSTRs, and the remaining three VARIANTs are optional.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809354)]
		void CompactDatabase([In][MarshalAs(UnmanagedType.BStr)] string SrcName, [In][MarshalAs(UnmanagedType.BStr)] string DstName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object DstLocale, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Options, [In][Optional][MarshalAs(UnmanagedType.Struct)] object SrcLocale);

		/// <summary>
		/// Only Name is required. The returned Database is the entry point for OpenRecordset and
		/// CreateTableDef.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809358)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Database OpenDatabase([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Options, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Connect);

		/// <summary>
		/// Locale is a required BSTR here, unlike the optional VARIANTs on OpenDatabase.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809359)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Database CreateDatabase([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][MarshalAs(UnmanagedType.BStr)] string Locale, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Option);
	}

	/// <summary>
	/// DefaultMember Fields matches the DispId(0) Fields property, so default access on a table
	/// definition yields its field collection.
	/// </summary>
	[ComImport]
	[DefaultMember("Fields")]
	[Guid("00000049-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface _TableDef : _DAO
	{
		[DispId(1610809350)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809350)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			// The setter also marshals as BSTR, so a table definition can be renamed.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809350)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(0)]
		Fields Fields
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Creates a Field for this table definition. The Field must then be passed to
		/// Fields.Append to become part of the table.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809364)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Field CreateField([In][Optional][MarshalAs(UnmanagedType.Struct)] object Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Type, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Size);
	}
}
