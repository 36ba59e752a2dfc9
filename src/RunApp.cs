/*
 * Holds a pointer from NativeMethods.run_New and passes LoadAppDll calls through to
 * run_LoadAppDll, copying its four strings into unmanaged ANSI buffers for the call. The pointer
 * is released once through run_Delete, by Dispose or the finalizer.
 */
using System;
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
	// All four strings are converted before the try, and each buffer stays valid only until the
	// native call returns.
	IntPtr pAppName = Marshal.StringToHGlobalAnsi( appName );
	IntPtr pProgPath = Marshal.StringToHGlobalAnsi( progPath );
	IntPtr pInpFileName = Marshal.StringToHGlobalAnsi( inpFileName );
	IntPtr pRunOpt = Marshal.StringToHGlobalAnsi( runOpt );
	try
		{
		// The native int result is returned unchanged.
		return( NativeMethods.run_LoadAppDll( p_runApp, (sbyte*)pAppName, hWnd, (sbyte*)pProgPath, (sbyte*)pInpFileName, (sbyte*)pRunOpt, nNum ) );
		}
	finally
		{
		// Buffers are freed in the reverse order of their allocation.
		Marshal.FreeHGlobal( pRunOpt );
		Marshal.FreeHGlobal( pInpFileName );
		Marshal.FreeHGlobal( pProgPath );
		Marshal.FreeHGlobal( pAppName );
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
		GC.SuppressFinalize( this );
		}
}
