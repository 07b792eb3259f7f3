// Something placed on the ground that spawns further objects (currency, riders...) around itself
public interface IObjectSpawner
{
	void SpawnObjects( ObjectPool pool, bool asChildren );
}
