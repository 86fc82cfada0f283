/*
 * Turns the worker's animation user triggers into sound effects through AudioController. Awake
 * caches the sibling ActorBehaviour and the game camera, then Start registers four handlers on the
 * bone animation. Every trigger reaches all four handlers, and each one acts only on its own tags.
 * Footstep, Deposit and Pickup play only while the animation's renderer is visible, while Work
 * also plays when the camera focuses on this worker or its assigned room. Footstep sounds depend
 * on the chapter and height, and work sounds on the actor type and tag.
 */
using UnityEngine;
using SmoothMoves;

[RequireComponent(typeof(ActorBehaviour))]
public class ActorAudio : MonoBehaviour {

	private ActorBehaviour actorBehaviour;
	/// <summary>
	/// Read in Work to check whether this worker or its assigned room holds the camera's focus.
	/// </summary>
	private GameCameraBehaviour gameCamera;

	// Use this for initialization
	private void Awake () {
		actorBehaviour = GetComponent<ActorBehaviour>();
		gameCamera = Mission.GetGameCamera();
	}
	
	private void Start () {
		// Registration happens in Start, after Awake has cached actorBehaviour, and each delegate
		// is called for every user trigger of the animation.
		actorBehaviour.boneAnimation.RegisterUserTriggerDelegate(Footstep);
		actorBehaviour.boneAnimation.RegisterUserTriggerDelegate(Deposit);
		actorBehaviour.boneAnimation.RegisterUserTriggerDelegate(Pickup);
		actorBehaviour.boneAnimation.RegisterUserTriggerDelegate(Work);
	}
	
	// Update is called once per frame
	private void Update () {
	}

	private void Footstep(UserTriggerEvent triggerEvent){
		if(actorBehaviour.boneAnimation.renderer.isVisible && triggerEvent.tag == "SFX_Footstep"){
			if(actorBehaviour.actorData.chapter == Chapter.ChapterOne){
				//cobble stone
				if(transform.position.y > 70){
					AudioController.Play("Footstep");
				}else{
					AudioController.Play("Footstep_Mud");
				}
			}else{
				//wood walk way on top of the wall
				if(transform.position.y > 70){
					AudioController.Play("Footstep_Wood");
				}else{
					AudioController.Play("Footstep");
				}
			}
		}
	}

	private void Deposit(UserTriggerEvent triggerEvent){
		if(actorBehaviour.boneAnimation.renderer.isVisible && triggerEvent.tag == "SFX_Deposit"){
			AudioController.Play("Coins_Put_Down");
		}
	}

	private void Pickup(UserTriggerEvent triggerEvent){
		if(actorBehaviour.boneAnimation.renderer.isVisible && triggerEvent.tag == "SFX_Pickup"){
			AudioController.Play("Coins_Pick_Up");
		}
	}

	private void Work(UserTriggerEvent triggerEvent){
		// && binds tighter than ||, so any one of focused actor, focused assigned room or visible
		// renderer lets the sounds through, even when the worker is off-screen.
		if(gameCamera.focusedActor != null && gameCamera.focusedActor == actorBehaviour ||
		   gameCamera.focusedRoom != null && gameCamera.focusedRoom == actorBehaviour.GetAssignedRoom()
		   || actorBehaviour.boneAnimation.renderer.isVisible){
			if(actorBehaviour.actorData.actorType == ActorType.Master && triggerEvent.tag == "Write"){
				AudioController.Play("Master_Write");
			}
			// Each check needs both the actor type and the tag, so a tag meant for one trade stays
			// silent for the others.
			if(actorBehaviour.actorData.actorType == ActorType.Coiner && triggerEvent.tag == "SFX_Press"){
				AudioController.Play("Coining_Machine");
			}else if(actorBehaviour.actorData.actorType == ActorType.Coiner && triggerEvent.tag == "SFX_Coin"){
				AudioController.Play("Coiner_Hammer");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Beater && triggerEvent.tag == "SFX_Roller"){
				AudioController.Play("Beating_Machine");
			}else if(actorBehaviour.actorData.actorType == ActorType.Beater && triggerEvent.tag == "SFX_Hammer"){
				AudioController.Play("Beater_Hammer");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Melter && triggerEvent.tag == "Bellows"){
				AudioController.Play("Melter_Bellow");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Melter && triggerEvent.tag == "SFX_Pour"){
				AudioController.Play("Melter_Pour");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Blanker  && triggerEvent.tag == "SFX_Blank"){
				AudioController.Play("Blanking_Machine");
			}else if(actorBehaviour.actorData.actorType == ActorType.Blanker && triggerEvent.tag == "SFX_Cut"){
				AudioController.Play("Blanker_Cut");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Engraver && triggerEvent.tag == "Scrape"){
				AudioController.Play("Scrape");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Warden && triggerEvent.tag == "Think"){
				AudioController.Play("Think");
			}
			if(actorBehaviour.actorData.actorType == ActorType.Warden && triggerEvent.tag == "Close_Book"){
				AudioController.Play("Warden_Book");
			}
		}
	}
}
