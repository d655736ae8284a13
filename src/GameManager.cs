/*
 * Runs the game through state components among its children: SetState deactivates the old state
 * and then activates the new one, and Update forwards each frame to it.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{
	public	bool						isGameActive;
	public	TetrisShape					currentShape;
	public	Transform					blockHolder;
	private	_StatesBase					currentState;


	void				Awake()
	{
		isGameActive =						false;
	}

	public			_StatesBase						State { get { return currentState; } }

	public void SetState(System.Type newStateType)
	{
		if(	currentState != null)
			currentState.OnDeactivate();

		// A type with no matching child leaves no current state.
		currentState =						GetComponentInChildren(newStateType) as _StatesBase;

		if(	currentState != null)
		{
			currentState.OnActivate();
		}
	}

	void						Update()
	{
		if(	currentState != null)
		{
			currentState.OnUpdate();
		}
	}
	void	Start ()
	{
	}
}
