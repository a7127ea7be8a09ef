/*
 * Declares two COM interfaces used through interop, one for stepping through per-respondent
 * results and one extending IUtilityGraph. Both are dual interfaces, so the method order here sets
 * the vtable slots and must not be rearranged.
 */
namespace CoACAHBEngineLib {
	using System.Runtime.CompilerServices;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	
	
	[Guid("cbc01103-5205-11d1-a694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeIdentifier()]
	[ComImport()]
	public interface IACAHBUtilities {
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Reset();
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int GetNumRespondents();
		
		/// <summary>
		/// Each argument is passed by reference in both directions, so the COM object overwrites
		/// plRespNum, pdRSq and psadUtils when the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool GetNextRespondent([In] [Out] ref int plRespNum, [In] [Out] ref double pdRSq, [In] [Out] ref double[] psadUtils);
	}
	
	[Guid("cbc00c03-5205-11d1-a694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeIdentifier()]
	[ComImport()]
	public interface IUtilityGraph2 : BRASATEC.Analysis.LegacyHb.IUtilityGraph {
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new void SetParentWindow([In] int hWnd);
	}
}
