using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public partial class RunApp : IDisposable
{
	//	データは外部で保持する。
	//	外部で保持されているのは CRunApp データクラスのポインタのみ
	private unsafe CRunApp* p_runApp;

	//	生成する
	public unsafe RunApp()
		{ p_runApp = NativeMethods.run_New(); }

	//	ファイナライザ
	~RunApp()
		{ Dispose( false ); }

	//	アプリケーションDLLをロードする
	public unsafe int LoadAppDll( string appName, int hWnd, string progPath, string inpFileName, string runOpt, int nNum )
	{	
	IntPtr pM4 = Marshal.StringToHGlobalAnsi( appName );
	IntPtr pM1 = Marshal.StringToHGlobalAnsi( progPath );
	IntPtr pM2 = Marshal.StringToHGlobalAnsi( inpFileName );
	IntPtr pM3 = Marshal.StringToHGlobalAnsi( runOpt );
	try
		{
		// All four strings stay valid only for the duration of this call, and nNum is passed
		// through unchanged.
		return( NativeMethods.run_LoadAppDll( p_runApp, (sbyte*)pM4, hWnd, (sbyte*)pM1, (sbyte*)pM2, (sbyte*)pM3, nNum ) );
		}
	finally
		{
		// Freed in reverse order of allocation. Null arguments become IntPtr.Zero, which
		// FreeHGlobal ignores.
		Marshal.FreeHGlobal( pM3 );
		Marshal.FreeHGlobal( pM2 );
		Marshal.FreeHGlobal( pM1 );
		Marshal.FreeHGlobal( pM4 );
		}
	}

	//	破棄する
	private void	DestroyInstance()
		{ FinalizeInstance(); }

	//	一度だけ削除する
	private unsafe void	FinalizeInstance()
		{
		if ( p_runApp != null )
			{
			NativeMethods.run_Delete( p_runApp );
			p_runApp = null;
			}
		}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void	Dispose( [MarshalAs( UnmanagedType.U1 )] bool disposing )
		{
		if ( disposing )
			DestroyInstance();
		else
			FinalizeInstance();
		}

	public void	Dispose()
		{
		Dispose( true );
		// Suppressing finalization prevents a second release of the native instance.
		GC.SuppressFinalize( this );
		}
}
