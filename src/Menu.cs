/*
 * Static choices carried into the game; Host.Build resets them, then fills them from arguments by
 * reflection.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour {

	public static string ws;
	public static string pers;
	public static bool bcu;
	public static bool m1;
	public static bool flu;
	public static int mult = 1;

}
