using UnityEngine;

[System.Serializable]
public class Plats : MonoBehaviour {

	public Transform otr;
	public static string plat;
	public static string mpn;

	public void  Start (){
		Plats.mpn = string.Empty;
	}
	
	/// <summary>
	/// When the player enters, otr jumps to this platform's z plus 108, and mpn names the other
	/// platform of the Cube1/Cube2 pair.
	/// </summary>
	public void  OnTriggerEnter ( Collider coll  ){
		if(coll.tag == "Player"){
			Plats.plat = transform.parent.name;
			print("plat");

			float vb = transform.position.z;
			var vectorAx = otr.position;
			float vc = vb;
			vectorAx.z = vc;
			otr.position = vectorAx;

			float vd = otr.position.z + 108;
			var vectorBs = otr.position;
			float ve = vd;
			vectorBs.z = ve;
			otr.position = vectorBs;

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
