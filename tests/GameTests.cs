/*
 * Drives the game scene through text commands and checks the screens, texts, sounds and saved
 * progress it reports. The constructor gives each test zeroed Global fields, a fresh prefs file
 * and an English locale. Tests then act only through Run, which returns the screen code: 7 start
 * menu, 2 intro, 5 map, 0 playing, 1 in-game menu, 3 shop, 4 won, 6 lost, 8 gift, as the asserts
 * use them. Field tests read the board as rows of characters, with '#' for stones and '*' for
 * bombs, search it with Find and Lines, and play moves with Swap. Tests run one at a time because
 * they share this static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays example/'s scene by taps, as the start command does.
public class GameTests
{
	/// <summary>
	/// One candidate swap of cell (x, y) with its right or lower neighbour (x2, y2); mark[x, y]
	/// holds the cells that stand in a line of three once the swap is made.
	/// </summary>
	class Move
	{
		public int x, y, x2, y2;
		public bool[,] mark;
	}

	/// <summary>
	/// Set by each Start; its typegames field is the screen code that Run returns.
	/// </summary>
	maincontrolgame control;
	/// <summary>
	/// Text printed by the last Run, which asserts search for entries such as "music: " or "texts:
	/// ".
	/// </summary>
	string output;

	public GameTests()
	{
		// Static state is cleared before Start so the build reads zeroed fields, and the temp
		// prefs file keeps one test's saves away from the next.
		Reset();
		Social.scores.Clear();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		PlayerPrefs.path = Path.GetTempFileName();
		Start();
	}

	// Global's state as a new process has it before progress is loaded: the music on, all else 0.
	static void Reset()
	{
		foreach(FieldInfo f in typeof(Global).GetFields().Where(f => f.FieldType != typeof(string[])))
		{
			// An int[] of length 3 becomes a new zeroed int[3], so array lengths survive. string[]
			// fields are skipped, which keeps the dialog texts the tests compare against.
			f.SetValue(null, f.GetValue(null) is int[] a ? new int[a.Length] : Activator.CreateInstance(f.FieldType));
		}
		Global.music_onoff = true;
	}

	void Start()
	{
		// Calling Start again within a test restarts the game under the current LANG and prefs;
		// the empty Run leaves the first screen in output.
		control = Scene.Build();
		Engine.Awake();
		Run("");
	}

	int Run(string command)
	{
		// Even an empty command advances the game, which is how the timer tests let time pass.
		output = Scene.Run(command);
		return control.typegames;
	}

	int Tap(string name) => Run("tap " + name);
	string Text(GameObject go) => go.GetComponent<TextMeshPro>().text;
	GameObject[] All => control.ObjAll;
	/// <summary>
	/// Single throws unless exactly one active object has an AudioSource, so two tracks playing at
	/// once fail the test.
	/// </summary>
	GameObject Music => GameObject.all.Single(g => g.activeInHierarchy && g.GetComponent<AudioSource>() != null);

	/// <summary>
	/// The field clone at that position; Single throws when no clone or more than one sits there.
	/// </summary>
	GameObject Cell(int x, int y) => GameObject.all.Single(g => g.transform.parent == Scene.field.transform
		&& g.name.EndsWith("(Clone)") && g.transform.position.x == x && g.transform.position.y == y);

	// A new player starts logic (14) or arcade (15) and taps through the intro into level 0.
	void Level0(int mode = 14)
	{
		// The first tap shows intro step 1, eight taps step through the rest, and the ninth starts
		// level 0.
		Tap("ButtonControl" + mode);
		for(int i = 0; i < 9; i++)
		{
			Tap("ButtonControl1");
		}
	}

	int ToMap(int open = 2)
	{
		// A stored level_open sends the logic button to the map instead of the intro; with
		// ToMap(3), ObjPatch3 stays locked.
		PlayerPrefs.SetInt("level_open", open);
		return Tap("ButtonControl14");
	}

	// Starts the level from the map again until its field offers a swap that passes the check.
	Move Prepare(int level, Func<char[][], bool[,], bool> check)
	{
		// Each pass rebuilds the scene, opens 33 levels, picks the level and taps Play. A field
		// that fails the check just leads to another start, and 50 failed starts end the test.
		for(int i = 0; i < 50; i++)
		{
			Start();
			ToMap(33);
			Tap("ObjPatch" + level);
			Tap("ObjAll26");
			Move move = Find(check);
			if(move != null)
			{
				return move;
			}
		}
		throw new Exception("no field of level " + level + " offers that swap");
	}

	static bool[,] Lines(char[][] g)
	{
		// Stored as mark[x, y] while the grid is g[y][x]. d = 0 checks the run to the right and d
		// = 1 the run below, so a row "AAAB" marks x = 0..2. A run of four is covered by two
		// overlapping triples; stones and bombs never start a run.
		bool[,] mark = new bool[8, 8];
		for(int x = 0; x < 8; x++)
		{
			for(int y = 0; y < 8; y++)
			{
				for(int d = 0; d < 2; d++)
				{
					char c = g[y][x];
					int dx = 1 - d, dy = d;
					if(c != '#' && c != '*' && x + 2 * dx < 8 && y + 2 * dy < 8 && g[y + dy][x + dx] == c && g[y + 2 * dy][x + 2 * dx] == c)
					{
						mark[x, y] = mark[x + dx, y + dy] = mark[x + 2 * dx, y + 2 * dy] = true;
					}
				}
			}
		}
		return mark;
	}

	static bool Any(bool[,] mark) => mark.Cast<bool>().Any(b => b);

	// The first swap of two neighbouring balls of other colours whose lines pass the check.
	static Move Find(Func<char[][], bool[,], bool> check)
	{
		char[][] g = Scene.Grid();
		for(int i = 0; i < 128; i++)
		{
			// i covers 64 cells in two directions: x = i / 16, y = i / 2 % 8, even i pairs with
			// the right neighbour and odd i with the one below. For example, i = 37 gives (2, 2)
			// with (2, 3).
			Move m = new Move { x = i / 16, y = i / 2 % 8, x2 = i / 16 + 1 - i % 2, y2 = i / 2 % 8 + i % 2 };
			// Pairs past the edge, pairs with a stone or bomb, and pairs of one colour are
			// skipped.
			if(m.x2 > 7 || m.y2 > 7 || "#*".Contains(g[m.y][m.x]) || "#*".Contains(g[m.y2][m.x2]) || g[m.y][m.x] == g[m.y2][m.x2])
			{
				continue;
			}
			// The swap is made on copied rows, so g stays as read and check sees the swapped
			// board.
			char[][] h = g.Select(r => (char[])r.Clone()).ToArray();
			(h[m.y][m.x], h[m.y2][m.x2]) = (h[m.y2][m.x2], h[m.y][m.x]);
			m.mark = Lines(h);
			if(check(h, m.mark))
			{
				return m;
			}
		}
		return null;
	}

	int Swap(Move m)
	{
		Run($"tap {m.x} {m.y}");
		// The screen code after the second tap shows where the move led.
		return Run($"tap {m.x2} {m.y2}");
	}

	/// <summary>
	/// With line false this plays a swap that makes no line, which the game undoes but still counts
	/// as a move.
	/// </summary>
	int Swap(bool line) => Swap(Find((g, mark) => Any(mark) == line));

	void Win()
	{
		// Lines keep being made while the level is played; the move that ends it changes the code
		// and stops the loop.
		while(Swap(true) == 0)
		{
		}
		Assert.Equal(4, control.typegames);
	}

	[Fact]
	public void StartMenuSpeaksTheSystemLanguage()
	{
		Assert.Equal(7, control.typegames);
		Assert.Contains("texts: Logic | Arcade | Play\n", output);
		// A ru locale gives Russian texts, and ja, which has no texts of its own here, falls back
		// to English.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		Start();
		Assert.Contains("texts: Логика | Аркада | Играть\n", output);
		Assert.Equal(Global.dialog_help[0], Text(control.stext[0]));
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Start();
		Assert.Contains("texts: Logic | Arcade | Play\n", output);
	}

	[Fact]
	public void MusicSwitchesOffAndOnInMenuAndMap()
	{
		Assert.Contains("music: gMusic4\n", output);
		// ButtonControl12 in the menu and ObjAll30 on the map each toggle the music; the map plays
		// gMusic2 in place of gMusic4.
		Tap("ButtonControl12");
		Assert.Contains("music: \n", output);
		Assert.Same(control.ButtonSprite[3], All[33].GetComponent<SpriteRenderer>().sprite);
		Tap("ButtonControl12");
		Assert.Contains("music: gMusic4\n", output);
		ToMap();
		Assert.Contains("music: gMusic2\n", output);
		Tap("ObjAll30");
		Assert.Contains("music: \n", output);
		Assert.False(All[32].activeSelf);
		Tap("ObjAll30");
		Assert.Contains("music: gMusic2\n", output);
	}

	[Fact]
	public void AskingAgainForThePlayingTrackLeavesItRunning()
	{
		control.setMusic(1);
		control.setMusic(2);
		GameObject music = Music;
		control.setMusic(2);
		Assert.Same(music, Music);
	}

	[Fact]
	public void LeaderboardOpensFromMenuAndMap()
	{
		Tap("ButtonControl13");
		Assert.Contains("leaderboard:", output);
		ToMap();
		// The leaderboard entry appears only in the output of the command that opened it.
		Assert.DoesNotContain("leaderboard:", output);
		Tap("ObjAll31");
		Assert.Contains("leaderboard:", output);
	}

	[Fact]
	public void NewPlayerGoesToTheIntroOthersToTheMap()
	{
		Assert.Equal(2, Tap("ButtonControl15"));
		// Arcade sets select_arcadelogicgame to 1 and logic sets it to 0.
		Assert.Equal(1, Global.select_arcadelogicgame);
		Start();
		Assert.Equal(5, ToMap());
		Assert.Equal(0, Global.select_arcadelogicgame);
	}

	[Fact]
	public void IntroExplainsNineStepsThenPlaysLevel0()
	{
		Tap("ButtonControl14");
		Assert.Equal(Global.dialog_cat_saimon[1], Text(control.stext[3]));
		string[][] lines = { Global.dialog_cat_saimon2, Global.dialog_cat_saimon3, Global.dialog_cat_saimon4, Global.dialog_cat_saimon5,
			Global.dialog_cat_saimon6, Global.dialog_cat_saimon7, Global.dialog_cat_saimon8, Global.dialog_cat_saimon9 };
		foreach(string[] line in lines)
		{
			Assert.Equal(2, Tap("ButtonControl1"));
			Assert.Equal(line[1], Text(control.stext[3]));
		}
		Assert.Equal(0, Tap("ButtonControl1"));
		// Level 0 starts with a goal of 5 in All[17] and 20 moves in All[2].
		Assert.Equal("5", Text(All[17]));
		Assert.Equal("20", Text(All[2]));
		Assert.Contains("\n  0 1 2 3 4 5 6 7\n", output);
	}

	[Fact]
	public void MapShowsStarsAndRecordsAndPlaysTheChosenLevel()
	{
		PlayerPrefs.SetInt("num_star_level0", 2);
		PlayerPrefs.SetInt("num_score_level1", 70);
		ToMap(3);
		Transform stars = control.ObjPatch[0].transform.Find("allstar");
		// The two stars earned are opaque at alpha 1 and the third is dimmed to 0.2.
		Assert.Equal(1f, stars.Find("star2").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(0.2f, stars.Find("star3").GetComponent<SpriteRenderer>().color.a);
		Assert.False(control.ObjPatch[3].transform.Find("allstar").gameObject.activeSelf);
		Tap("ObjPatch3");
		Assert.False(All[24].activeSelf);
		Tap("ObjPatch1");
		// The panel numbers levels from 1, so ObjPatch1 reads "Level 2" and shows its stored
		// record of 70.
		Assert.Contains("texts: Record | 70 | Level 2 | Map | Play", output);
		Tap("ObjAll25");
		Assert.False(All[24].activeSelf);
		Tap("ObjPatch1");
		Assert.Equal(0, Tap("ObjAll26"));
		Assert.Equal("10", Text(All[17]));
	}

	[Fact]
	public void WonLevelKeepsStarsAndRecordUnlocksTheNextAndGoesToTheShop()
	{
		Level0();
		Win();
		Assert.Equal(3, Global.num_star_level[0]);
		Assert.Equal(2, All[21].transform.localScale.z);
		Assert.Contains("New record!", output);
		int score = Global.num_score;
		// Going to the shop opens the next level and saves the score; the map button then submits
		// it to Social exactly once.
		Assert.Equal(3, Tap("ButtonControl10"));
		Assert.Equal(2, Global.open_level);
		Assert.Equal(1, Global.select_level);
		Assert.Contains("score=" + score, File.ReadAllText(PlayerPrefs.path));
		Assert.Equal(5, Tap("ButtonControl9"));
		Assert.Equal(score, Social.scores.Single());
	}

	[Fact]
	public void LostLevelRestoresLivesTakesItemsAndGoesToTheShop()
	{
		PlayerPrefs.SetInt("cat_life", 0);
		PlayerPrefs.SetInt("item_game1", 2);
		Level0();
		for(int i = 0; i < 20; i++)
		{
			Swap(false);
		}
		Assert.Equal(6, control.typegames);
		Assert.Contains("Defeat", output);
		// Defeat refills lives to 3 and removes every item.
		Assert.Equal(3, Global.cat_life);
		Assert.Equal(0, Global.item_game.Sum());
		Assert.Equal(3, Tap("ButtonControl11"));
	}

	[Fact]
	public void InGameMenuStopsTheClockAndClosesBackToTheSameField()
	{
		Level0(15);
		char[][] field = Scene.Grid();
		Assert.Equal(1, Tap("ObjAll13"));
		int seconds = int.Parse(Text(All[2]));
		Run("");
		Run("");
		// The two empty runs while the menu is open leave the timer alone, so only the closing
		// tap's run takes a second.
		Assert.Equal(0, Tap("ButtonControl0"));
		Assert.Equal(field, Scene.Grid());
		Assert.Equal(seconds - 1, int.Parse(Text(All[2])));
	}

	[Fact]
	public void BonusLevelOpensTheGiftAndReturnsToItsField()
	{
		ToMap(6);
		Tap("ObjPatch5");
		Assert.Equal(8, Tap("ObjAll26"));
		Assert.InRange(Global.item_game.Sum(), 3, 5);
		Assert.Contains("A gift!", output);
		char[][] field = Scene.Grid();
		Assert.Equal(0, Tap("ButtonControl16"));
		Assert.Equal(0, Run(""));
		Assert.Equal(field, Scene.Grid());
	}

	[Fact]
	public void ShopSellsForItsPricesWithinTheirLimits()
	{
		Level0();
		Win();
		Global.num_monet = 100;
		Tap("ButtonControl10");
		Tap("ButtonControl3");
		Assert.Equal(3, Global.cat_life);
		// Entry buttons only select, which is why cat_life stays 3 until ButtonControl8 buys.
		Tap("ButtonControl8");
		Assert.Equal(4, Global.cat_life);
		Assert.Equal("70", Text(control.TextShop[14]));
		Global.cat_reaction = 10;
		Tap("ButtonControl2");
		Tap("ButtonControl8");
		// At cat_reaction 10 a further purchase leaves the value unchanged.
		Assert.Equal(10, Global.cat_reaction);
		Assert.Contains("sounds: Sound3", output);
		Global.num_monet = 10;
		Tap("ButtonControl4");
		Tap("ButtonControl4");
		Assert.Equal(0, Global.item_game[0]);
		Global.num_monet = 1000;
		Tap("ButtonControl17");
		Tap("ButtonControl17");
		Assert.Equal(1, Global.upgrade_bomb);
		Tap("ButtonControl8");
		Tap("ButtonControl8");
		Tap("ButtonControl8");
		Assert.Equal(3, Global.upgrade_bomb);
		// The three purchases take the bomb level from 1 to 3 for 300 of the 1000 coins.
		Assert.Equal(700, Global.num_monet);
		Assert.True(All[37].transform.Find("imageb").gameObject.activeSelf);
		Assert.Equal(5, Tap("ButtonControl9"));
		Assert.Contains("upgrade_bomb=3", File.ReadAllText(PlayerPrefs.path));
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Level0();
		Win();
		Tap("ButtonControl10");
		int total = Global.score_all_game;
		string copy = Path.GetTempFileName();
		File.Copy(PlayerPrefs.path, copy, true);
		// Resetting the fields and loading a copy of the saved file imitate a new process.
		Reset();
		PlayerPrefs.path = copy;
		Start();
		Assert.Equal(5, Tap("ButtonControl14"));
		Assert.Equal(total, Global.score_all_game);
		Assert.Equal(1f, control.ObjPatch[0].transform.Find("allstar").Find("star3").GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void LineClearsAndWhatFollowsClearsInTurn()
	{
		Move m = Prepare(2, (g, mark) => Any(mark));
		// After the swap, each swapped cell holds the ball from its partner cell, so Before maps
		// each marked cell to the object that will be cleared there.
		GameObject Before(int x, int y) => x == m.x && y == m.y ? Cell(m.x2, m.y2) : (x == m.x2 && y == m.y2 ? Cell(m.x, m.y) : Cell(x, y));
		GameObject[] cleared = Enumerable.Range(0, 64).Where(i => m.mark[i / 8, i % 8]).Select(i => Before(i / 8, i % 8)).ToArray();
		int screen = Swap(m);
		Assert.All(cleared, b => Assert.False(b));
		// Each cleared ball is worth at least 10 points, and coins equal the score divided by 10.
		Assert.True(Global.num_score >= 10 * cleared.Length);
		Assert.Equal(Global.num_score / 10, Global.num_monet);
		// With three colours what falls mostly lines up again: the goal is reached or no line is left.
		if(screen == 4)
		{
			return;
		}
		Assert.Equal((15 - Global.num_score / 10).ToString(), Text(All[17]));
		Assert.Equal("19", Text(All[2]));
		char[][] g = Scene.Grid();
		// Cascades end only when no line is left and every emptied '.' cell has been refilled.
		Assert.False(Any(Lines(g)));
		Assert.DoesNotContain(g.SelectMany(r => r), c => c == '.');
	}

	[Fact]
	public void SwapWithoutLineIsUndoneAndStonesDoNotSwap()
	{
		// A stone at x = i / 8, y = i % 8 whose right neighbour is a ball.
		bool Stone(char[][] g, int i) => g[i % 8][i / 8] == '#' && i / 8 < 7 && !"#*".Contains(g[i % 8][i / 8 + 1]);
		Move m = Prepare(29, (g, mark) => !Any(mark) && Enumerable.Range(0, 64).Any(i => Stone(g, i)));
		char[][] field = Scene.Grid();
		Swap(m);
		// The board is restored, yet the move still counts, leaving 19.
		Assert.Equal(field, Scene.Grid());
		Assert.Equal("19", Text(All[2]));
		int stone = Enumerable.Range(0, 64).First(i => Stone(field, i));
		Run($"tap {stone / 8 + 1} {stone % 8}");
		Run($"tap {stone / 8} {stone % 8}");
		Assert.Equal(field, Scene.Grid());
	}

	[Fact]
	public void StoneBesideAClearedBallBreaks()
	{
		// A stone with a marked cell above, below, left or right of it.
		bool Beside(char[][] g, bool[,] mark, int x, int y) => g[y][x] == '#' && Enumerable.Range(0, 4)
			.Any(n => { int sx = x + (n == 0 ? 1 : n == 1 ? -1 : 0), sy = y + (n == 2 ? 1 : n == 3 ? -1 : 0); return sx >= 0 && sx < 8 && sy >= 0 && sy < 8 && mark[sx, sy]; });
		char[][] before = null;
		// Find returns on the first passing check, so before ends up as that swap's board; stones
		// never move, so their cells match the live scene.
		Move m = Prepare(29, (g, mark) => Enumerable.Range(0, 64).Any(i => Beside(before = g, mark, i / 8, i % 8)));
		GameObject[] stones = Enumerable.Range(0, 64).Where(i => Beside(before, m.mark, i / 8, i % 8)).Select(i => Cell(i / 8, i % 8)).ToArray();
		Assert.Equal(0, Swap(m));
		Assert.All(stones, s => Assert.False(s));
	}

	[Fact]
	public void BombReachGrowsWithItsUpgrade()
	{
		PlayerPrefs.SetInt("upgrade_bomb", 1);
		Prepare(29, (g, mark) => true);
		char[][] g = Scene.Grid();
		int bomb = Enumerable.Range(0, 64).First(i => g[i % 8][i / 8] == '*');
		// Counts the balls in the 5 by 5 square around the bomb, clipped at the edges; a bomb at
		// (0, 0) covers at most 9 cells.
		int reached = Enumerable.Range(0, 64).Count(i => Math.Abs(i / 8 - bomb / 8) <= 2 && Math.Abs(i % 8 - bomb % 8) <= 2 && !"#*".Contains(g[i % 8][i / 8]));
		Run($"tap {bomb / 8} {bomb % 8}");
		Assert.True(Global.num_score >= 10 * reached);
	}

	[Fact]
	public void ItemClearsEveryBallOfItsColourOnce()
	{
		PlayerPrefs.SetInt("item_game0", 1);
		Prepare(29, (g, mark) => true);
		GameObject[] red = GameObject.all.Where(b => b.name == "Ball0(Clone)").ToArray();
		Tap("ObjAll14");
		// Every Ball0 clone is gone after one use, and using the item again with none left changes
		// nothing.
		Assert.All(red, b => Assert.False(b));
		Assert.Equal(0, Global.item_game[0]);
		char[][] field = Scene.Grid();
		Tap("ObjAll14");
		Assert.Equal(field, Scene.Grid());
	}

	[Fact]
	public void LifeRestartsTheMovesAndCostsAStar()
	{
		PlayerPrefs.SetInt("cat_life", 1);
		PlayerPrefs.SetInt("num_star_level0", 3);
		Level0();
		for(int i = 0; i < 20; i++)
		{
			Swap(false);
		}
		// With one life left, the 20th failed move uses the life and resets the moves to 20
		// instead of ending the level.
		Assert.Equal(0, control.typegames);
		Assert.Equal("20", Text(All[2]));
		Assert.Equal(0, Global.cat_life);
		Win();
		// The markers for this win show the second star but not the third, while the stored best
		// of 3 is kept.
		Assert.Equal(2, All[20].transform.localScale.z);
		Assert.Equal(0, All[21].transform.localScale.z);
		Assert.Equal(3, Global.num_star_level[0]);
	}

	[Fact]
	public void ArcadeTimeRunsOutIntoDefeat()
	{
		PlayerPrefs.SetInt("cat_life", 0);
		Level0(15);
		Swap(false);
		// After the rejected swap the timer reads 17; sixteen empty runs keep the level going, and
		// the timer runs out over the next two runs.
		Assert.Equal("17", Text(All[2]));
		for(int i = 0; i < 16; i++)
		{
			Assert.Equal(0, Run(""));
		}
		Run("");
		Assert.Equal(6, Run(""));
	}
}
