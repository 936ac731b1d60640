// The start: it plays the Unity engine's part and no more. It builds the objects that the game's
// scene would hold, calls Awake, then reads one command a line from standard input ("tap NAME",
// "tap X Y" for a field cell, or an empty line), runs frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// Holds the built scene in static fields, so Build must run before Run, Screen or Grid, and
/// Engine.Awake after Build so the behaviours find their fields filled.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Ten frames of DeltaTime make one second of game time a command, so in arcade mode each
	/// command takes 1.0 from the field's limit; a tap goes only into the first frame.
	/// </summary>
	public const int Frames = 10;
	public const float DeltaTime = 0.1f;
	public static maincontrolgame control;
	public static match3 field;
	/// <summary>
	/// Kept inactive, so its children, the ball, stone, bomb and music prefabs, are neither
	/// updated, tapped nor listed, while Instantiate's copies start active with no parent.
	/// </summary>
	static GameObject prefabs;

	static GameObject Make(string name, GameObject parent, bool text = false, bool tap = false)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		// Each object has a place of its own, away from the field's cells 0 to 7.
		go.transform.position = new Vector3(10 + GameObject.all.Count, 10, 0);
		go.AddComponent<SpriteRenderer>();
		if(text)
		{
			go.AddComponent<TextMeshPro>();
		}
		if(tap)
		{
			go.AddComponent<BoxCollider2D>();
		}
		return go;
	}

	// One object an index, under the screen that the index's digit in where names.
	static GameObject[] Make(string name, string where, bool text = false, bool tap = false)
	{
		// Each character of where makes one object, named name plus its index: a digit picks that
		// entry of typeGames as parent and 'p' picks ObjAll[24]. So "0022" gives NAME0 and NAME1
		// under typeGames[0] and NAME2 and NAME3 under typeGames[2]; ObjAll must exist before a
		// where holding 'p'.
		return where.Select((s, i) => Make(name + i, s == 'p' ? control.ObjAll[24] : control.typeGames[s - '0'], text, tap)).ToArray();
	}

	static void Animate(GameObject go, string defaultClip, params (string name, Action clip)[] clips)
	{
		// The default clip runs each time the object turns active in the hierarchy; with a null
		// default nothing runs until a clip is played by name.
		Animator animator = go.AddComponent<Animator>();
		animator.defaultClip = defaultClip;
		foreach(var c in clips)
		{
			animator.clips[c.name] = c.clip;
		}
	}

	static void Scale(GameObject go, float z)
	{
		// Scale 0 collapses all three axes; any other value keeps x and y at 1 and sets only z, so
		// Scale(go, 2) gives (1, 1, 2).
		go.transform.localScale = new Vector3(z == 0 ? 0 : 1, z == 0 ? 0 : 1, z);
	}

	// A menu shows at full scale and closes to scale 0.
	static void MenuClips(GameObject go)
	{
		Animate(go, "menushow", ("menushow", () => Scale(go, 1)), ("menuclose", () => Scale(go, 0)));
	}

	public static maincontrolgame Build()
	{
		GameObject.all.Clear();
		prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		GameObject main = new GameObject("main");
		control = main.AddComponent<maincontrolgame>();
		main.AddComponent<Highscore>();
		control.typegames = 7;
		control.typeGames = Enumerable.Range(0, 9).Select(i => Make("typeGames" + i, (GameObject)null)).ToArray();
		GameObject[] screen = control.typeGames;

		control.stext = Make("stext", "0022444446883333333", true);
		control.stopAnimator = Make("stopAnimator", "0000");
		foreach(GameObject go in control.stopAnimator)
		{
			go.AddComponent<Animator>();
		}
		control.ButtonControl = Make("ButtonControl", "123333333346777783", false, true);
		control.ButtonSprite = Enumerable.Range(0, 8).Select(i => new Sprite { name = "ButtonSprite" + i }).ToArray();
		control.ObjAll = Make("ObjAll", "00002000200020000034445555555555578333");
		foreach(int i in new[] { 2, 7, 9, 17 })
		{
			control.ObjAll[i].AddComponent<TextMeshPro>();
		}
		// Colliders make these objects hits for Physics2D.Raycast and names in the "tap:" line.
		foreach(int i in new[] { 3, 13, 14, 15, 16, 25, 26, 30, 31 })
		{
			control.ObjAll[i].AddComponent<BoxCollider2D>();
		}
		foreach(int i in new[] { 25, 26, 27, 28, 29 })
		{
			control.ObjAll[i].transform.parent = control.ObjAll[24].transform;
		}
		control.ObjAll[33].transform.parent = control.ButtonControl[12].transform;
		foreach(int i in new[] { 35, 36, 37 })
		{
			Make("lock", control.ObjAll[i]);
			Make("imageb", control.ObjAll[i]);
		}
		control.TextShop = Make("TextShop", "333333333333333ppp777pp", true);
		control.ObjShop = Make("ObjShop", "3");
		control.ObjPatch = Make("ObjPatch", new string('5', 33), false, true);
		foreach(GameObject patch in control.ObjPatch)
		{
			// "ObjPatch" is eight characters, so Substring(8) leaves the index: ObjPatch12 is
			// labelled 13.
			Make("textlevel", patch, true).GetComponent<TextMeshPro>().text = (int.Parse(patch.name.Substring(8)) + 1).ToString();
			GameObject stars = Make("allstar", patch);
			for(int s = 1; s <= 3; s++)
			{
				Make("star" + s, stars);
			}
		}
		control.Sound = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "Sound" + i }).ToArray();
		// Under the inactive prefabs root, so only active copies of these reach the "music:" line.
		control.gMusic = Enumerable.Range(0, 7).Select(i => Make("gMusic" + i, prefabs)).ToArray();
		foreach(GameObject go in control.gMusic)
		{
			go.AddComponent<AudioSource>();
		}
		control.ShopCost = new[] { 40, 30, 15, 15, 15, 15, 50, 100, 150 };

		GameObject backfon = Make("backfon", screen[1]);
		Animate(screen[1], "menushow", ("menushow", () => backfon.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1)),
			("menuclose", () => backfon.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0)));
		Make("menu", screen[5]);
		MenuClips(screen[7]);
		MenuClips(control.ObjAll[24]);
		// ObjAll 19 to 21 have no default clip: svstart hides them at scale 0 and sv1 shows them
		// at (1, 1, 2).
		foreach(GameObject star in control.ObjAll.Skip(19).Take(3))
		{
			Animate(star, null, ("svstart", () => Scale(star, 0)), ("sv1", () => Scale(star, 2)));
		}

		// The field: its parts are the ones that the intro highlights.
		field = screen[0].AddComponent<match3>();
		field.control = control;
		// Instantiate copies each prefab's BoxCollider2D, so the field's copies can be tapped;
		// prefab i is the one placed for colour code i.
		field.Ball = Enumerable.Range(0, 8).Select(i => Make("Ball" + i, prefabs, false, true)).ToArray();
		field.Stone = Make("Stone", prefabs, false, true);
		field.Bomb = Make("Bomb", prefabs, false, true);
		GameObject[] all = control.ObjAll;
		// ButtonItem, TextItem and Global.item_game share the index i, and item i clears the balls
		// of colour code i.
		field.ButtonItem = new[] { all[14], all[15], all[16], all[3] };
		field.TextItem = Make("TextItem", "0000", true);
		field.ButtonMenu = all[13];
		field.TextInfo = new[] { all[7], all[17], all[2], all[9] };
		return control;
	}

	// Runs one command, then prints the screen.
	public static string Run(string command)
	{
		// Empty entries are dropped, so an empty line has no words and only runs frames.
		string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector3? tap = null;
		if(word.Length == 3 && word[0] == "tap")
		{
			tap = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
		}
		if(word.Length == 2 && word[0] == "tap")
		{
			GameObject go = GameObject.all.FirstOrDefault(g => g.name == word[1] && g.activeInHierarchy);
			// An unknown or hidden name taps (-100, -100), where nothing lies, so the frames run
			// with a release that hits nothing.
			tap = go ? go.transform.position : new Vector3(-100, -100, 0);
		}
		for(int i = 0; i < Frames; i++)
		{
			Engine.Frame(DeltaTime, i == 0 ? tap : null);
		}
		return Screen();
	}

	static string Screen()
	{
		IEnumerable<GameObject> shown = GameObject.all.Where(g => g.activeInHierarchy);
		string text = "screen " + control.typegames + "\n";
		text += "texts: " + string.Join(" | ", shown.Select(g => g.GetComponent<TextMeshPro>()?.text).Where(t => !string.IsNullOrEmpty(t))) + "\n";
		// Copies are left out so the field's cells show in the grid rather than as names.
		text += "tap: " + string.Join(" ", shown.Where(g => g.GetComponent<BoxCollider2D>() != null && !g.name.EndsWith("(Clone)")).Select(g => g.name)) + "\n";
		text += "music: " + string.Join(" ", shown.Where(g => g.GetComponent<AudioSource>() != null).Select(g => g.name)) + "\n";
		text += "sounds: " + string.Join(" ", AudioSource.played) + "\n";
		AudioSource.played.Clear();
		if(Social.shown)
		{
			text += "leaderboard: " + string.Join(" ", Social.scores) + "\n";
			Social.shown = false;
		}
		char[][] grid = Grid();
		if(grid != null)
		{
			for(int y = 7; y >= 0; y--)
			{
				text += y + " " + string.Join(" ", grid[y]) + "\n";
			}
			text += "  0 1 2 3 4 5 6 7\n";
		}
		return text;
	}

	// The field by cells, [y][x]: a ball by its colour's letter, # a stone, * a bomb.
	public static char[][] Grid()
	{
		// The field's cells are its active copies; with none, as before a level or after
		// ClearZonaBalls, no grid is printed.
		List<GameObject> balls = GameObject.all.Where(g => g.activeInHierarchy && g.name.EndsWith("(Clone)") && g.transform.parent == field.transform).ToList();
		if(balls.Count == 0)
		{
			return null;
		}
		char[][] grid = Enumerable.Range(0, 8).Select(y => new string('.', 8).ToCharArray()).ToArray();
		foreach(GameObject g in balls)
		{
			// Positions are whole cell numbers, and character 4 of a ball copy's name is its
			// colour digit: Ball3(Clone) takes "RGBYPOCW"[3], which is Y.
			grid[(int)g.transform.position.y][(int)g.transform.position.x] = g.name.StartsWith("Ball") ? "RGBYPOCW"[g.name[4] - '0'] : (g.name.StartsWith("Stone") ? '#' : '*');
		}
		return grid;
	}

	public static void Main()
	{
		// Awake runs on every behaviour, active or not, once the scene exists.
		Build();
		Engine.Awake();
		Console.Write(Run(""));
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.Write(Run(line));
		}
	}
}
