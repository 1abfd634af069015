/*
 * Drives the Animator: Awake picks a random idle, and SetMoveState clears Sit and sets MoveState
 * to 0 for walking or 1 for running.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	public enum MoveState{
		Walking,
		Running,
	}

	MoveState currentMovestate;
	const int totalIdles = 1;
	Animator anim;

	void Awake(){
		anim = GetComponent<Animator> ();
		SetRandomIdle ();
	}

	void SetRandomIdle(){
		// Random.value lies in 0..1, so with totalIdles at 1 the rounded result is 0 or 1.
		int idleState = Mathf.RoundToInt (Random.value *  totalIdles);
		anim.SetInteger ("IdleState", idleState);
	}

	public void SetMoveState(MoveState state){
		anim.SetBool ("Sit", false);
		switch (state) {
		case MoveState.Walking:
			anim.SetInteger ("MoveState", 0);
			break;
		case MoveState.Running:
			anim.SetInteger ("MoveState", 1);
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
