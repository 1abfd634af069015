/*
 * Moves a bus passenger through waiting, walking or following a leader, boarding, sitting and
 * leaving. One StateMachine, ticked by Update each frame, goes with Begin_, Update_ and End_
 * handlers named after the State values, which this class never calls itself. EnterBus and ExitBus
 * share path and currentPathNote: EnterBus reserves a seat and builds a route in the seat parent's
 * local space that is walked upward to the seat, while ExitBus builds one that is walked downward
 * to the door. The door's open or closed state gates arrival, exit and walking direction, and
 * nextState holds the state to enter after a move or while seated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Passengers : MonoBehaviour {

	public enum Emotion{
		Happy,
		Shocked,
		Angry,
	}

	public enum MoveState{
		None,
		Walking,
		Running,
	}

	public enum State{
		None,
		Waiting,
		Moving,
		FallowPassenger,
		EnterBus,
		ExitBus,
		MoveToSit,
		Sitting,
	}

	#region Public Variables


	public float walkSpeed = 5;
	public float RunSpeed = 10;

	/// <summary>
	/// SetMoveState compares against this and returns early when the requested state is already
	/// set.
	/// </summary>
	public MoveState currentMovestate { get; private set;}
	public StateMachine<State> state { get; private set;}
	public float moveSpeed { get; private set;}

	public BusPlayer currentCar { get; private set;}
	public BusPlayer.Seat currentSeat { get; private set;}
	public BusPlayer.Door currentDoor { get; private set;}

	public AISpawn.SpawnInfo spawnInfo {get; set;}
	public AISpawn destination {get; set;}

	public Animator animator;
	public AudioSource audioSource;
	public AudioClip helloSound;
	public AudioClip GoodByeSound;

	public bool canRun = true;

	public SpriteRenderer emotionIcon;
	public Sprite happyIcon;
	public Sprite shockedIcon;
	public Sprite angryIcon;


	#endregion


	#region private
	Transform myTransform;
	/// <summary>
	/// Route points in passengerSeatsParent local space, ending at the seat position; rebuilt by
	/// EnterBus and ExitBus.
	/// </summary>
	List<Vector3> path = new List<Vector3>();
	/// <summary>
	/// Index into path: boarding and MoveToSit count it up toward the seat, exiting counts it down
	/// toward index 0 at the door.
	/// </summary>
	int currentPathNote;
	/// <summary>
	/// State entered when a Moving target is reached; None means stop on arrival without switching.
	/// Update_Sitting also reads ExitBus here as a pending exit request.
	/// </summary>
	State nextState;
	Vector3 moveToLocation;
	Transform moveToTransform;
	/// <summary>
	/// Compared against squared distances, so the default 0.1 means stopping within about 0.32
	/// units.
	/// </summary>
	float stopDist;
	Passengers fallowPassenger;
	/// <summary>
	/// Last door state seen by Update_ExitBus, so a door change steps the path index only once
	/// instead of every frame.
	/// </summary>
	bool doorOpen = false;
	/// <summary>
	/// Seconds the door must stay open while seated before ExitBus starts; delayTime counts up
	/// toward it.
	/// </summary>
	float exitDelay = 0;
	float delayTime = 0;

	Emotion currentEmotion;

	const int totalIdles = 1;  

	#endregion

	#region UnityMethods
	// Use this for initialization
	void Awake () {

		state = new StateMachine<State>(this);
		myTransform = transform;

		state.SetState (State.Waiting);

		float offset = UnityEngine.Random.Range(0.0f, 1.0f);
		animator.SetFloat("CycleOffset", offset);

		if (emotionIcon != null) {
			emotionIcon.gameObject.SetActive (false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (state != null) {
			state.Update ();
		}
	}

	#endregion

	#region Emotions

	/// <summary>
	/// The emotion is stored even when no icon can be shown, and Begin_EnterBus later replays the
	/// stored value.
	/// </summary>
	public void SetEmotion (Emotion emotion, bool playEffect = true)
	{
		currentEmotion = emotion;
		switch (emotion) {
		case Emotion.Happy:
			PlayEmotionEffect (happyIcon);
			break;
		case Emotion.Shocked:
			PlayEmotionEffect (shockedIcon);
			break;
		case Emotion.Angry:
			PlayEmotionEffect (angryIcon);
			break;
		}
	}

	void PlayEmotionEffect(Sprite image)
	{
		// Without an icon renderer or a sprite for this emotion, nothing is shown.
		if (emotionIcon == null || image == null)
			return;

		emotionIcon.gameObject.SetActive (true);

		emotionIcon.sprite = image;
		// DOTween jumps the icon to its local origin with power 5, one jump, over 2 seconds, then
		// DisableEmote hides it again.
		emotionIcon.transform.DOLocalJump (Vector3.zero, 5, 1, 2).OnComplete (DisableEmote);

		emotionIcon.color = Color.white;
	}

	void DisableEmote()
	{
		emotionIcon.gameObject.SetActive (false);
	}

	#endregion

	#region External Attributes

	public void SetApplause( bool value){
		// The layer index is looked up by name on each call; weight 1 shows the applause layer
		// fully and 0 turns it off.
		int ApplausAnimationLayer = animator.GetLayerIndex ("Applaus");
		if (value) {
			animator.SetLayerWeight (ApplausAnimationLayer, 1f);
		} else {
			animator.SetLayerWeight( ApplausAnimationLayer, 0);
		}
	}

	public void SetState(State newSate){
		if (state != null) {
			state.SetState (newSate);
		}
	}


	public void CancelEnterBus()
	{
		// Once the passenger is boarding, seated or exiting, cancelling has no effect; otherwise
		// bus links are dropped and it walks back to its spawn position.
		if ((state.currentState == State.EnterBus) || (state.currentState == State.Sitting) || (state.currentState == State.ExitBus)) {
			return;
		}
		path.Clear ();
		currentCar = null;
		currentDoor = null;
		currentSeat = null;

		MoveTo (spawnInfo.position, Passengers.State.Waiting, 0.1f);
	}

	public void EnterBus(BusPlayer busplayer, BusPlayer.Door door, Passengers fallow = null){

		BusPlayer.Seat seat = busplayer.GetRandomSitPlace ();
		// Boarding is refused when GetRandomSitPlace returns null or the passenger already belongs
		// to a bus.
		if (seat == null || currentCar != null || busplayer == null)
			return;

		canRun = true;
		// The seat is claimed at once, before the passenger has even reached the door.
		seat.passenger = this;
		currentDoor = door;
		currentCar = busplayer;
		currentSeat = seat;

		path.Clear ();
		List<Vector3> tempPath = new List<Vector3> ();
		// Starts at 1 because door.path[0] is the outside entry point reached first by MoveTo in
		// world space; the rest are converted to local space, since Begin_EnterBus parents the
		// passenger to passengerSeatsParent.
		for (int i = 1; i < door.path.Length; i++) {
			tempPath.Add (currentCar.passengerSeatsParent.InverseTransformPoint (door.path [i].position));
		}

		Math3D.LineInfo info = Math3D.ProjectPointOnLines (seat.transform.localPosition, tempPath.ToArray ());
		// Keeps the first lineNumber points, then appends the projected point and the seat. With
		// door points A, B, C and lineNumber 2, RemoveRange(2, 1) leaves A, B, and the path
		// becomes A, B, projection, seat.
		tempPath.RemoveRange (info.lineNumber, tempPath.Count - info.lineNumber);
		tempPath.Add (info.collision);
		tempPath.Add (seat.transform.localPosition);

		path = tempPath;
		currentPathNote = 0;
		fallowPassenger = fallow;
		moveToTransform = door.path [0];

		// A follower waits and Update_Waiting sends it to moveToTransform once its leader boards;
		// a lone passenger walks to the entry point and starts EnterBus there.
		if (fallowPassenger != null)
			SetState (Passengers.State.Waiting);
		else
			MoveTo (door.path [0], State.EnterBus);
	}

	public void CancelExitBus()
	{
		// Ignored while still walking outside or already at the door end of the path; otherwise
		// nextState is cleared so Sitting does not immediately restart the exit.
		if (state.currentState == State.Moving || state.currentState == State.FallowPassenger || currentPathNote == 0) {
			return;
		}

		nextState = State.None;
		SetState (State.MoveToSit);
	}

	public void ExitBus(AISpawn.SpawnInfo spawn, float delay = 0, bool ignoreDestination = false){

		//if destination isn't empty and wrong then go wait
		if (destination != null && destination != spawn.spawn && !ignoreDestination) {
			return;
		}



		if (currentCar == null || currentCar.passengerSeatsParent == null) {

			return;
		}

		// Not yet parented to the seats, so the passenger is still outside, gives its seat back and
		// returns to the spawn.
		if (currentCar.passengerSeatsParent != transform.parent) {

			currentSeat.passenger = null;
			currentCar = null;
			currentDoor = null;
			currentSeat = null;
			MoveTo (spawnInfo.position, State.Waiting);
			return;
		}


		// Replaces the boarding spawn, so the passenger walks to and attaches to the spawn it
		// leaves at.
		spawnInfo = spawn;

		path.Clear ();
		canRun = false;


		// The nearest door at exit time is used, which need not be the boarding door.
		BusPlayer.Door door = currentCar.GetNearestDoor (myTransform.position);
		currentDoor = door;

		List<Vector3> tempPath = new List<Vector3> ();
		// Unlike EnterBus this includes index 0, so walking the path down to 0 ends at the outside
		// entry point.
		for (int i = 0; i < door.path.Length; i++) {
			tempPath.Add (currentCar.passengerSeatsParent.InverseTransformPoint (door.path [i].position));
		}

		Math3D.LineInfo info = Math3D.ProjectPointOnLines (transform.localPosition, tempPath.ToArray ());
		tempPath.RemoveRange (info.lineNumber, tempPath.Count - info.lineNumber);
		tempPath.Add (info.collision);
		tempPath.Add (currentSeat.transform.localPosition);

		path = tempPath;
		// The walk starts at the seat end and counts down toward the door.
		currentPathNote = tempPath.Count - 1;

		exitDelay = delay;
		// A passenger still in a walking state goes straight to the spawn position; a seated one
		// defers through nextState so Update_Sitting waits for an open door and exitDelay; any
		// other state starts ExitBus at once.
		if (state.currentState == State.Moving || state.currentState == State.FallowPassenger || state.currentState == State.Waiting) {
			MoveTo (spawnInfo.position, State.Waiting);
		} else if (state.currentState == State.Sitting) {
			nextState = State.ExitBus;
		} else {
			SetState (Passengers.State.ExitBus);
		}

	}

	/// <summary>
	/// Fixed-point target: clears moveToTransform so Update_Moving keeps this location, and drops
	/// any leader being followed.
	/// </summary>
	public void MoveTo(Vector3 location, State finishState = State.None, float stopDistance = 0.1f){
		stopDist = stopDistance;
		moveToTransform = null;
		moveToLocation = location;
		nextState = finishState;
		fallowPassenger = null;
		SetState (State.Moving);
	}

	/// <summary>
	/// Tracking target: Update_Moving copies the transform's position each frame, so a moving
	/// target is followed.
	/// </summary>
	public void MoveTo(Transform target, State finishState = State.None,float stopDistance = 0.1f){
		fallowPassenger = null;
		stopDist = stopDistance;
		moveToTransform = target;
		nextState = finishState;
		SetState (State.Moving);
	}

	#endregion

	#region internal functions

	/// <summary>
	/// Clears both event handlers, every bus and spawn link and the path, then returns to Waiting
	/// for reuse.
	/// </summary>
	public void ResetPassenger()
	{
		exitDelay = 0;
		OnEnterCar = null;
		OnExitCar = null;
		moveToTransform = null;
		destination = null;
		path.Clear ();
		currentCar = null;
		currentDoor = null;
		currentSeat = null;
		spawnInfo = null;

		currentCar=null;
		currentDoor = null;
		currentEmotion = Emotion.Happy;
		currentSeat=null;
		currentPathNote = 0;
		fallowPassenger = null;
		SetState (Passengers.State.Waiting);

	}

	void Begin_Waiting(){
		SetRandomIdleAnimtion ();
	}

	void Update_Waiting(){



		//face the door
		if (spawnInfo != null) {
			
			// Turns toward the spawn's rotation at a rate of 5 times the frame time, settling over
			// a few frames.
			animator.transform.rotation = Quaternion.Slerp (animator.transform.rotation, spawnInfo.rotation, (5)  * Time.deltaTime);
		}

		if ((fallowPassenger != null) && (spawnInfo != null)) {
			
			// Once the leader is boarding or seated, walk to the door entry and board.
			if ((fallowPassenger.state.currentState == State.EnterBus) || (fallowPassenger.state.currentState == State.Sitting)) {

				MoveTo (moveToTransform, State.EnterBus);
			} else if (!UtilityFunctions.PointInPlane(spawnInfo.spawn.GetBoxMaterix(), spawnInfo.spawn.size, fallowPassenger.transform.position)){
				SetState (Passengers.State.FallowPassenger);
			}
		}
	}

	void End_Waiting(){

	}

	void Begin_FallowPassenger(){
		SetMoveState(MoveState.Walking);
		// The int overload returns 1 or 2; against squared distance the follower stops within
		// about 1 to 1.41 units of the leader.
		stopDist = UnityEngine.Random.Range(1,3);

	}

	void Update_FallowPassenger(){
		Vector3 targetPos = fallowPassenger.transform.position;
		Vector3 dir = Vector3.Normalize(targetPos - myTransform.position);
		float dist = Vector3.SqrMagnitude (targetPos - myTransform.position);

		if ((fallowPassenger.state.currentState == State.EnterBus) || (fallowPassenger.state.currentState == State.Sitting)) {
			MoveTo (moveToTransform, State.EnterBus);
			return;
		}

		if (dist > stopDist) {
			// Squared 5 means the follower runs when more than about 2.24 units behind.
			if (dist > 5) {

				SetMoveState (MoveState.Running);
			} else {
				SetMoveState (MoveState.Walking);
			}
			myTransform.position += dir * moveSpeed * Time.deltaTime;
			// y is zeroed after moving, so the body still moves along the full direction while
			// LookRotation only yaws.
			dir.y = 0;
			animator.transform.rotation = Quaternion.Slerp (animator.transform.rotation, Quaternion.LookRotation (dir), (10) * Time.deltaTime);
		} else {
			SetMoveState(MoveState.None);
		}

	}

	void End_FallowPassenger(){
		SetMoveState (MoveState.None);
	}

	void Begin_Moving(){
		SetMoveState (MoveState.Walking);
	}

	void Update_Moving(){

		if (moveToTransform != null) {
			moveToLocation = moveToTransform.position;
		}

		Vector3 dir = Vector3.Normalize(moveToLocation - myTransform.position);
		float dist = Vector3.SqrMagnitude (moveToLocation - myTransform.position);


		// Arriving switches to nextState only when one is set and, for a passenger with a door,
		// only while that door is open; otherwise it stands still in range.
		if ((dist < stopDist) && (nextState != State.None)) {
			if (currentDoor != null) {
				if (currentDoor.doorState == BusPlayer.DoorType.Open) {
					SetState (nextState);
					return;
				}
			} else {
				SetState (nextState);
				return;
			}
		}
		if (dist > stopDist) {
			// Squared 20 means running beyond about 4.47 units, and only when canRun is set, which
			// ExitBus clears.
			if (dist > 20 && canRun) {
				SetMoveState (MoveState.Running);
			} else {
				SetMoveState (MoveState.Walking);
			}
			myTransform.position += dir * moveSpeed * Time.deltaTime;
			dir.y = 0;
			animator.transform.rotation = Quaternion.Slerp (animator.transform.rotation, Quaternion.LookRotation (dir), (10) * Time.deltaTime);
		} else {
			SetMoveState(MoveState.None);
		}
	}

	void End_Moving(){
		SetMoveState (MoveState.None);
	}

	void Begin_EnterBus(){

		if (OnEnterCar != null) {
			OnEnterCar.Invoke ();
		}

		// Half of the boardings show the stored emotion; the greeting then plays with
		// PlayRandomSound's own 80 percent chance.
		if (UnityEngine.Random.value < 0.5f) {
			SetEmotion (currentEmotion);
		}

		PlayRandomSound (helloSound);

		fallowPassenger = null;

		// From here the passenger moves in the seat parent's local space; the animator's world
		// rotation is saved and restored so reparenting causes no visible turn.
		myTransform.parent = currentCar.passengerSeatsParent;
		Quaternion rotation = animator.transform.rotation;
		myTransform.localRotation = Quaternion.identity;
		animator.transform.rotation = rotation;
		SetMoveState (MoveState.Walking);
		if (spawnInfo != null) {
			spawnInfo.spawn.DetachPassengersFromSpawn (this);
		}

	}

	void Update_EnterBus(){
		Vector3 targetPos  = path[currentPathNote];
		Vector3 dir = Vector3.Normalize(targetPos - myTransform.localPosition);
		myTransform.localPosition += dir * moveSpeed * Time.deltaTime;
		dir.y = 0;
		animator.transform.localRotation = Quaternion.Slerp (animator.transform.localRotation, Quaternion.LookRotation (dir), (10) * Time.deltaTime);

		float dist = Vector3.SqrMagnitude (targetPos - myTransform.localPosition);
		// Squared 0.01 means within 0.1 units; with 4 path points, index 3 gives 3 + 2 > 4, so the
		// last point switches to Sitting.
		if (dist < 0.01f) {
			if (currentPathNote + 2 > path.Count) {
				SetState (Passengers.State.Sitting);
			} else {
				currentPathNote++;
			}
		}

	}

	void End_EnterBus(){
		SetMoveState (MoveState.None);
	}



	void Begin_ExitBus(){
		SetMoveState (MoveState.Walking);
	}

	void Update_ExitBus(){

		Vector3 targetPos  = path[currentPathNote];
		Vector3 dir = Vector3.Normalize(targetPos - myTransform.localPosition);
		myTransform.localPosition += dir * moveSpeed * Time.deltaTime;
		dir.y = 0;
		animator.transform.localRotation = Quaternion.Slerp (animator.transform.localRotation, Quaternion.LookRotation (dir), (10) * Time.deltaTime);
		float dist = Vector3.SqrMagnitude (targetPos - myTransform.localPosition);

		// Grouped as (point reached and door open) or index below 1: step toward the door, and at
		// index 0 walk to the spawn once within 0.1 units.
		if ((dist < 0.1f) && (currentDoor.doorState == BusPlayer.DoorType.Open) || currentPathNote < 1) {

			if (currentPathNote < 1) {
				if (dist < 0.01f) {
					MoveTo (spawnInfo.position, State.Waiting);
					return;
				}
			} else {
				currentPathNote--;
			}
			doorOpen = true;

		} else if ((dist < 0.1f) && (currentDoor.doorState == BusPlayer.DoorType.Closed)) {

			if (currentPathNote + 2 > path.Count) {
				SetState (Passengers.State.Sitting);
				nextState = Passengers.State.ExitBus;

				return;
			} else {
				currentPathNote++;
			}
			doorOpen = false;
		}else if ((currentDoor.doorState == BusPlayer.DoorType.Open) && (!doorOpen)) {
			doorOpen = true;
			currentPathNote--;
		} else if ((currentDoor.doorState == BusPlayer.DoorType.Closed) && doorOpen) {
			doorOpen = false;
			currentPathNote++;
		}
	}

	void End_ExitBus(){
		PlayRandomSound (GoodByeSound);
		if (OnExitCar != null) {
			OnExitCar.Invoke ();
		}

		//Don't invoke if going back to seat
		if((state.newState != State.Sitting) && ((state.newState != State.EnterBus)) && (state.newState != State.MoveToSit)){

			myTransform.parent = null;

			currentSeat.passenger = null;
			currentCar = null;
			currentDoor = null;

			if (spawnInfo != null) {
				spawnInfo.spawn.AttachPassengersToSpawn (spawnInfo, this);
			}
		}
	}

	void Begin_MoveToSit(){
		// Steps one point toward the seat, unless already at the last point.
		if (currentPathNote + 1 < path.Count) {
			currentPathNote++;
		}
	}
	void Update_MoveToSit(){

		Vector3 targetPos  = path[currentPathNote];
		Vector3 dir = Vector3.Normalize(targetPos - myTransform.localPosition);
		myTransform.localPosition += dir * moveSpeed * Time.deltaTime;
		dir.y = 0;
		animator.transform.localRotation = Quaternion.Slerp (animator.transform.localRotation, Quaternion.LookRotation (dir), (10) * Time.deltaTime);

		float dist = Vector3.SqrMagnitude (targetPos - myTransform.localPosition);
		if (dist < 0.01f) {
			if (currentPathNote + 2 > path.Count) {
				SetState (Passengers.State.Sitting);
			} else {
				currentPathNote++;
			}
		}
	}

	void End_MoveToSit(){
	}

	void Begin_Sitting(){
		animator.SetBool("Sit", true);
		delayTime = 0;
	}

	void Update_Sitting(){
		animator.transform.localRotation = Quaternion.Slerp (animator.transform.localRotation, currentSeat.transform.localRotation, 10 * Time.deltaTime);

		// The timer counts only while the door stays open with an exit pending; a closed door
		// restarts it from zero.
		if ((nextState == State.ExitBus) && currentDoor.doorState == BusPlayer.DoorType.Open )  {
			if(delayTime < exitDelay)
			{
				delayTime += Time.deltaTime;
			}else{
				SetState (State.ExitBus);
			}
			
		} else {
			delayTime = 0;
		}
	}

	void End_Sitting(){
		animator.SetBool("Sit", false);
	}

	void SetMoveState(MoveState state){
		if (state == currentMovestate) {
			return;
		}

		// The enum is cast directly, so the animator receives 0 for None, 1 for Walking and 2 for
		// Running.
		animator.SetInteger ("MoveState", (int)state);

		switch (state) {
		case MoveState.Running:
			moveSpeed = RunSpeed;
			break;
		case MoveState.Walking:
			moveSpeed = walkSpeed;
			break;
		default:
			moveSpeed = 0;
			break;
		}
		currentMovestate = state;
	}



	void PlayRandomSound( AudioClip clip,float volumeScale = 1){
		// Each call plays the clip only 80 percent of the time, and only with a source and clip
		// assigned.
		if ((audioSource != null) && (clip != null) && (UnityEngine.Random.value < 0.8f))
			audioSource.PlayOneShot (clip,volumeScale);
	}


	void SetRandomIdleAnimtion(){
		// With totalIdles at 1 this yields 0 or 1.
		int idleState = Mathf.RoundToInt (UnityEngine.Random.value * totalIdles);

		animator.SetInteger("IdleState", idleState);

		float randomAnimationOffset = UnityEngine.Random.Range (0f, 1f);
		animator.Play ("idle1", 0, randomAnimationOffset);
		animator.Play ("idle2", 0, randomAnimationOffset);
	}

	#endregion


	/// <summary>
	/// Invoked in Begin_EnterBus and End_ExitBus, the latter also when returning to a seat;
	/// ResetPassenger clears both.
	/// </summary>
	public System.Action OnEnterCar;
	public System.Action OnExitCar;
}
