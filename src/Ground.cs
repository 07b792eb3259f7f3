/*
 * Builds the procedural ground ribbon. RibbonGenerator's spawn loop calls GenerateNextBlock, which
 * usually takes a GeneratedBlock from the pool, rolls its width, dip, slope and an optional step
 * or hole, then builds its mesh from the height and depth where the previous block ended. Outside
 * scripted play, once the player passes each further 500 units, a non-generated library block is
 * placed instead. Enemies come from distance-ranged weighted lists, may repeat over several
 * blocks, reshape the block under them, and are dropped onto it with a downward raycast.
 * _lastBlock carries state from one call to the next.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class Ground : RibbonGenerator
{
    [Tooltip("Lists of actors (Spawnable) that can appear on the ribbon, by distance.")]
    public ActorList[]	oActorLists;

	[Tooltip("The minimum height of the ground (in Y)")]
	public float		HeightMin = 1.0f;

	[Tooltip("The maximum height of the ground (in Y)")]
	public float		HeightMax = 5.0f;

	[Tooltip("The starting height of the ground.")]
	public float		StartHeight = 0.0f;

	[Tooltip("The % chance a step will appear in the ground (0.0-1.0)")]
	public float		StepChance = 0.1f;

	[Tooltip("The minimum distance at which a step can appear in the ground.")]
	public int			StepStart = 0;

	[Tooltip("The minimum Y change for a step (<0 means the step can go down)")]
	public int			StepsMin = -3;

	[Tooltip("The maximum Y change for a step (>0 means the step can go up)")]
	public int			StepsMax = 3;

	[Tooltip("The minimum depth for the ground (how narrow the ground can be)")]
	public float		DepthMin = 1.0f;

	[Tooltip("The maximum depth for the ground (how wide the ground can be)")]
	public float		DepthMax = 2.0f;

	[Tooltip("How much can the depth of the ground vary between vertices.")]
	public float		DepthDeltaMax = 0.15f;

	[Tooltip("The slope from the top to the bottom of the ribbon expressed as distance in Z between the two projected on the ground.")]
	public float		SideWidth = 2.0f;

	[Tooltip("The width of a single segment of generated ground.")]
	public float		SegmentWidth = 1.0f;

	[Tooltip("The % chance of a hole appearing in the ground (0.0-1.0)")]
	public float		HoleChance = 0.0f;

	[Tooltip("The % chance of an enemy appearing on the ground (0.0-1.0)")]
	public float		EnemyChance = .3f;

	[Tooltip("If TRUE the ground will be completely flat when playing a scripted sequence.")]
	public bool			FlatWhenScripted = true;

	/// <summary>
	/// Counts the leading oLibrary entries that carry a GeneratedBlock. Awake stops at the first
	/// entry without one, so generated prefabs must come first, and every entry after them counts
	/// as a unique piece.
	/// </summary>
	private int			 NumberOfGeneratedBlockOptions=0;
	private const float  DistanceBetweenUniqueGroundPieces = 500f;
	/// <summary>
	/// Player x that must be exceeded before the next unique piece is placed. It starts at 500 and
	/// grows by 500 each time, so the thresholds are 500, 1000, 1500 and so on.
	/// </summary>
	private float		 DistanceToReachForNextUniqueGroundPiece;

	/// <summary>
	/// These keep the chosen list and actor, so that while _remainingSpawns is above zero the
	/// following blocks spawn the same actor without a new roll.
	/// </summary>
	private int			_lastSpawnedActor = 0;
	private int			_lastSpawnedList = 0;
	private int			_remainingSpawns = 0;
	/// <summary>
	/// Sum of Spawnable weights for each actor list; it is the upper bound of the weighted roll in
	/// GenerateNextBlock.
	/// </summary>
	private float[]		_weightSums;

	/// <summary>
	/// x is the start of the last generated block, y its ending height and z its ending depth; the
	/// next block's mesh starts from y and z.
	/// </summary>
	private Vector3	_lastBlock;
	/// <summary>
	/// Set when the previous block was a hole, so an actor that needs a hole cannot get two holes
	/// in a row.
	/// </summary>
	private bool	_wasHole=false;

	protected override void Awake()
	{
		var poolObject = GameObject.FindGameObjectWithTag("ObjectPool");
		_poolLibrary = poolObject.GetComponent<ObjectPool>();
		if (_poolLibrary == null) {
			Debug.LogError("Unable to find the object pool for " + name);
		}

		for( int i = 0; i < oLibrary.Length ; ++i )
		{
			if( oLibrary[i].GetComponent<GeneratedBlock>() != null )
				++NumberOfGeneratedBlockOptions;
			else
				break;
		}

		_weightSums = new float[oActorLists.Length];
		for (int list = 0; list < _weightSums.Length; ++list) {
			_weightSums[list] = 0;
			// Null actors and actors without a Spawnable add nothing to the sum. The selection
			// loop in GenerateNextBlock skips the same entries, so the roll and the weights line
			// up.
			for( int i = 0; i < oActorLists[list].Actors.Length; i++ ) {
				Spawnable s = null;
				if (oActorLists[list].Actors[i] == null) {
					Debug.LogWarning("Actor #" + i +" of list #" + list + " in Ground instance " + name + " is null!");
				} else {
					s = oActorLists[list].Actors[i].GetComponent<Spawnable>();
				}
				if (s == null) {
					if (oActorLists[list].Actors[i] != null) {
						Debug.LogError("Spawnable not found for actor " + oActorLists[list].Actors[i].name);
					}
				}
				else {
					_weightSums[list] += s.Weight;
				}
			}
		}

		SanityChecking();
	}

	protected override void Start()
	{
		// Ground state is reset before base.Start spawns the first blocks, because generating them
		// reads _lastBlock.
		InitializeGround();
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void Reset()
	{
		base.Reset();
		// base.Reset repools the blocks first; the state reset then makes the next spawn start
		// again from StartHeight.
		InitializeGround();
	}

	private void InitializeGround() {
		_wasHole = false;
		_remainingSpawns = 0;
		_lastBlock = new Vector3(XStartOffset, StartHeight, SideWidth);
		DistanceToReachForNextUniqueGroundPiece = DistanceBetweenUniqueGroundPieces;
	}

	protected override float GetNextHeight(float current)
	{
		float next = current;
		// Steps appear only after the last block's x passes StepStart. The integer Random.Range
		// excludes its max, hence the +1. Example: current 2 with a roll of +3 gives 5, which is
		// kept if HeightMax is 5; a roll of +4 gives 6, which is out of range, so the height stays
		// 2.
		if (_lastBlock.x > StepStart) {
			if( Random.value < StepChance )
			{
				float step = Random.Range(StepsMin,StepsMax+1);
				next += step;
				if( (next < HeightMin) || (next > HeightMax) )
				{
					next = current;
				}
			}
		}
		return next;
	}

	public float	AmplitudeMin = 0.0f;
	private float	_amplitude = 0.0f;
	public float	AmplitudeMax = 1.0f;
	public float	ElevationMin = -3.0f;
	public float	ElevationMax = 3.0f;

	private float	_elevation = 0.0f;
	private int		_numberOfSegments = 1;

	/// <summary>
	/// The width is always 20 segments, so a SegmentWidth of 1 gives 20, whatever width was passed
	/// in. The profile is cos(2πr)·a − a + r·elevation: it is 0 at the start, dips to −2a at the
	/// middle, and rises by elevation across the block.
	/// </summary>
	public void GetRandomBlock(ref float width, ref float amplitude, ref float elevation, float currentY, float minY, float maxY, float segmentWidth ) {
		_numberOfSegments = 20;
		width = _numberOfSegments * segmentWidth;
		amplitude = Random.Range(AmplitudeMin,AmplitudeMax);
		elevation = Random.Range(ElevationMin, ElevationMax);
		// Only a rising elevation is checked against maxY; the dip from amplitude is ignored here.
		// A fall that would end below minY is switched to ElevationMax.
		float maxPotential = currentY + Mathf.Max(elevation, 0);
		if (maxPotential > maxY) {
			elevation = ElevationMin;
		}
		if (currentY + elevation < minY) {
			elevation = ElevationMax;
		}

		// Samples the 20 segment starts to find the lowest point. Example: currentY 2, amplitude
		// 0.8, elevation −1 and minY 1 give −0.1 at r = 0.5. Because 2 − 0.8 = 1.2 is not below
		// minY, only the elevation is zeroed.
		float lowestY = currentY;
		for (int s = 0; s < _numberOfSegments; s++) {
			float ratio = (float)s/_numberOfSegments;
			float offset = Mathf.Cos(ratio * Mathf.PI*2)*amplitude - amplitude;
			float segmentY = currentY + offset + ratio*elevation;
			lowestY = Mathf.Min(lowestY, segmentY);
		}
		if (lowestY < minY) {
			if (currentY - amplitude   < minY) {
				amplitude = 0;
				elevation = ElevationMax;
			}
			else {
				elevation = 0;
			}
		}
	}

	/// <summary>
	/// Returns the placed block. On the procedural path it advances spawn.x by the block width; on
	/// the unique path base.GenerateNextBlock does that.
	/// </summary>
	protected override Block GenerateNextBlock( ref Vector3 spawn, int startIndex = 0 )
	{
		Block block = null;
		
		Spawnable spawnable = null;
		GameObject enemy = null;
		// A single roll decides both a hole and an enemy. With HoleChance 0.1 and EnemyChance 0.3,
		// a roll of 0.05 asks for both, but the enemy later cancels the hole.
		float roll = Random.value;
		bool bScripted = GameLogic.GetInstance().IsScripted();
		bool bProcedural = true;
		float blockWidth = 8.0f;
		bool bHole = roll < HoleChance;
		if( !bScripted && oLibrary.Length > NumberOfGeneratedBlockOptions )
		{
			if( Player.GetInstance().transform.localPosition.x > DistanceToReachForNextUniqueGroundPiece )
			{
				Vector3 blockPosition = spawn;
				// Passing NumberOfGeneratedBlockOptions as startIndex limits the base class's
				// random pick to the entries after the generated ones. The block is then set at
				// the previous ending height, with no hole and no enemy.
				block = base.GenerateNextBlock(ref spawn, NumberOfGeneratedBlockOptions);
				blockPosition.y = _lastBlock.y;
				block.transform.position = blockPosition;
				RegisterBlock(block);
				
				bHole = false;
				blockWidth = block.Width;
				bProcedural=false;

				DistanceToReachForNextUniqueGroundPiece += DistanceBetweenUniqueGroundPieces;
			}
		}
		if (!bScripted && bProcedural && (oActorLists != null) && (oActorLists.Length > 0)) {
			if (roll < EnemyChance || _remainingSpawns > 0) {
				// A new list and actor are picked only when no consecutive spawns remain.
				if (_remainingSpawns <= 0) {
					_lastSpawnedList = -1;
					int maxIndex = -1;
					float x = Player.GetInstance().transform.position.x;
					// Finds the first and last lists whose Range contains player x; a negative
					// Range.y means the range has no upper end. If no list matches,
					// _lastSpawnedList stays -1 and no enemy is fetched.
					for (int r = 0; r < oActorLists.Length; r++) {
						if (x >= oActorLists[r].Range.x) {
							if (x <= oActorLists[r].Range.y || oActorLists[r].Range.y < 0) {
								if (_lastSpawnedList == -1) {
									_lastSpawnedList = r;
									maxIndex = r;
								} else {
									maxIndex = r;
								}
							}
						}
					}
					
					if (_lastSpawnedList >= 0) {
						if (_lastSpawnedList != maxIndex) {
							// Where two ranges overlap, the later list's chance grows across the
							// overlap. Example: ranges (0,100) and (80,-1) with x 90 give a
							// subRange of 20 and a ratio of 0.5.
							float subRange = oActorLists[_lastSpawnedList].Range.y - oActorLists[maxIndex].Range.x;
							float ratio = (x - oActorLists[maxIndex].Range.x)/subRange;
							if (Random.value < ratio) {
								_lastSpawnedList = maxIndex;
							}
						}
						// Weighted pick that subtracts each weight until the roll reaches 0 or
						// below. Example: weights 1 and 3 with a roll of 2.5 go to 1.5 and then to
						// −1.5, which picks index 1. If the roll never reaches 0, the previous
						// _lastSpawnedActor is kept.
						float randomValue = Random.Range(0.0f, _weightSums[_lastSpawnedList]);
						for (int i = 0; i < oActorLists[_lastSpawnedList].Actors.Length; ++i) {
							GameObject actorPrefab = oActorLists[_lastSpawnedList].Actors [i];
							if( actorPrefab != null ) {
								Spawnable actorScript = actorPrefab.GetComponent<Spawnable>();
								if (actorScript != null) {
									randomValue -= actorScript.Weight;
									if (randomValue <= 0.0f) {
										_lastSpawnedActor = i;
										break;
									}
								}
							}
						}
						
					}
				}
				
				if (_lastSpawnedList >= 0 && _lastSpawnedActor >= 0 && _lastSpawnedActor < oActorLists[_lastSpawnedList].Actors.Length) {
					if (_lastSpawnedList < 0 || _lastSpawnedList >= oActorLists.Length) {
						Debug.LogError("Index out of range for spawnedlist " + _lastSpawnedList + " vs " + oActorLists.Length);
					}
					if (_lastSpawnedActor < 0 || _lastSpawnedActor >= oActorLists[_lastSpawnedList].Actors.Length) {
						Debug.LogError("Index out of range for spawnedactor " + _lastSpawnedActor + " vs " + oActorLists[_lastSpawnedList].Actors.Length);
					}
					enemy = _poolLibrary.GetObjectForType(oActorLists[_lastSpawnedList].Actors[_lastSpawnedActor].name, false);
				}
			}
		}

		if( bProcedural )
		{
			// The integer Random.Range excludes its max, so only the generated entries can be
			// picked.
			var go = _poolLibrary.GetObjectForType( oLibrary[Random.Range(0,NumberOfGeneratedBlockOptions)].name, false );
			GeneratedBlock generatedBlock = go.GetComponent<GeneratedBlock>();

			float	amplitude=0.0f;
			float	elevation=0.0f;

			GetRandomBlock(ref blockWidth, ref amplitude, ref elevation, _lastBlock.y, HeightMin, HeightMax, SegmentWidth);

			if (bScripted && FlatWhenScripted) {
				amplitude = 0.0f;
				elevation = 0.0f;
				bHole = false;  // no holes when scripted.
			}
			
			if (enemy != null) {
				// An enemy without a Spawnable goes back to the pool and the block is generated
				// without it.
				spawnable = enemy.GetComponent<Spawnable>();
				if (spawnable == null) {
					Debug.LogError("Enemy " + enemy.name + " does not have an actor script!");
					_poolLibrary.PoolObject(enemy);
					enemy = null;
				}
			}
			if (enemy != null) {
				if (_remainingSpawns > 0) {
					_remainingSpawns--;
				} else {
					// A fresh actor draws a run length that counts this block. Example: min 2 and
					// max 4 draw 2 to 4, one is used now, and 1 to 3 are left for the following
					// blocks.
					int minSpawn = Mathf.Max(1, spawnable.MinConsecutiveSpawns);
					int maxSpawn = Mathf.Max(minSpawn, spawnable.MaxConsecutiveSpawns);
					_remainingSpawns = Random.Range(minSpawn, maxSpawn+1);
					_remainingSpawns--;
				}

				bHole = false;  // no holes when we have an enemy
				
				if (spawnable.RequiresFlatGround) {
					if (spawnable.RequiredWidth > 0) {
						blockWidth = spawnable.RequiredWidth;
					}
					amplitude = 0;
					elevation = 0;
					bHole = false; // no holes when we have an enemy that requires flat ground.
				}
				// A hole-needing actor is dropped right after a hole. Otherwise it turns this
				// block into a flat hole of RequiredWidth.
				if (spawnable.RequiresHole) {
					if (_wasHole) {
						_poolLibrary.PoolObject(enemy);
						enemy = null;
					} else {
						blockWidth = spawnable.RequiredWidth;
						amplitude = 0;
						elevation = 0;
						bHole = true;
					}
				}
			}
			
			float y = _lastBlock.y;
			float z = _lastBlock.z;
			
			if (bHole) {
				amplitude = 0.0f;
				elevation = 0.0f;
				_wasHole = true;
			} else {
				_wasHole = false;
			}

			// Scripted play gets no step, and a hole keeps the previous height.
			if (!bScripted) {
				float nextY = GetNextHeight(y);
				if (!bHole) {
					y = nextY;
				}
			}

			// GenerateMesh starts from the previous ending height. The ending y and z come back by
			// ref and are stored in _lastBlock for the next block.
			generatedBlock.GenerateMesh(_lastBlock.y, ref y, ref z, blockWidth,amplitude,elevation,DepthMin,DepthMax,DepthDeltaMax,SideWidth,bHole);
			
			block = go.GetComponent<Block>();
			block.transform.position = spawn;
			block.transform.parent = transform;
			// _lastBlock.x is set to this block's start before spawn.x moves past it. Enemy
			// placement and the StepStart check use that start.
			_lastBlock.x = spawn.x;
			spawn.x += block.Width;
			_lastBlock.y = y;
			_lastBlock.z = z;
		}
		
		if (enemy != null) {
			Vector3 spawnPoint = spawn;
			// The enemy is placed at a fraction of the block's width from its start; a block at
			// 100 with width 20 and fraction 0.25 gives 105. The ray starts at 2·HeightMax and is
			// 3·HeightMax long, so with HeightMax 5 it covers y from 10 down to −5 on the Ground
			// layer.
			spawnPoint.x = _lastBlock.x + Random.Range(spawnable.MinPositionOnSegment,spawnable.MaxPositionOnSegment) * block.Width;
			spawnPoint.y = HeightMax * 2;
			RaycastHit hit;
			LayerMask mask = LayerMask.GetMask("Ground");
			bool bSuccess = Physics.Raycast(spawnPoint, Vector3.down, out hit, HeightMax * 3, mask);
			if (bSuccess) {
				enemy.transform.position = hit.point;
			} else {
				Debug.LogError("Unable to find ground below the spawn position for enemy!");
				enemy.transform.position = spawn;
			}
			enemy.transform.localRotation = Quaternion.identity;
			IObjectSpawner spawner = enemy.GetComponent<IObjectSpawner>();
			if( spawner != null )
			{
				// Objects spawned by the enemy come from the same pool and are not parented to it.
				spawner.SpawnObjects( _poolLibrary, false );
			}
			var despawnDistance = enemy.GetComponent<DespawnDistance>();
			if (despawnDistance != null) {
				despawnDistance.Pool = _poolLibrary;
			} else {
				Debug.LogError("Unable to find the DespawnDistance script on " + enemy.name);
			}
		}
		
		return block;
	}

    /// <summary>
    /// Draws a yellow box at z −1.5 from LeftEdge behind the player to RightEdge ahead, between y 0
    /// and HeightMax.
    /// </summary>
    void OnDrawGizmos()
    {
        if (Player.GetInstance() != null)
        {
            Gizmos.color = Color.yellow;
            float x      = Player.GetInstance().transform.position.x - LeftEdge;
            float x2     = Player.GetInstance().transform.position.x + RightEdge;
            float yMax   = HeightMax;
            float yMin   = 0;
            float z      = -1.5f;
            Gizmos.DrawLine(new Vector3(x, yMin,   z), new Vector3(x2, yMin,    z) );
            Gizmos.DrawLine(new Vector3(x, yMax, z), new Vector3(x2, yMax,  z) );
            Gizmos.DrawLine(new Vector3(x, yMax, z), new Vector3(x , yMin,    z) );
            Gizmos.DrawLine(new Vector3(x2, yMax, z), new Vector3(x2, yMin,    z) );
        }
    }

    private void SanityChecking()
    {
    }
}
