/*
 * Tests each wrapper job against a small two-screen document written to the working directory:
 * opening and sizes, replacing and saving data, ratios, DXF export, drawing, metafile recording
 * and playback, and library loading. Drawing onto device h is read back from dch.txt, and Drawn
 * deletes that file after reading it. A metafile copied to the clipboard is read back from
 * clipboard.txt.
 */
using System.IO;
using Xunit;

//	One test a job of the three wrapper classes
public class JobTests
{
	//	A document with two screens
	const string Doc = "screen main 200 100\nline 0 0 200 100\ntext 10 20 Hi\nscreen side 50 100\nline 5 5 45 95\n";

	//	Writes the document and opens it
	static BJDFile Open()
		{
		File.WriteAllText( "test.bjd" , Doc );
		BJDFile bjd = new BJDFile();
		Assert.True( bjd.OpenDocument( "test.bjd" ) );
		return bjd;
		}

	//	Gives what was drawn onto device h and empties it
	static string Drawn( int h )
		{
		string drawn = File.ReadAllText( "dc" + h + ".txt" );
		File.Delete( "dc" + h + ".txt" );
		return drawn;
		}

	[Fact]
	public void OpenDocumentGivesSizes()
		{
		using BJDFile bjd = Open();
		Assert.True( bjd.OpenDocumentEx( "test.bjd" , "app" ) );
		Assert.False( bjd.OpenDocument( "missing.bjd" ) );
		Assert.Equal( 5 , bjd.GetSize() );
		Assert.Equal( Doc.Length , bjd.GetDocumentSize() );
		}

	[Fact]
	public void SetDocumentDataIsSaved()
		{
		using BJDFile bjd = Open();
		// Only the first 13 characters count, so the partial "line" is cut off and saving writes
		// just the screen line.
		Assert.True( bjd.SetDocumentData( "screen s 1 2\nline" , 13 ) );
		Assert.Equal( 13 , bjd.GetDocumentSize() );
		Assert.True( bjd.SaveDocument( "saved.bjd" ) );
		Assert.Equal( "screen s 1 2\n" , File.ReadAllText( "saved.bjd" ) );
		Assert.False( bjd.SetDocumentData( "x" , -1 ) );
		}

	[Fact]
	public void GetRatioOfEachScreen()
		{
		using BJDFile bjd = Open();
		// The ratio is height over width: main is 200 by 100, giving 0.5, side is 50 by 100,
		// giving 2, and an unknown screen gives 0.
		Assert.Equal( 0.5f , bjd.GetRatio( "main" ) );
		Assert.Equal( 2f , bjd.GetRatio( "side" ) );
		Assert.Equal( 0f , bjd.GetRatio( "none" ) );
		}

	[Fact]
	public void Export2DXFWritesTheScreen()
		{
		using BJDFile bjd = Open();
		Assert.True( bjd.Export2DXF( "main" , "main.dxf" ) );
		Assert.Contains( "ENTITIES\n0\nLINE\n8\n0\n10\n0\n20\n0\n11\n200\n21\n100\n0\nTEXT\n8\n0\n10\n10\n20\n20\n40\n10\n1\nHi\n0\nENDSEC" , File.ReadAllText( "main.dxf" ) );
		Assert.False( bjd.Export2DXF( "none" , "none.dxf" ) );
		}

	[Fact]
	public void OnDrawWritesTheDevices()
		{
		using BJDFile bjd = Open();
		bjd.OnDraw( 1 , "side" );
		bjd.OnDrawDC( 2 , "main" );
		bjd.OnDrawEx( 3 , "main" , 10 , 20 , 100 , 50 );
		Assert.Equal( "line 5 5 45 95\n" , Drawn( 1 ) );
		Assert.Equal( "line 0 0 200 100\ntext 10 20 Hi\n" , Drawn( 2 ) );
		Assert.Equal( "line 10 20 110 70\ntext 15 30 Hi\n" , Drawn( 3 ) );
		}

	[Fact]
	public void MetaFileIsCopiedReadAndPlayed()
		{
		using BJDFile bjd = Open();
		using MetaFile meta = new MetaFile();
		meta.Create( 0 , 100 , 100 );
		meta.SetLineWidth( 2 );
		meta.SetFont( "Sans" , 12 , true );
		meta.DrawLine( 0 , 0 , 100 , 100 );
		meta.Text( 5 , 5 , "Caption" );
		meta.Text( 6 , 6 , "" );
		bjd.OnDrawDC( meta.GetHDC() , "side" );
		meta.CopyToClipboard( 1 );
		using MetaFile played = new MetaFile();
		Assert.Equal( 1 , played.Read( "clipboard.txt" ) );
		played.Play( 4 , 10 , 20 , 50 , 200 );
		Assert.Equal( "width 2\nfont Sans 12 1\nline 20 10 70 210\ntext 22 20 Caption\ntext 23 22 \nline 22 20 42 200\n" , Drawn( 4 ) );
		Assert.Equal( 0 , played.Read( "missing.txt" ) );
		}

	[Fact]
	public void LoadAppDllKeepsTheLibraryUntilReleased()
		{
		RunApp run = new RunApp();
		// A loadable library gives nonzero, and disposing twice must not throw.
		Assert.NotEqual( 0 , run.LoadAppDll( "libc.so.6" , 0 , "" , "" , "" , 0 ) );
		Assert.Equal( 0 , run.LoadAppDll( "missing.so" , 0 , "" , "" , "" , 0 ) );
		run.Dispose();
		run.Dispose();
		}
}
