/*
 * Holds a pointer from NativeMethods.meta_New and forwards drawing, text, font, line width,
 * clipboard, reading and device context calls to NativeMethods on that pointer. String arguments
 * are copied into unmanaged ANSI buffers that are freed in finally blocks once the call returns.
 * Native results are returned unchanged. Release follows the same pattern as the other wrappers:
 * meta_Delete runs once, after which the pointer is null.
 */
using System;
using System.Runtime.InteropServices;

public partial class MetaFile : IDisposable
{
	//	データは外部で保持する。
	//	外部で保持されているのは CMetaFile データクラスのポインタのみ
	private unsafe CMetaFile* p_meta;

	//	生成する
	public unsafe MetaFile()
		{ p_meta = NativeMethods.meta_New(); }

	//	ファイナライザ
	~MetaFile()
		{ Dispose( false ); }

	//	線分描画する
	public unsafe void	DrawLine( int x1 , int y1 , int x2 , int y2 )
		{ NativeMethods.meta_DrawLine( p_meta , x1 , y1 , x2 , y2 ); }

	//	文字列を描画する
	public unsafe void	Text( int left , int top , string text )
		{
		IntPtr pText = Marshal.StringToHGlobalAnsi( text );
		try
			{
			// The buffer is freed right after this call returns, so it is valid only while the
			// call runs.
			NativeMethods.meta_Text( p_meta , left , top , (sbyte*)pText );
			}
		finally
			{
			Marshal.FreeHGlobal( pText );
			}
		}

	//	クリップボードに格納する
	public unsafe void	CopyToClipboard( int hWnd )
		{ NativeMethods.meta_CopyToClipboard( p_meta , hWnd ); }

	//	作成する
	public unsafe void	Create( int hDC , int nWidth , int nHeight )
		{ NativeMethods.meta_Create( p_meta , hDC , nWidth , nHeight ); }

	//	作画用線の太さを設定
	public unsafe void	SetLineWidth( short nWidth )
		{ NativeMethods.meta_SetLineWidth( p_meta , nWidth ); }

	//	フォントを設定
	public unsafe void	SetFont( string fontName , short FontSize , [MarshalAs( UnmanagedType.U1 )] bool FontBold )
		{ 
		IntPtr pFontName = Marshal.StringToHGlobalAnsi( fontName );
		try
			{
			// The bool is passed to the native side as an int, 1 for bold and 0 otherwise.
			NativeMethods.meta_SetFont( p_meta , (sbyte*)pFontName , FontSize , FontBold ? 1 : 0 );
			}
		finally
			{
			Marshal.FreeHGlobal( pFontName );
			}
		}

	//	デバイスコンテキストハンドルを取得
	public unsafe int		GetHDC()
		{ return( NativeMethods.meta_GetHDC( p_meta ) ); }

	//	メタファイル読み込み
	public unsafe int		Read( string fileName )
		{
		IntPtr pFileName = Marshal.StringToHGlobalAnsi( fileName );
		try
			{
			// The native int is returned as is; no success or failure test is applied here.
			return( NativeMethods.meta_Read( p_meta , (sbyte*)pFileName ) );
			}
		finally
			{
			Marshal.FreeHGlobal( pFileName );
			}
		}

	//	読み込み済みメタファイルを描画
	public unsafe void	Play( int hDC , int nTop , int nLeft , int nWidth , int nHeight )
		{ NativeMethods.meta_Play( p_meta , hDC , nTop , nLeft , nWidth , nHeight ); }

	//	破棄する
	private void	DestroyInstance()
		{ FinalizeInstance(); }

	//	一度だけ削除する
	private unsafe void	FinalizeInstance()
		{
		// Nulling the pointer after meta_Delete means a later Dispose or finalizer run skips
		// deletion.
		if ( p_meta != null )
			{
			NativeMethods.meta_Delete( p_meta );
			p_meta = null;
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
		// Dispose(true) has already released the pointer, so the finalizer is suppressed.
		GC.SuppressFinalize( this );
		}
}
