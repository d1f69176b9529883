/*
 * Provides no-op kill and game-over hooks plus a running flag; GameLogic overrides the hooks.
 */
using UnityEngine;

public class GameLogicStub : MonoBehaviour {

	public bool IsRunning = true;

	public virtual void KilledPlusPlus()
	{
		
	}

	public virtual void KilledAtOnce(int count)
	{

	}


	public virtual void EndGame()
	{

	}

}
