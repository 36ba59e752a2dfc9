/*	Stand-in for the native drawing engine, not the engine: device N is the file dcN.txt */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <dlfcn.h>

//	A document, or a metafile and its device
typedef struct { char *data; int size; int hDC; } Text;

//	An application
typedef struct { void *lib; } Run;

//	Next metafile device
static int nextDC = 1000;

//	Opens device h
static FILE *device( int h , const char *mode )
	{
	char name[ 32 ];
	sprintf( name , "dc%d.txt" , h );
	return fopen( name , mode );
	}

//	Reads and closes f; 0 when it is NULL
static int load( Text *t , FILE *f )
	{
	if ( !f )
		return 0;
	fseek( f , 0 , SEEK_END );
	free( t->data );
	t->data = calloc( ( t->size = ftell( f ) ) + 1 , 1 );
	rewind( f );
	fread( t->data , 1 , t->size , f );
	return !fclose( f );
	}

//	Maps v of axis i from size wh into r
static int map( const int *r , const int *wh , int i , int v )
	{ return r ? r[ i ] + v * r[ i + 2 ] / wh[ i ] : v; }

//	Gives screen name's size, writes its records, mapped, to out; 0 when there is none
static int walk( const char *doc , const char *name , FILE *out , const int *r , int dxf , int *wh )
	{
	char key[ 256 ];
	int found = 0 , in = 0 , n , len , x1 , y1 , x2 , y2;
	for ( ; doc && *doc ; doc += len + !!doc[ len ] )
		{
		len = strcspn( doc , "\n" );
		if ( sscanf( doc , "screen %255s %d %d" , key , &x1 , &y1 ) == 3 )
			{
			if ( ( in = !strcmp( key , name ) ) )
				found = 1 , wh[ 0 ] = x1 , wh[ 1 ] = y1;
			}
		else if ( !in || !out )
			;
		else if ( sscanf( doc , "line %d %d %d %d" , &x1 , &y1 , &x2 , &y2 ) == 4 )
			fprintf( out , dxf ? "0\nLINE\n8\n0\n10\n%d\n20\n%d\n11\n%d\n21\n%d\n" : "line %d %d %d %d\n" ,
				map( r , wh , 0 , x1 ) , map( r , wh , 1 , y1 ) , map( r , wh , 0 , x2 ) , map( r , wh , 1 , y2 ) );
		else if ( sscanf( doc , "text %d %d %n" , &x1 , &y1 , &n ) == 2 )
			{
			//	An empty text ends the line: its skipped blanks must not run into the next one
			n = n < len ? n : len;
			fprintf( out , dxf ? "0\nTEXT\n8\n0\n10\n%d\n20\n%d\n40\n10\n1\n%.*s\n" : "text %d %d %.*s\n" ,
				map( r , wh , 0 , x1 ) , map( r , wh , 1 , y1 ) , len - n , doc + n );
			}
		else if ( !dxf && len )
			fprintf( out , "%.*s\n" , len , doc );
		}
	return found;
	}

//	Draws a screen onto device h
static void draw( const char *doc , int h , const char *name , const int *r )
	{
	int wh[ 2 ];
	FILE *f = device( h , "a" );
	if ( f )
		{
		walk( doc , name , f , r , 0 , wh );
		fclose( f );
		}
	}

//	Records onto the metafile's device
static void record( Text *t , const char *mode , const char *format , ... )
	{
	va_list args;
	FILE *f = device( t->hDC , mode );
	if ( f )
		{
		va_start( args , format );
		vfprintf( f , format , args );
		va_end( args );
		fclose( f );
		}
	}

//	Creates a document
Text *bjd_New( void )
	{ return calloc( 1 , sizeof( Text ) ); }

//	Deletes a document
void bjd_Delete( Text *p )
	{
	free( p->data );
	free( p );
	}

//	Reads a document
int bjd_OpenDocument( Text *p , const char *docName )
	{ return load( p , fopen( docName , "rb" ) ); }

//	The same
int bjd_OpenDocumentEx( Text *p , const char *docName , const char *appName )
	{ return bjd_OpenDocument( p , docName ); }

//	Draws a screen onto a window
void bjd_OnDraw( Text *p , int hWnd , const char *drawName )
	{ draw( p->data , hWnd , drawName , NULL ); }

//	Draws a screen onto a device context
void bjd_OnDrawDC( Text *p , int hDC , const char *drawName )
	{ draw( p->data , hDC , drawName , NULL ); }

