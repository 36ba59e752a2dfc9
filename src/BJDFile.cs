/*
 * Holds a pointer from NativeMethods.bjd_New and forwards opening, drawing, size queries, DXF
 * export and saving to NativeMethods calls on it. Each string is copied into an unmanaged ANSI
 * buffer, passed to the native call, and freed in a finally block. Native int results become bool
 * by testing against zero. The pointer is released once through bjd_Delete, by Dispose or by the
 * finalizer, and then set to null.
 */
using System;
using System.Runtime.InteropServices;

public partial class BJDFile : IDisposable
{
	//	データは外部で保持する。
	//	外部で保持されているのは CBJDFile データクラスのポインタのみ
	private unsafe CBJDFile*	p_bjd;

	//	生成する
	public unsafe BJDFile()
		{ p_bjd = NativeMethods.bjd_New(); }

	//	ファイナライザ
	~BJDFile()
		{ Dispose( false ); }

	//	文書ファイルを開く
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool	OpenDocument( string docName )
		{
		// The copy uses the system ANSI code page, so characters that code page cannot represent
		// do not reach the native side as written.
		IntPtr pDocName = Marshal.StringToHGlobalAnsi( docName );
		try
			{
			// Any nonzero native result counts as success: 0 gives false, while 1 or -1 both give
			// true.
			return( NativeMethods.bjd_OpenDocument( p_bjd, (sbyte*)pDocName ) != 0 );
			}
		finally
			{
			// Freeing in finally releases the buffer even when the native call throws; the buffer
			// lives only for this call.
			Marshal.FreeHGlobal( pDocName );
			}
		}

	//	描画する
	public unsafe void	OnDraw( int hWnd , string drawName )
		{
		IntPtr pDrawName = Marshal.StringToHGlobalAnsi( drawName );
		try
			{
			NativeMethods.bjd_OnDraw( p_bjd , hWnd , (sbyte*)pDrawName );
			}
		finally
			{
			Marshal.FreeHGlobal( pDrawName );
			}
		}
	/// <summary>
	/// Same steps as OnDraw, but a device context handle is passed instead of a window handle.
	/// </summary>
	public unsafe void	OnDrawDC( int hDC , string drawName )
		{
		IntPtr pDrawName = Marshal.StringToHGlobalAnsi( drawName );
		try
			{
			NativeMethods.bjd_OnDrawDC( p_bjd , hDC , (sbyte*)pDrawName );
			}
		finally
			{
			Marshal.FreeHGlobal( pDrawName );
			}
		}

	//	データ量を取得する
	public unsafe int		GetSize()
		{ return( NativeMethods.bjd_GetSize( p_bjd ) ); }

	//	文書データを設定する
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool	SetDocumentData( string data , int nSize )
		{
		IntPtr pData = Marshal.StringToHGlobalAnsi( data );
		try
			{
			// nSize is passed as given and is not taken from the ANSI buffer, whose byte count can
			// differ from data.Length when characters take more than one byte.
			return( NativeMethods.bjd_SetDocumentData( p_bjd , (sbyte*)pData , nSize ) != 0 );
			}
		finally
			{
			Marshal.FreeHGlobal( pData );
			}
		}

	//	文書データのサイズを取得する
	public unsafe int		GetDocumentSize()
		{ return( NativeMethods.bjd_GetDocumentSize( p_bjd ) ); }

	//	文書ファイルを開く
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool	OpenDocumentEx( string docName, string appName )
		{
		IntPtr pDocName = Marshal.StringToHGlobalAnsi( docName );
		IntPtr pAppName = Marshal.StringToHGlobalAnsi( appName );
		try
			{
			return( NativeMethods.bjd_OpenDocumentEx( p_bjd , (sbyte*)pDocName , (sbyte*)pAppName ) != 0 );
			}
		finally
			{
			// Buffers are freed in the reverse order of allocation.
			Marshal.FreeHGlobal( pAppName );
			Marshal.FreeHGlobal( pDocName );
			}
		}

	//	文書の指定画面をビットマップに描画する
	public unsafe void	OnDrawEx( int hDC, string drawName, int left, int top, int width, int height )
		{
		IntPtr pDrawName = Marshal.StringToHGlobalAnsi( drawName );
		try
			{
			NativeMethods.bjd_OnDrawEx( p_bjd , hDC , (sbyte*)pDrawName , left , top , width , height );
			}
		finally
			{
			Marshal.FreeHGlobal( pDrawName );
			}
		}

	//	文書の指定画面の縦横比を取得する
	public unsafe float	GetRatio( string drawName )
		{
		IntPtr pDrawName = Marshal.StringToHGlobalAnsi( drawName );
		try
			{
			return( NativeMethods.bjd_GetRatio( p_bjd , (sbyte*)pDrawName ) );
			}
		finally
			{
			Marshal.FreeHGlobal( pDrawName );
			}
		}

	//	指定画面をDXFファイルへ出力する
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool	Export2DXF( string drawName, string DXFFileName )
		{
		IntPtr pDrawName = Marshal.StringToHGlobalAnsi( drawName );
		IntPtr pDXFFileName = Marshal.StringToHGlobalAnsi( DXFFileName );
		try
			{
			return( NativeMethods.bjd_Export2DXF( p_bjd , (sbyte*)pDrawName , (sbyte*)pDXFFileName ) != 0 );
			}
		finally
			{
			Marshal.FreeHGlobal( pDXFFileName );
			Marshal.FreeHGlobal( pDrawName );
			}
		}

	//	文書ファイルを保存する
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool	SaveDocument( string docName )
		{
		IntPtr pDocName = Marshal.StringToHGlobalAnsi( docName );
		try
			{
			return( NativeMethods.bjd_SaveDocument( p_bjd , (sbyte*)pDocName ) != 0 );
			}
		finally
			{
			Marshal.FreeHGlobal( pDocName );
			}
		}

	//	破棄する
	private void	DestroyInstance()
		{ FinalizeInstance(); }

	//	一度だけ削除する
	private unsafe void	FinalizeInstance()
		{
		// The null check and the reset below keep bjd_Delete to a single call, so a second Dispose
		// or a later finalizer run does nothing.
		if ( p_bjd != null )
			{
			NativeMethods.bjd_Delete( p_bjd );
			p_bjd = null;
			}
		}

	/// <summary>
	/// Both branches end in FinalizeInstance, because DestroyInstance only forwards to it.
	/// </summary>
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
		// The pointer is already released at this point, so the finalizer is suppressed.
		GC.SuppressFinalize( this );
		}
}
