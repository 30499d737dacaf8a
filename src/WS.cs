/*
 * Every frame sets the renderer's material from Menu.ws. Any value other than desert, mnt or banq
 * gets foret.
 */
using UnityEngine;

[System.Serializable]
public class WS : MonoBehaviour {

	public Material mnt;
	public Material desert;
	public Material banq;
	public Material foret;

public void  Update (){
		if(Menu.ws == "desert"){
			renderer.material = desert;
		}
		else if(Menu.ws == "mnt"){
			renderer.material = mnt;
		}
		else if(Menu.ws == "banq"){
			renderer.material = banq;
		}
		else{
			renderer.material = foret;
		}
	}
}