//	Draws a screen into a rectangle
void bjd_OnDrawEx( Text *p , int hDC , const char *drawName , int left , int top , int width , int height )
	{
	int r[ 4 ] = { left , top , width , height };
	draw( p->data , hDC , drawName , r );
	}

//	Counts the lines
int bjd_GetSize( Text *p )
	{
	int n = p->size && p->data[ p->size - 1 ] != '\n';
	for ( int i = 0 ; i < p->size ; i++ )
		n += p->data[ i ] == '\n';
	return n;
	}

//	Sets the document
int bjd_SetDocumentData( Text *p , const char *data , int nSize )
	{ return nSize >= 0 && load( p , fmemopen( ( void * )data , nSize , "r" ) ); }

//	Gives the size in bytes
int bjd_GetDocumentSize( Text *p )
	{ return p->size; }

//	Gives H / W
float bjd_GetRatio( Text *p , const char *drawName )
	{
	int wh[ 2 ];
	return walk( p->data , drawName , NULL , NULL , 0 , wh ) ? ( float )wh[ 1 ] / wh[ 0 ] : 0;
	}

//	Writes a screen as DXF
int bjd_Export2DXF( Text *p , const char *drawName , const char *DXFFileName )
	{
	int wh[ 2 ];
	FILE *f;
	if ( !walk( p->data , drawName , NULL , NULL , 0 , wh ) || !( f = fopen( DXFFileName , "w" ) ) )
		return 0;
	fputs( "0\nSECTION\n2\nENTITIES\n" , f );
	walk( p->data , drawName , f , NULL , 1 , wh );
	fputs( "0\nENDSEC\n0\nEOF\n" , f );
	return !fclose( f );
	}

//	Writes the document
int bjd_SaveDocument( Text *p , const char *docName )
	{
	FILE *f = fopen( docName , "wb" );
	if ( !f )
		return 0;
	fwrite( p->data , 1 , p->size , f );
	return !fclose( f );
	}

//	Creates a metafile
Text *meta_New( void )
	{ return bjd_New(); }

//	Deletes a metafile
void meta_Delete( Text *p )
	{ bjd_Delete( p ); }

//	Records a line
void meta_DrawLine( Text *p , int x1 , int y1 , int x2 , int y2 )
	{ record( p , "a" , "line %d %d %d %d\n" , x1 , y1 , x2 , y2 ); }

//	Records a text
void meta_Text( Text *p , int left , int top , const char *text )
	{ record( p , "a" , "text %d %d %s\n" , left , top , text ); }

//	Copies the records to clipboard.txt
void meta_CopyToClipboard( Text *p , int hWnd )
	{
	Text copy = { 0 };
	if ( load( &copy , device( p->hDC , "rb" ) ) )
		bjd_SaveDocument( &copy , "clipboard.txt" );
	free( copy.data );
	}

//	Starts a recording on a new device
void meta_Create( Text *p , int hDC , int nWidth , int nHeight )
	{
	p->hDC = nextDC++;
	record( p , "w" , "screen meta %d %d\n" , nWidth , nHeight );
	}

//	Records a line width
void meta_SetLineWidth( Text *p , short nWidth )
	{ record( p , "a" , "width %d\n" , nWidth ); }

//	Records a font
void meta_SetFont( Text *p , const char *fontName , short FontSize , int FontBold )
	{ record( p , "a" , "font %s %d %d\n" , fontName , FontSize , FontBold ); }

//	Gives the metafile's device
int meta_GetHDC( Text *p )
	{ return p->hDC; }

//	Loads records
int meta_Read( Text *p , const char *fileName )
	{ return bjd_OpenDocument( p , fileName ); }

//	Plays the records into a rectangle
void meta_Play( Text *p , int hDC , int nTop , int nLeft , int nWidth , int nHeight )
	{
	int r[ 4 ] = { nLeft , nTop , nWidth , nHeight };
	draw( p->data , hDC , "meta" , r );
	}

//	Creates a runner
Run *run_New( void )
	{ return calloc( 1 , sizeof( Run ) ); }

//	Deletes a runner
void run_Delete( Run *p )
	{
	if ( p->lib )
		dlclose( p->lib );
	free( p );
	}

//	Loads and keeps a library; running it is the host's part
int run_LoadAppDll( Run *p , const char *appName , int hWnd , const char *progPath , const char *inpFileName , const char *runOpt , int nNum )
	{
	void *lib = dlopen( appName , RTLD_NOW );
	if ( !lib )
		return 0;
	if ( p->lib )
		dlclose( p->lib );
	p->lib = lib;
	return 1;
	}
