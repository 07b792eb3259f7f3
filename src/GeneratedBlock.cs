/*
 * Builds a procedural ribbon segment from three meshes: a top strip, a front strip that the back
 * object reuses, and end caps. Awake allocates the vertex, color and triangle buffers once and
 * fills the fixed index patterns, so GenerateMesh only rewrites positions and colors. GenerateMesh
 * walks NumberOfSegments+1 columns. It shapes the top with a cosine dip plus a linear rise, or
 * flattens it for a hole, lets depth wander randomly, and activates pooled decorations by chance.
 * Height and depth are passed by ref so the next block continues from where this one ends.
 */
using System;
using UnityEngine;

public class GeneratedBlock : Block
{
	public GameObject[] oDecorations;
	public GameObject oTopMesh;
	public GameObject oSideMesh;
	public GameObject oFrontMesh;
	public GameObject oBackMesh;
	public float DecorationChance = 0.01f;


	/// <summary>
	/// These buffers are allocated once in Awake and reused by every GenerateMesh call. Their sizes
	/// follow NumberOfSegments.
	/// </summary>
	private Vector3[] topVertices, sideVertices, frontVertices;
	private int[] topTriangles, sideTriangles, frontTriangles;
	private Color[] topColors, sideColors, frontColors;
	private Mesh topMesh, sideMesh, frontMesh;

	/// <summary>
	/// 20 segments give 21 columns: 42 vertices and 120 triangle indices per strip.
	/// </summary>
	private const int NumberOfSegments = 20;

	public Color SideColorTop = new Color( 0.828125f, 0.7734375f , 0.71875f );
	public Color SideColorBottom = Color.black; 

	/// <summary>
	/// Surface height used for every column of a hole except the last.
	/// </summary>
	public const float HOLE_HEIGHT = 0.1f;

	private void DebugLog( string str )
	{
	}

	private void Awake ()
	{
		topMesh = new Mesh();
		sideMesh = new Mesh();
		frontMesh = new Mesh();
		
		topVertices = new Vector3[ (NumberOfSegments+1)*2 ];
		frontVertices = new Vector3[ (NumberOfSegments+1)*2 ];
		// Eight end-cap vertices: four at the first column and four at the last, each pair made of
		// a top edge and a lower edge flared out by thickness.
		sideVertices = new Vector3[ 8 ];
		
		topColors = new Color[ topVertices.Length ];
		frontColors = new Color[ frontVertices.Length ];
		sideColors = new Color[ sideVertices.Length ];
		
		topTriangles = new int[ NumberOfSegments*6 ];
		frontTriangles = new int[ NumberOfSegments*6 ];
		sideTriangles = new int[ 12 ];
		
		//Front side always the same, culling will cull one triangle of the backface
		sideTriangles[ 0] = 0;
		sideTriangles[ 1] = 2;
		sideTriangles[ 2] = 1;
		sideTriangles[ 3] = 1;
		sideTriangles[ 4] = 2;
		sideTriangles[ 5] = 3;
		sideTriangles[ 6] = 4;
		sideTriangles[ 7] = 6;
		sideTriangles[ 8] = 5;
		sideTriangles[ 9] = 5;
		sideTriangles[10] = 6;
		sideTriangles[11] = 7;
		
		//Setup triangles for each segment, using the pre-allocated arrays and offsetting each segment
		for( int i=0; i<NumberOfSegments; ++i )
		{
			// Column i owns vertices 2i and 2i+1 on opposite edges, and each quad joins column i
			// to column i+1. E.g. i=3 uses vertices 6, 7, 8 and 9.
			int v = i*2;
			int t = i*6;
			topTriangles[t+0] = v;
			topTriangles[t+1] = v + 2;
			topTriangles[t+2] = v + 1;
			topTriangles[t+3] = v + 1;
			topTriangles[t+4] = v + 2;
			topTriangles[t+5] = v + 3;
			
			t = i*6;
			frontTriangles[t+0] = v;
			frontTriangles[t+1] = v + 2;
			frontTriangles[t+2] = v + 1;
			frontTriangles[t+3] = v + 1;
			frontTriangles[t+4] = v + 2;
			frontTriangles[t+5] = v + 3;
		}

		for( int i=0; i<frontColors.Length; ++i )
		{
			frontColors[i] = SideColorBottom;
		}

		for( int i=0; i<sideColors.Length; ++i )
		{
			sideColors[i] = Color.black;
		}
	}
	
