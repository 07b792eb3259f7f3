/*
 * Places each configured prefab at its marker transform. Instances come from the given ObjectPool,
 * or, with no pool, from a prefab loaded by name from Resources and instantiated. Each spawned
 * object gets that pool set on its DespawnDistance. A Mount found on this object or its children
 * is told which object fills each slot index.
 */
using UnityEngine;

[RequireComponent(typeof(DespawnDistance))]
public class ObjectSpawn : MonoBehaviour, IObjectSpawner
{
	[System.Serializable]
	public class Spawner
	{
		public Transform oTransform=null;
		public GameObject oPrefab=null;
	}

	public Spawner[] Spawners;

	public void SpawnObjects( ObjectPool pool, bool asChildren )
	{
		var mount = GetComponentInChildren<Mount>();
		for( int i = 0; i < Spawners.Length; i++ )
		{
			GameObject go;
			if (pool != null) {
				go = pool.GetObjectForType( Spawners[i].oPrefab.name, false );
			} else {
				// Loading by prefab name means the prefab must also sit in a Resources folder
				// under the same name.
				var original = Resources.Load<GameObject>( Spawners[i].oPrefab.name );
				go = Instantiate( original );
			}
			if( go != null )
			{
				if (Spawners[i] == null) {
					Debug.Log("Spawners[i] is null for " + name);
				}
				if (Spawners[i].oTransform == null) {
					Debug.Log("Spawners[i].oTransform is null for " + name + " and " + Spawners[i].oPrefab.name);
				}
				go.transform.position = Spawners[i].oTransform.position;
				go.transform.rotation = Spawners[i].oTransform.rotation;
				if( asChildren )
					go.transform.parent = transform;
				var despawnDistance = go.GetComponent<DespawnDistance>();
				if (despawnDistance != null) {
					despawnDistance.Pool = pool;
				} else {
					Debug.LogError("Unable to find the DespawnDistance script on " + go.name);
				}
				if (mount != null) {
					// The slot index is the entry's position in Spawners.
					mount.SetTracker(i, go);
				}
			}
		}
	}

	public int GetNumSpawns()
	{
		return Spawners.Length;
	}
}
