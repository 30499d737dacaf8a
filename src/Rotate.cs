/*
 * Turns the object one degree about its local z axis every frame, so the speed follows the frame
 * rate.
 */
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour {

	public void  Update (){
		transform.Rotate ( new Vector3 ( 0 , 0 , 1 ) );
	}

}