	public void GenerateMesh( float startHeight, ref float height, ref float depth, float width, float amplitude, float elevation, float minZ, float maxZ, float maxDeltaZ, float thickness, bool hole = false )
	{
		// Pooled decorations still available this call; all of them are deactivated below before
		// any are reused.
		int remainingDecorations = oDecorations.Length;

		Width = width;

		// An incoming height that differs from startHeight marks a step from the previous block
		// and dims the first column.
		bool fadeOut = startHeight != height;

		//Setup all vertex values
		float x = 0;
		float y = height;
		float z = depth;
		// The front strip sits at the mirrored depth, so the ribbon is symmetric about z=0 at each
		// column.
		float invZ = -depth;

		sideVertices[0].Set( x, y, z );
		// The lower cap vertices drop to y=0 and flare outward by thickness.
		sideVertices[1].Set( x, 0, z + thickness );
		sideVertices[2].Set( x, y, invZ );
		sideVertices[3].Set( x, 0, invZ - thickness );

		for( int i=0; i<oDecorations.Length; ++i )
			oDecorations[i].SetActive( false );
		
		for( int i=0; i<=NumberOfSegments; ++i )
		{
			float percent = i/(float)NumberOfSegments;
			x = Width*percent;

			if( hole )
			{
				if( i < NumberOfSegments )
				{
					y = HOLE_HEIGHT;
				}
				else
				{
					// The last column of a hole returns to the incoming height, so the next block
					// starts level.
					y = height;
				}
			}
			else
			{
				// Cosine minus amplitude is 0 at both ends and -2*amplitude at the middle. E.g.
				// amplitude 1 and elevation 2 give height-1 at percent 0.5 and height+2 at the
				// end.
				float sineElevation = Mathf.Cos( percent*2.0f*Mathf.PI )*amplitude - amplitude;
				y = height + sineElevation + elevation*percent;
			}

			// This column's depth is recorded before z wanders, so after the loop depth holds the
			// last column's z for the end cap and the ref output.
			depth = z;
			topVertices[i*2].Set( x, y, z);
			frontVertices[i*2].Set( x, y, invZ  );
			
			topVertices[i*2+1].Set( x, y, invZ );
			frontVertices[i*2+1].Set( x, 0, invZ - thickness );
			
			Color color = Color.white;
			Color bottomColor = this.SideColorTop;
			if( fadeOut )
			{
				if( i == 0 )
				{
					color = Color.white * 0.2f;
					bottomColor = Color.white * 0.35f;
				}
			}

			if( hole )
			{
				if( i < NumberOfSegments )
				{
					color = Color.black;
					bottomColor = Color.black; 
				}
				else
				{
					color = Color.white * 0.3f;
					bottomColor = Color.white * 0.15f;
				}
			}
			else if( UnityEngine.Random.value < this.DecorationChance && !hole && remainingDecorations > 0 )
			{
				bool validDecoration = true;
				
				// Searches the pool circularly from a random start for an inactive decoration.
				// With 4 decorations, start 2 checks 2, 3, 0, 1 and gives up on returning to 2.
				int startIndex = UnityEngine.Random.Range( 0, oDecorations.Length );
                DebugLog( "Looking for a decoration starting at "+startIndex.ToString() );
				
				float depthPercent = UnityEngine.Random.value;
				
				int index = startIndex;
				while( oDecorations[index].activeInHierarchy )
				{
                    DebugLog( "Looping on index "+index.ToString() );
					index++;
					if( index >= oDecorations.Length )
						index = 0;
					if( index == startIndex )
					{
						UnityEngine.Debug.LogError( "Unable to find an inactive decoration in GeneratedBlock (1)!" );
						validDecoration = false;
						break;
					}
				}
				
				if( validDecoration )
				{
					oDecorations[index].SetActive( true );
					
					//Reset the decoration
					Decoration deco = oDecorations[index].GetComponent<Decoration>();
					// Places the decoration at this column's x and y, between its depth and depth
					// plus thickness.
					deco.Randomize( x, y, depth, depth + thickness );
					
					remainingDecorations--;
				}
				else
				{
					UnityEngine.Debug.LogError( "Unable to find an inactive decoration in GeneratedBlock (2)!" );
				}
			}
			else
			{
                DebugLog( "Decorations left is " + remainingDecorations.ToString() );
			}
			
			topColors[i*2] = color;
			topColors[i*2+1] = color;
			frontColors[i*2] = bottomColor;
			// The lower edge of the front strip is black, darkening the face toward its base.
			frontColors[i*2+1] = Color.black;
			
			//Determine the depth of the ribbon to this point
			z += UnityEngine.Random.Range( -maxDeltaZ, maxDeltaZ );
			z = Mathf.Clamp( z, minZ, maxZ );
			invZ = -z;
		}

		// Returns the last column's surface height so the next block starts there.
		height = y;

		// The end cap swaps the front and back depths relative to the start cap, so the shared
		// index pattern faces the other way.
		sideVertices[4].Set( x, y, -depth );
		sideVertices[5].Set( x, 0, -depth - thickness );
		sideVertices[6].Set( x, y, depth );
		sideVertices[7].Set( x, 0, depth + thickness );

		//Clean the triangles first (Unity complains otherwise)
		topMesh.triangles = null;
		sideMesh.triangles = null;
		frontMesh.triangles = null;

		topMesh.vertices = topVertices;
		sideMesh.vertices = sideVertices;
		frontMesh.vertices = frontVertices;

		topMesh.triangles = topTriangles;
		sideMesh.triangles = sideTriangles;
		frontMesh.triangles = frontTriangles;

		topMesh.RecalculateNormals();
		sideMesh.RecalculateNormals();
		frontMesh.RecalculateNormals();

		topMesh.RecalculateBounds();
		sideMesh.RecalculateBounds();
		frontMesh.RecalculateBounds();

		topMesh.colors = topColors;
		sideMesh.colors = sideColors;
		frontMesh.colors = frontColors;

		// The top and side meshes also drive collision; the front and back are visual only and
		// share one mesh.
		oTopMesh.GetComponent<MeshFilter>().mesh = topMesh;
		oTopMesh.GetComponent<MeshCollider>().sharedMesh = topMesh;

		oSideMesh.GetComponent<MeshFilter>().mesh = sideMesh;
		oSideMesh.GetComponent<MeshCollider>().sharedMesh = sideMesh;

		oFrontMesh.GetComponent<MeshFilter>().mesh = frontMesh;

		oBackMesh.GetComponent<MeshFilter>().mesh = frontMesh;

		// For a hole, only the end caps stay visible.
		oTopMesh.SetActive( !hole );
		oFrontMesh.SetActive( !hole );
		oBackMesh.SetActive( !hole );
	}


}
