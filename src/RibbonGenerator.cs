/*
 * Keeps a strip of blocks around the player. Each frame it repools blocks whose right end has
 * fallen more than LeftEdge behind the player, then spawns blocks, each followed by a random gap,
 * until the spawn point is RightEdge ahead. Live blocks sit in a circular array: RegisterBlock
 * appends at lastBlock and KillDeadBlocks removes from firstBlock. Subclasses shape the blocks by
 * overriding GenerateNextBlock and GetNextHeight.
 */
using UnityEngine;

public class RibbonGenerator : MonoBehaviour
{
	[Tooltip("The distance on the left of the wheel at which to kill a block of ground.")]
	public float        LeftEdge            = 8.0f;
	[Tooltip("The distance on the right of the wheel at which we need to generate a block of ground.")]
	public float        RightEdge           = 10.0f;
	[Tooltip("The minimum distance between two blocks.")]
	public float        MinSpacing          = 0.0f;
	[Tooltip("The maximum distance between two blocks.")]
	public float        MaxSpacing          = 8.0f;
	[Tooltip("The maximum distance of a block from the ribbon.")]
	public float        MaxZ                = 0.0f;
	[Tooltip("The scale factor for the blocks spawned.")]
	public float        Scale               = 1.0f;

	/// <summary>
	/// The x where the next block will start.
	/// </summary>
	private Vector3     spawnPoint			= new Vector3();

	[Tooltip("The library of blocks we can spawn.")]
	public GameObject[]	oLibrary            = null;

	[Tooltip("The X at which to start spawning blocks.")]
	public float        XStartOffset        = 0.0f;

	/// <summary>
	/// firstBlock is the oldest live slot and lastBlock the newest, both indices into blocks.
	/// </summary>
	private int         firstBlock          = 0;
	private int         lastBlock           = 0;
	private Block[]     blocks              = null;

	protected ObjectPool	_poolLibrary	= null;

	protected virtual void Awake()
	{
		var poolObject = GameObject.FindGameObjectWithTag("ObjectPool");
		_poolLibrary = poolObject != null ? poolObject.GetComponent<ObjectPool>() : null;
		if (_poolLibrary == null) {
			Debug.LogError("Unable to find the object pool for " + name);
		}
	}

	protected virtual void Start()
	{
		// The ring size is the truncated span plus one, doubled; LeftEdge 8 and RightEdge 10 give
		// 38 slots.
		blocks = new Block[ (int)(LeftEdge + RightEdge+1)*2 ]; 
		float left     = Player.GetInstance().transform.position.x - LeftEdge;

		left = Mathf.Floor(left);

        SpawnInitialBlocks();
	}

	protected virtual void Update()
	{
		KillDeadBlocks();
		SpawnNewBlocks();
	}
	
	public void SpawnInitialBlocks()
	{
        DebugLog("Player is at " + Player.GetInstance().transform.position.x );
        // Spawning begins LeftEdge behind the player, shifted by XStartOffset, at the generator's
        // own y and z.
        spawnPoint = new Vector3( Player.GetInstance().transform.position.x - LeftEdge + XStartOffset, transform.position.y, transform.position.z );

		// With lastBlock at -1, the first RegisterBlock writes slot 0, which matches firstBlock 0.
		lastBlock = -1;
		SpawnNewBlocks();
		firstBlock = 0;
	}

	private void KillDeadBlocks()
	{
        if (blocks[firstBlock] != null)
        {
            // Removes blocks from the oldest end while a block's right edge, x + Width, is left of
            // player x − LeftEdge. It stops at an empty slot or a block that is still in view, and
            // wraps from the last slot to 0.
            while (blocks[firstBlock] != null && blocks[firstBlock].transform.position.x + blocks[firstBlock].Width < Player.GetInstance().transform.position.x - LeftEdge)
            {
                _poolLibrary.PoolObject(blocks[firstBlock].gameObject);
                blocks[firstBlock] = null;

                if (firstBlock < blocks.Length - 1)
                {
                    firstBlock++;
                }
                else
                {
                    firstBlock = 0;
                }
            }
        }
	}

	private void SpawnNewBlocks()
	{
		// Each pass advances by the block width inside GenerateNextBlock, then by a gap in
		// [MinSpacing, MaxSpacing].
		while( spawnPoint.x < Player.GetInstance().transform.position.x + RightEdge )
		{
            DebugLog(name+" spawnNewBlocks @"+spawnPoint.x);
			Block block = GenerateNextBlock( ref spawnPoint );

			RegisterBlock( block );
		    spawnPoint.x += UnityEngine.Random.Range(MinSpacing, MaxSpacing);
		}
	}

	public virtual void Reset()
	{
		DebugLog("RibbonGenerator.Reset");
		for( int i = 0 ; i < blocks.Length ; ++i )
		{
			if( blocks[i] != null ) 
			{
				// Only blocks of a pooled type that are not already in the pool are returned to
				// it, but every slot is cleared.
				if( _poolLibrary.IsObjectTypePooled( blocks[i].gameObject.name ) )
				{
					if( !_poolLibrary.IsObjectCurrentlyInPool(blocks[i].gameObject) )
					{
						DebugLog("Repooling "+blocks[i].gameObject.name);
						_poolLibrary.PoolObject( blocks[i].gameObject );
					}
                }
				blocks[i] = null;
			}
		}
	}

	protected virtual float GetNextHeight( float current ) { return current; }

	/// <summary>
	/// Picks a random entry from startIndex to the end; the integer Random.Range excludes its max.
	/// It places, parents, scales and randomizes the block, then advances spawn.x by its width.
	/// Returns null when the library is empty.
	/// </summary>
	protected virtual Block GenerateNextBlock( ref Vector3 spawn, int startIndex = 0 )
	{
		Block block = null;

		if( oLibrary.Length > 0 )
		{
			int index = Random.Range( startIndex, oLibrary.Length );
		
			GameObject go = _poolLibrary.GetObjectForType( oLibrary[index].name, false );

			if (go == null)
			{
				Debug.LogError("MISSING " + oLibrary[index].name);
			}

			block = go.GetComponent<Block>();
			block.transform.position = spawn;
			block.transform.parent = transform;
			block.transform.localScale = Vector3.one*Scale;
			block.Randomize( MaxZ );
			spawn.x += block.Width;
			var despawnDistance = go.GetComponent<DespawnDistance>();
			if (despawnDistance != null) {
				despawnDistance.Pool = _poolLibrary;
			}
		}

		return block;
	}

	private void DebugLog( string message )
	{
	}

	protected void RegisterBlock( Block script )
	{
		// Wraps to slot 0 after the last slot and overwrites whatever is stored there.
		if (lastBlock < blocks.Length - 1)
		{
			lastBlock++;
		}
		else
		{
			lastBlock = 0;
		}
		blocks[lastBlock] = script;
	}
}
