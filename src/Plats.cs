/*
 * When the player enters the trigger, this stores its parent's name in plat and moves otr to this
 * z plus 108. It also sets Ppos.rev so pickups re-place themselves, and puts the other of Cube1
 * and Cube2 in mpn.
 */
using UnityEngine;

[System.Serializable]
public class Plats : MonoBehaviour {

	public Transform otr;
	public static string plat;
	public static string mpn;

	public void  Start (){
		Plats.mpn = string.Empty;
	}
	
	public void  OnTriggerEnter ( Collider coll  ){
		if(coll.tag == "Player"){
			Plats.plat = transform.parent.name;
			print("plat");

			var otrPos = otr.position;
			otrPos.z = transform.position.z;
			otr.position = otrPos;

			otrPos = otr.position;
			otrPos.z += 108;
			otr.position = otrPos;

			Ppos.rev = true;

			print("plat" + plat);
			if(plat == "Cube1"){
				Plats.mpn = "Cube2";
			}
			else if(plat == "Cube2"){
				Plats.mpn = "Cube1";
			}
			print("mpn" + mpn);
		}
	}


}
