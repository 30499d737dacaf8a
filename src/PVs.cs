/*
 * Holds the run's health, score and multiplier as static fields that other classes read and write,
 * and draws the HUD in OnGUI. Awake resets that state and keeps only the character chosen in
 * Menu.pers, destroying the other. Update eases the displayed health and bar toward their targets
 * and ends the run when pvs reaches 0 or, with Menu.m1, at 7500 points. After the end it slides
 * the health box to mid-screen, counts pts up to ptss times ps, and saves the best score, coins
 * and unlock keys. The coroutines flus, dcus and loose time the laser, the destruction projectile
 * and the loss.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PVs : MonoBehaviour {

	public static int pvs;
	/// <summary>
	/// Displayed health, lowered one per frame in Update until it equals pvs.
	/// </summary>
	private int pvsh;
	/// <summary>
	/// Bar x offset, lowered one per frame toward pvsp; the end sequence waits until it has reached
	/// pvsp.
	/// </summary>
	private int pvsb;
	private int posl;
	private int posyl;
	private int scx;
	private int scy;
	private int btx;
	private int bty;
	public static int pvsp;
	public static int pts;
	public Texture2D bar;
	public static bool fin;
	/// <summary>
	/// 1 while the end button is held and 2 once it is released; drives the grow and shrink
	/// animation.
	/// </summary>
	private int app;
	private bool btre;
	public AudioSource source;
	public AudioClip fmusic;
	private int ptss;
	private bool okp;
	private bool btok;
	public GUISkin normal;
	public GUISkin x2;
	public static bool pause;
	public static int ps;
	private string nwd;
	/// <summary>
	/// Next score at which Ulrich's multiplier rises: 1000, then 2000, and so on.
	/// </summary>
	private int ptsx;
	public Transform ulrich;
	public Transform odd;
	public static float bcn;
	private int fln;
	private bool okfl;
	public Transform fl;
	public AudioClip laserb;
	public AudioClip btb;
	public GUITexture flash;
	public static int ft;
	public static bool el;
	public static bool ped;
	private int dn;
	private bool okdc;
	public Transform dc;
	public static int pst;

	public void  Awake (){
		PVs.pvs = 100;
		pvsh = 100;
		pvsb = -5;
		PVs.pts = 0;
		PVs.fin = false;
		PVs.pvsp = -5;
		posl = 10;
		posyl = 10;
		scx = 250;
		scy = 30;
		app = 0;
		btre = false;
		okp = false;
		btok = false;
		PVs.pause = false;
		nwd = "Ok";

		if(Menu.pers == "ulrich"){
			PVs.ps = 2;
		}
		else{
			PVs.ps = 1;
		}

		ptsx = 1000;
		if(Menu.pers == "odd"){
			var oddPos = odd.localPosition;
			oddPos.z = -0.6f;
			odd.localPosition = oddPos;
			Destroy (ulrich.gameObject);
		}
		else{
			var ulrichPos = ulrich.localPosition;
			ulrichPos.z = -0.3f;
			ulrich.localPosition = ulrichPos;
			Destroy (odd.gameObject);
		}

		// With a stored value of 2 the shield count is 3 + 2 = 5.
		if(PlayerPrefs.HasKey("ssbc") & Menu.pers == "ulrich" & Menu.bcu){
			//Nombre Boucliers
			PVs.bcn = 3 + PlayerPrefs.GetInt("ssbc");
		}
		else{
			//Nombre Boucliers
			PVs.bcn = 0;
		}

		//Odd : Lasers
		fln = 20;
		dn = 20;
		okfl = true;
		okdc = true;
		// Laser effect stays hidden and non-colliding until flus turns it on.
		fl.particleSystem.renderer.enabled = false;
		fl.collider.enabled = false;
		odd.collider.enabled = false;
		ulrich.collider.enabled = false;
		PVs.el = false;
		PVs.ped = false;
		PVs.pst = 0;
	}
	
	public void  OnGUI (){
		//Mult GUI
		if(Menu.mult == 1){
			GUI.skin = normal;
		}
		else{
			GUI.skin = x2;
		}

		// The 120-pixel group clips the bar texture, so moving it by pvsb slides it partly out of
		// view.
		GUI.BeginGroup (new Rect (10, 10, 120, 30 * Menu.mult));
			if(!fin){
				GUI.Label (new Rect (pvsb,0 * -Menu.mult ,bar.width,bar.height),bar);
			}
		GUI.EndGroup ();

			if(!fin){
				if(PlayerPrefs.HasKey("ssbc") & Menu.pers == "ulrich" & PVs.bcn >= 1 & Menu.bcu) GUI.Box (new Rect (130, 10, 170 + (Menu.mult * 4), 30 * Menu.mult), "PV Bouclier : " + PVs.bcn); //Ulrich : Bouclier

				// Outside Menu.m1 the ssfl key is also required; with Menu.m1 it is not.
				if(!Menu.m1 & PlayerPrefs.HasKey("ssfl") & Menu.pers == "odd" & fln >= 1 & Menu.flu || Menu.m1 & Menu.pers == "odd" & fln >= 1 & Menu.flu) GUI.Box (new Rect (130, 10, 170, 30 * Menu.mult), "Lasers : " + fln); //Odd : Laser

				if(PlayerPrefs.HasKey("ssdc") & dn >= 1){ //Odd : Destruction
					if(okdc & !PVs.el & !PVs.pause){
						if(GUI.Button(new Rect(100, 210,220,30 * Menu.mult), "Destructions : " + dn) & dn > 0 & okdc){
							okdc = false;
							StartCoroutine(dcus());
						}
					}
					else{
						GUI.Box (new Rect (100, 210, 220, 30 * Menu.mult), "Destructions : " + dn);
					}
				}
			}

			if(!fin){
				GUI.Box (new Rect (posl, posyl, 120, 30 * Menu.mult), "PV : " + pvsh);
			}
			else if(fin & pvsb <= pvsp & btok){
				// RepeatButton is true on every frame it is held, so app stays 1 (grow) until
				// release sets it to 2 (shrink); btre remembers the press so the shrink ends by
				// loading Menu.
				if(GUI.RepeatButton (new Rect(btx,bty-20 - (Menu.mult * 30),scx,scy * Menu.mult), nwd)){
					app =1;
					btre = true;
				}
				else{
					app = 2;
				}
			}

		GUI.Box (new Rect (posl, 70 + (Menu.mult * 15), 285, 30 * Menu.mult), "Points : " + pts + " | x" + ps);

		if(!fin){
			if(!pause){
				if(!PVs.el && GUI.Button (new Rect (300,10,100,30 * Menu.mult),"Menu")){
					//Btn Click
					audio.PlayOneShot(btb);

					PVs.pause = true;
				}
			}
			else{
				if(GUI.Button (new Rect (300,10,140,30 * Menu.mult),"Valider")){
					Application.LoadLevel ("Menu");
				}

				if(GUI.Button(new Rect (300, 100 , 140 + (Menu.mult * 4), 30 * Menu.mult), "Annuler")){
					//Btn Click
					audio.PlayOneShot(btb);

					PVs.pause = false;
				}
			}
		}
	}
	
	public void  Update (){
		//Curs For : flash
		if(ft == 1){
			if(flash.color.a <= 1){
				var color = flash.color;
				color.a += 0.35f;
				flash.color = color;
			}
			else{
				PVs.ft = 2;
			}
		}
		if(ft == 2){
			if(flash.color.a >= 0){
				var color = flash.color;
				color.a -= 0.35f;
				flash.color = color;
			}
			else{
				PVs.ft = 0;
			}
		}

		//Pts pour la destruction
		if(pts >= pst + 1000){
			pst+=100;
		}

		//multi ulrich
		if(!fin & Menu.pers == "ulrich" & pts >= ptsx){
			ps++;
			ptsx+=1000;
		}

		if(Menu.m1 & pts >= 7500 & !fin){
			source.clip = fmusic;
			source.Play();
			PlayerPrefs.SetInt("ssdc",1);
			PVs.ped = false;
			// Setting fin stops this block and the other !fin checks from repeating.
			PVs.fin = true;
		}

		if(pts >= 7000 & !Ppos.smile){
			Ppos.smile = true;
		}


		if(pvsh > PVs.pvs){
			pvsh -= 1;
		}
		if(pvsb > PVs.pvsp){
			pvsb -= 1;
		}

		//fl
		if(!Menu.m1 & !fin & !PVs.pause & Menu.flu & PlayerPrefs.HasKey("ssfl") & Menu.pers == "odd" & Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began ||
		   Menu.m1 & !fin & !PVs.pause & Menu.flu & Menu.pers == "odd" & Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began){

			if(fln > 0 & okfl){
				print("fl");
				StartCoroutine(flus());
			}
		}

		// loose sets fin before its first yield, so it is started only once.
		if(PVs.pvs <= 0 & !fin){
			PVs.pvs = 0;
			StartCoroutine(loose());
		}

		if(fin & pvsb <= PVs.pvsp){
			// First moves the box down 10 per frame to y 100, then right 10 per frame to half the
			// screen width; the button position follows.
			if(posyl < 100){
				posyl += 10;
				bty = posyl;
			}
			else if(posl < Screen.width / 2){
				posl += 10;
				btx = posl;
			}else{

				//Sum
				if(!okp){
					// Snapshot taken once, so the count-up target ptss * ps stays fixed while pts
					// grows.
					ptss = pts;
					okp = true;
				}
				// Steps can overshoot the target. With ptss 3000 and ps 3 the target is 9000,
				// reached by twelve +500 steps. When ps is 10 to 19, both +500 and +10000 apply
				// each frame.
				if(pts < ptss * ps){

					if(pts >= 1000 & ps < 20){ //100%
						pts += 500;
					}
					if(pts < 1000){ //100%
						pts += 10;
					}
					if(pts >= 1000 & ps >= 10){ //1000%
						pts += 10000;
					}
					if(pts >= 1000 & ps >= 80){ //3000 +
						pts += 1000000;
					}

				}
				else{
					// btok makes the saving run once and also lets OnGUI show the end button.
					if(!btok){
						if(pts > PlayerPrefs.GetInt("bs")){
							PlayerPrefs.SetInt("bs",pts);
						}
						//Coins
						int coins;
						if(!Menu.m1){
							if(!PlayerPrefs.HasKey("coins")){
								// Integer division: 9000 points give 1800 coins.
								coins = pts / 5;
							}
							else{
								coins  = PlayerPrefs.GetInt("coins");
								coins += pts / 5;
							}
							
							PlayerPrefs.SetInt("coins", coins);
						}

						if(!Menu.m1){
							// Each higher tier also sets the lower tiers' keys if they are
							// missing, and any new unlock changes the button label.
							if(pts >= 7000 && pts < 14000 && !PlayerPrefs.HasKey("mnt")){
								nwd = "Nouveau Monde !";
								PlayerPrefs.SetInt("mnt",1);
							}

							if(pts >= 14000 && pts < 21000 && !PlayerPrefs.HasKey("banq")){
								nwd = "Nouveau Monde !";
								if(!PlayerPrefs.HasKey("mnt")){
									PlayerPrefs.SetInt("mnt",1);
								}
								PlayerPrefs.SetInt("banq",1);
							}

							if(pts >= 21000 && !PlayerPrefs.HasKey("foret")){
								nwd = "Nouveau Monde !";
								if(!PlayerPrefs.HasKey("mnt")){
									PlayerPrefs.SetInt("mnt",1);
								}
								if(!PlayerPrefs.HasKey("banq")){
									PlayerPrefs.SetInt("banq",1);
								}
								PlayerPrefs.SetInt("foret",1);
							}
						}
						btok = true;
					}
				}
			}
		}

		//Btn menu App
		if(app == 1){
			// Width 250 → 270 → 290 → 310 and height 30 → 60. Half of each growth step is
			// subtracted from the button position, so it grows around its centre. Shrinking goes
			// back to exactly 250 by 30, which is when the Menu load fires.
			if(scx < 300){
				scx += 20;
				btx -= 10;
			}
			if(scy < 60){
				scy += 10;
				bty -= 5;
			}
		}
		else if(app == 2){
			if(scx > 250){
				scx -= 20;
				btx += 10;
			}
			if(scy > 30){
				scy -= 10;
				bty += 5;
			}

			if(btre){
				if(scx <= 250 & scy <= 30){
					Application.LoadLevel ("Menu");
				}
			}
		}
	}

/// <summary>
/// okfl blocks new shots until this one's 1.5 s have passed and the count is lowered.
/// </summary>
public IEnumerator flus () {
	okfl = false;

	//SE
	audio.PlayOneShot(laserb);

	fl.particleSystem.renderer.enabled = true;
	fl.collider.enabled = true;
	yield return new WaitForSeconds (1.5f);
	fl.particleSystem.renderer.enabled = false;
	fl.collider.enabled = false;
	fln--;
	okfl = true;
}

/// <summary>
/// Launches the projectile from the character and then recharges. Odd's offsets (−5 then +5 in y)
/// cancel, and Ulrich's leave it 5 units lower, always 30 units ahead in z. The force magnitude is
/// 8000 + pst along −up. After 3 s it is re-parented and hidden, and okdc returns only 6 s later.
/// </summary>
public IEnumerator dcus () {
		audio.PlayOneShot(laserb);

		dc.renderer.enabled = true;
		dc.collider.enabled = true;

		// Parent and local position are saved so the projectile can be put back after its
		// unparented flight.
		var par = dc.parent;
		var dpos = dc.localPosition;

		//X - Z
		if(Menu.pers == "odd"){//Odd
			dc.position = odd.position;
			var lowered = dc.position;
			lowered.y -= 5;
			dc.position = lowered;
		}
		else{
			dc.position = ulrich.position;
			var lowered = dc.position;
			lowered.y -= 10;
			dc.position = lowered;
		}


		dc.parent = null;
		
		var ahead = dc.position;
		ahead.z += 30;
		dc.position = ahead;
		
		var raised = dc.position;
		raised.y += 5;
		dc.position = raised;

		//Add rb
		dc.rigidbody.isKinematic = false;
		dc.rigidbody.AddForce(dc.up * (-8000 - pst));
		yield return new WaitForSeconds (3);

		dc.parent = par;
		dc.localPosition = dpos;
		dc.rigidbody.isKinematic = true;
		
		dc.renderer.enabled = false;
		dc.collider.enabled = false;
		dn--;
		
		yield return new WaitForSeconds (6);
		okdc = true;
}

/// <summary>
/// The added Rigidbody lets physics move the character; only Odd gets a push. ped is set at once
/// for Odd and after 1.5 s for Ulrich.
/// </summary>
public IEnumerator loose (){
	source.clip = fmusic;
	source.Play();

	if(Menu.pers == "odd"){
		odd.gameObject.AddComponent(typeof(Rigidbody));
		odd.rigidbody.AddForce(odd.forward * 1000);
		odd.collider.enabled = true;
	}
	else{
		ulrich.gameObject.AddComponent(typeof(Rigidbody));
		ulrich.collider.enabled = true;
	}

	PVs.fin = true;

	if(Menu.pers == "ulrich"){
		yield return new WaitForSeconds (1.5f);
	}
	PVs.ped = true;
}
}
