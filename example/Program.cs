/*
 * Opens the document named by the first argument and prints its sizes and the ratio of the screen
 * named by the second. It then draws that screen onto window 1, records it into a metafile copied
 * to the clipboard, and exports it as DXF beside the document.
 */
using System;
using System.IO;

//	Opens a document and draws, records and exports one of its screens: Example DOCUMENT SCREEN
string docName = args[ 0 ] , screen = args[ 1 ];
using BJDFile bjd = new BJDFile();
if ( !bjd.OpenDocument( docName ) )
	{
	Console.WriteLine( "Cannot open " + docName );
	return 1;
	}
float ratio = bjd.GetRatio( screen );
Console.WriteLine( "lines: " + bjd.GetSize() + ", bytes: " + bjd.GetDocumentSize() + ", ratio of " + screen + ": " + ratio );
bjd.OnDraw( 1 , screen );
Console.WriteLine( "drawn onto window 1: dc1.txt" );
using MetaFile meta = new MetaFile();
// A ratio of 0.5 makes the recording 1000 by 500.
meta.Create( 0 , 1000 , (int)( 1000 * ratio ) );
meta.Text( 0 , 0 , "Screen " + screen );
bjd.OnDrawDC( meta.GetHDC() , screen );
meta.CopyToClipboard( 1 );
Console.WriteLine( "recorded into a metafile: clipboard.txt" );
string dxf = Path.ChangeExtension( docName , ".dxf" );
Console.WriteLine( bjd.Export2DXF( screen , dxf ) ? "exported: " + dxf : "no screen " + screen );
return 0;
