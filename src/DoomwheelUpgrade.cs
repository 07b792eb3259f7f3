/*
 * Base for the wheel's visual upgrades; subclasses override the empty virtual hooks and use
 * SetVisualsForCurrentLevel to apply stored levels.
 */
using UnityEngine;

public class DoomwheelUpgrade : MonoBehaviour
{

	protected void SetVisualsForCurrentLevel(UIDoomWheel.Part part)
	{
		GameState gs = GameState.GetInstance();
		// Visuals are only applied when a game state exists and reports complete; otherwise
		// OnReset leaves the current look unchanged.
		if (gs != null && gs.IsComplete())
		{
			int level = gs.GetUpgradeVisual(part);
			SetVisualsForLevel(level);
		}
	}
		


	public virtual void SetVisualsForLevel(int level)
	{
	}

	public virtual void OnOverrideFever(float fever)
	{
	}

	public virtual void OnReset()
	{

	}
		
	public virtual void OnDamage(ref int damage)
	{

	}
		
	public virtual void OnScore(ref int score, ref float fever)
	{

	}
		
	public virtual void OnUpdate(ref float fever, ref int feverLevel, ref bool isFever)
	{

	}
		
	public virtual void OnPlayerDeath()
	{

	}

}
