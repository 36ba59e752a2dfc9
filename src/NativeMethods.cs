using System.Runtime.InteropServices;

//	Engine classes, used only through pointers
struct CBJDFile { }
struct CMetaFile { }
struct CRunApp { }

//	Calls into the native drawing engine
static unsafe class NativeMethods
{
	//	The engine's library (libbjd.so)
	const string Dll = "bjd";

	//	Creates a document
	[DllImport( Dll )]
	public static extern CBJDFile*	bjd_New();

	//	Deletes a document
	[DllImport( Dll )]
	public static extern void	bjd_Delete( CBJDFile* p );

	//	Opens a document file
	[DllImport( Dll )]
	public static extern int	bjd_OpenDocument( CBJDFile* p , sbyte* docName );

	//	Opens a document file for an application
	[DllImport( Dll )]
	public static extern int	bjd_OpenDocumentEx( CBJDFile* p , sbyte* docName , sbyte* appName );

	//	Draws a screen onto a window
	[DllImport( Dll )]
	public static extern void	bjd_OnDraw( CBJDFile* p , int hWnd , sbyte* drawName );

	//	Draws a screen onto a device context
	[DllImport( Dll )]
	public static extern void	bjd_OnDrawDC( CBJDFile* p , int hDC , sbyte* drawName );

	//	Draws a screen into a rectangle
	[DllImport( Dll )]
	public static extern void	bjd_OnDrawEx( CBJDFile* p , int hDC , sbyte* drawName , int left , int top , int width , int height );

	//	Gives the number of lines
	[DllImport( Dll )]
	public static extern int	bjd_GetSize( CBJDFile* p );

	//	Sets the document data
	[DllImport( Dll )]
	public static extern int	bjd_SetDocumentData( CBJDFile* p , sbyte* data , int nSize );

	//	Gives the document size in bytes
	[DllImport( Dll )]
	public static extern int	bjd_GetDocumentSize( CBJDFile* p );

	//	Gives a screen's aspect ratio
	[DllImport( Dll )]
	public static extern float	bjd_GetRatio( CBJDFile* p , sbyte* drawName );

	//	Exports a screen to a DXF file
	[DllImport( Dll )]
	public static extern int	bjd_Export2DXF( CBJDFile* p , sbyte* drawName , sbyte* DXFFileName );

	//	Saves the document file
	[DllImport( Dll )]
	public static extern int	bjd_SaveDocument( CBJDFile* p , sbyte* docName );

	//	Creates a metafile
	[DllImport( Dll )]
	public static extern CMetaFile*	meta_New();

	//	Deletes a metafile
	[DllImport( Dll )]
	public static extern void	meta_Delete( CMetaFile* p );

	//	Records a line
	[DllImport( Dll )]
	public static extern void	meta_DrawLine( CMetaFile* p , int x1 , int y1 , int x2 , int y2 );

	//	Records a text
	[DllImport( Dll )]
	public static extern void	meta_Text( CMetaFile* p , int left , int top , sbyte* text );

	//	Copies the metafile to the clipboard
	[DllImport( Dll )]
	public static extern void	meta_CopyToClipboard( CMetaFile* p , int hWnd );

	//	Starts a recording
	[DllImport( Dll )]
	public static extern void	meta_Create( CMetaFile* p , int hDC , int nWidth , int nHeight );

	//	Records a line width
	[DllImport( Dll )]
	public static extern void	meta_SetLineWidth( CMetaFile* p , short nWidth );

	//	Records a font
	[DllImport( Dll )]
	public static extern void	meta_SetFont( CMetaFile* p , sbyte* fontName , short FontSize , int FontBold );

	//	Gives the metafile's device context
	[DllImport( Dll )]
	public static extern int	meta_GetHDC( CMetaFile* p );

	//	Reads a metafile
	[DllImport( Dll )]
	public static extern int	meta_Read( CMetaFile* p , sbyte* fileName );

	//	Plays the read metafile onto a device context
	[DllImport( Dll )]
	public static extern void	meta_Play( CMetaFile* p , int hDC , int nTop , int nLeft , int nWidth , int nHeight );

	//	Creates an application runner
	[DllImport( Dll )]
	public static extern CRunApp*	run_New();

	//	Deletes an application runner
	[DllImport( Dll )]
	public static extern void	run_Delete( CRunApp* p );

	//	Loads an application DLL
	[DllImport( Dll )]
	public static extern int	run_LoadAppDll( CRunApp* p , sbyte* appName , int hWnd , sbyte* progPath , sbyte* inpFileName , sbyte* runOpt , int nNum );
}
