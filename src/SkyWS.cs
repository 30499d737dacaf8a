/*
 * Every frame sets the camera background from Menu.ws. Any value other than desert, mnt or banq
 * gets the last colour.
 */
using UnityEngine;

[System.Serializable]
public class SkyWS : MonoBehaviour {

	public void  Update (){
		if(Menu.ws == "desert"){
			camera.backgroundColor = new Color32(255, 186, 110, 5);
		}
		else if(Menu.ws == "mnt"){
			camera.backgroundColor = new Color32(213, 169, 255, 5);
		}
		else if(Menu.ws == "banq"){
			camera.backgroundColor = new Color32(110, 164, 255, 5);
		}
		else{
			camera.backgroundColor = new Color32(195, 255, 150, 5);
		}
	}
}
