// The start: does the host's part and no more. It builds the game scene as the inspector would wire
// it (art is blank placeholders), takes the menu's choices as arguments NAME=VALUE and commands on
// standard input, one a line, and runs frames of the stand-in engine.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds what the last Build made, so that Run and the tests reach the same scene; Build must come
/// before any Run.
/// </summary>
public static class Host {

	/// <summary>
	/// The PVs component on the object named Game; each Build replaces it.
	/// </summary>
	public static PVs game;
	/// <summary>
	/// The Player object's collider, which the enter command passes as the other collider.
	/// </summary>
	public static Collider player;

	public static void Main (string[] args){
		Build(args);
		string line;
		// Reading stops at end of input or once Run returns false after a level load, so later
		// lines are never read.
		while((line = Console.ReadLine()) != null && Run(line)){}
	}

	/// <summary>A fresh scene, PlayerPrefs and Menu; a Menu field gets its argument, any other name
	/// is stored in PlayerPrefs as an int.</summary>
	public static void Build (params string[] args){
		// Reset must come first: each new GameObject adds itself to Engine.objects, so the scene
		// below lands in an emptied list.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		// Menu's statics outlive a Build, so they go back to their declared defaults before the
		// arguments apply.
		Menu.ws = Menu.pers = null;
		Menu.bcu = Menu.m1 = Menu.flu = false;
		Menu.mult = 1;
		foreach(var arg in args){
			// Only the first = splits. For example, "pers=odd" sets Menu.pers to "odd", while
			// "ssbc=2" names no Menu field and is stored as ssbc = 2. "ssbc=x" throws
			// FormatException from int.Parse, and an argument without = throws
			// IndexOutOfRangeException at pair[1].
			var pair = arg.Split('=', 2);
			if(!Set(typeof(Menu), pair[0], pair[1])) PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		}

		// AddComponent queues every MonoBehaviour in Engine.fresh, so PVs gets Awake and Start
		// only on the first frame, after Build has filled all the fields below.
		game = Make("Game", null, 0, typeof(PVs), typeof(AudioSource)).GetComponent<PVs>();
		game.bar = new Texture2D(100, 20) { name = "bar" };
		// Music goes to the AudioSource on its own Music object, not to the one added to Game.
		game.source = Make("Music", null, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		game.fmusic = new AudioClip { name = "fmusic" };
		game.laserb = new AudioClip { name = "laserb" };
		game.btb = new AudioClip { name = "btb" };
		game.normal = new GUISkin { name = "normal" };
		game.x2 = new GUISkin { name = "x2" };
		game.flash = Make("Flash", null, 0, typeof(GUITexture)).GetComponent<GUITexture>();

		var body = Make("Player", null, 0, typeof(Collider));
		body.tag = "Player";
		player = body.GetComponent<Collider>();
		game.ulrich = Make("ulrich", body.transform, 0, typeof(Collider)).transform;
		game.odd = Make("odd", body.transform, 0, typeof(Collider)).transform;
		// Children are placed relative to Player; fl sits 2 ahead on z.
		game.fl = Make("fl", body.transform, 2, typeof(ParticleSystem), typeof(Renderer), typeof(Collider)).transform;
		var bomb = Make("dc", body.transform, 0, typeof(Renderer), typeof(Collider), typeof(Rigidbody));
		// The bomb starts hidden, unable to collide, and kinematic.
		bomb.GetComponent<Renderer>().enabled = bomb.GetComponent<Collider>().enabled = false;
		bomb.GetComponent<Rigidbody>().isKinematic = true;
		game.dc = bomb.transform;

		var trigger1 = Platform("Cube1", 0, "1");
		var trigger2 = Platform("Cube2", 108, "2");
		// A trigger's parent is its cube, so Trigger1 points at Cube2 and Trigger2 at Cube1; both
		// platforms must exist before either link is set.
		trigger1.otr = trigger2.transform.parent;
		trigger2.otr = trigger1.transform.parent;

		Make("Camera", null, 0, typeof(Camera), typeof(SkyWS));
		var ground = Make("Ground", null, 0, typeof(Renderer), typeof(WS)).GetComponent<WS>();
		ground.mnt = new Material { name = "mnt" };
		ground.desert = new Material { name = "desert" };
		ground.banq = new Material { name = "banq" };
		ground.foret = new Material { name = "foret" };
	}

	/// <summary>Carries out one command; false once a level is loaded.</summary>
	public static bool Run (string line){
		var words = line.Split(' ', 2);
		var rest = words.Length > 1 ? words[1] : "";
		try{
			switch(words[0]){
				case "frames":
					// The level check runs after every frame. If "frames 10" loads a level on
					// frame 3, the host prints it and every PlayerPrefs key in sorted order, then
					// returns false and skips the other 7 frames.
					for(int i = int.Parse(rest); i > 0; i--){
						Engine.Frame();
						if(Application.loadedLevelName != null){
							Console.WriteLine("level " + Application.loadedLevelName);
							foreach(var key in PlayerPrefs.keys) Console.WriteLine(key.Key + "=" + key.Value);
							return false;
						}
					}
					break;
				// Engine.Frame turns this into one touch and clears it, so it lasts a single
				// frame; click is cleared after OnGUI, while hold stays until release.
				case "touch": Engine.touch = true; break;
				case "click": Engine.click = rest; break;
				case "hold": Engine.hold = rest; break;
				case "release": Engine.hold = null; break;
				case "enter": Engine.Enter(player, rest); break;
				case "show": Show(); break;
				case "set":
					var pair = rest.Split(' ', 2);
					// A set with no value, or with a name that isn't a public static PVs field, is
					// reported as unknown.
					if(pair.Length < 2 || !Set(typeof(PVs), pair[0], pair[1])) goto default;
					break;
				default: Console.WriteLine("unknown: " + line); break;
			}
		}
		catch(FormatException){
			Console.WriteLine("unknown: " + line);
		}
		return true;
	}

	private static bool Set (Type type, string name, string value){
		var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
		// Convert.ChangeType turns the text into the field's type, so "true" becomes a bool and
		// "2" an int; a missing field leaves everything unchanged.
		field?.SetValue(null, Convert.ChangeType(value, field.FieldType));
		return field != null;
	}

	public static GameObject Make (string name, Transform parent, float z, params Type[] parts){
		var made = new GameObject(name);
		// The parent is set before localPosition, so z is relative to the parent.
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(0, 0, z);
		foreach(var part in parts) made.AddComponent(part);
		return made;
	}

	/// <summary>A platform at z, with a trigger child holding Plats and one pickup child.</summary>
	private static Plats Platform (string name, float z, string n){
		// The pickup and trigger sit at local 0, so their world z equals the platform's z.
		var cube = Make(name, null, z, typeof(Renderer)).transform;
		var pickup = Make("Pickup" + n, cube, 0, typeof(Ppos), typeof(Rotate), typeof(Renderer), typeof(AudioSource));
		pickup.GetComponent<Ppos>().sound = new AudioClip { name = "sound" };
		return Make("Trigger" + n, cube, 0, typeof(Plats), typeof(Collider)).GetComponent<Plats>();
	}

	/// <summary>What the last frame drew, with the skin, then each live object and its components.</summary>
	private static void Show (){
		Console.WriteLine("skin " + GUI.skin?.name);
		foreach(var d in Engine.drawn) Console.WriteLine("  " + d.kind + " \"" + d.text + "\" " + d.rect);
		// Components print in the order they were added, so Transform comes first.
		foreach(var o in Engine.objects) Console.WriteLine(o.name + ": " + string.Join(", ", o.components.Select(State)));
	}

	private static string State (Component c){
		// The first matching case wins; an AudioSource lists its played clips, and a null clip
		// shows as an empty name.
		return c switch {
			Transform t => "at " + t.position + " angles " + t.eulerAngles,
			Renderer r => "renderer " + (r.enabled ? "on " : "off ") + r.material?.name,
			Collider k => "collider " + (k.enabled ? "on" : "off"),
			Rigidbody b => "rigidbody force " + b.force + (b.isKinematic ? " kinematic" : ""),
			Camera m => "camera " + m.backgroundColor,
			GUITexture g => "flash alpha " + g.color.a,
			AudioSource s => "played [" + string.Join(" ", s.played.Select(p => p?.name)) + "]",
			_ => c.GetType().Name
		};
	}
}
