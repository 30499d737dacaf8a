using UnityEngine;

[System.Serializable]
public class Ppos : MonoBehaviour {

	public static bool rev;
	public static bool smile;
	public AudioClip sound;
	private int pos;

/// <summary>
/// Pickups not on the current platform get a random world x from -45 to 44, since the int max is
/// exclusive, and are shown again. Unparenting makes that x world-space.
/// </summary>
public void  Awake (){
	if(Plats.plat != transform.parent.name){
		pos = Random.Range(-45,45);
		
		Transform trans = transform.parent;
		transform.parent = null;
		var worldPos = transform.position;
		worldPos.x = pos;
		transform.position = worldPos;
		transform.parent = trans;
		renderer.enabled = true;
	}
}
	
	public void  Update (){
		if(Ppos.rev == true){
			Awake();
		}
		if(PVs.fin & rigidbody == null){
			gameObject.AddComponent(typeof(Rigidbody));
			rigidbody.AddForce(transform.forward * 10000);
			
			Destroy (gameObject , 1);
		}
	}

	// Cleared once every pickup's Update has seen it.
	public void  LateUpdate (){
		Ppos.rev = false;
	}
	
	public void  OnTriggerEnter ( Collider coll  ){
		if(coll.tag == "Player" & !PVs.fin & renderer.enabled){
			PVs.ps++;
			
			//SE
			audio.PlayOneShot(sound);
			
			collect();
		}
	}

public void  collect (){
	renderer.enabled = false;
}
}
