/*
 * Runs a Unity screen state machine: each frame Update reads typegames and runs one branch for the
 * match3 board, in-game menu, intro dialogue, shop, victory, level map, defeat, start menu or gift
 * screen. A branch does its setup on the first frame its root in typeGames is inactive; set_game
 * or init_menu then activates that root, so the setup runs once, and later frames poll clicks
 * through test_but and change typegames to move on. Progress, coins and items live in static
 * Global fields, which save_game and load_game copy to and from PlayerPrefs. The match3 component
 * on typeGames[0] reports a win or a loss through StateGame, which Update turns into the victory
 * or defeat screen.
 */
using UnityEngine;
using TMPro;

public class maincontrolgame : MonoBehaviour
{
	/// <summary>
	/// Current screen index for Update's switch. Any value without its own case, 0 included, runs
	/// the board branch. It is copied into Global.typeGame every frame.
	/// </summary>
	public int typegames;
	/// <summary>
	/// TextMeshPro labels filled from Global.dialog_* arrays indexed by Global.Select_Language.
	/// </summary>
	public GameObject[] stext;
	/// <summary>
	/// set_animate reads only the first four entries, so this array needs at least four.
	/// </summary>
	public GameObject[] stopAnimator;
	/// <summary>
	/// One root object per screen, indexed by the same numbers as typegames. Entry 0 carries the
	/// match3 component that every branch reads.
	/// </summary>
	public GameObject[] typeGames;
	/// <summary>
	/// Click targets that test_but matches by transform identity. Examples: 2–7 are the six shop
	/// items, 8 buys, 9 leaves the shop and 17 is the bomb upgrade.
	/// </summary>
	public GameObject[] ButtonControl;
	/// <summary>
	/// Sprites swapped onto buttons: 0 and 1 on the intro button, 2 and 3 on the music toggle, and
	/// from 4 onward the gift icon picked as bonus_friends+3.
	/// </summary>
	public Sprite[] ButtonSprite;
	/// <summary>
	/// General scene objects addressed by fixed index all through Update. The index is the only
	/// link between a slot and its role, so reordering this array changes what every screen moves
	/// or hides.
	/// </summary>
	public GameObject[] ObjAll;
	public GameObject[] TextShop;
	public GameObject[] ObjShop;
	public GameObject[] ObjPatch;
	/// <summary>
	/// Sound[3] plays on every refused purchase and Sound[2] on a completed one. Indices 0, 1 and 4
	/// are click and screen cues.
	/// </summary>
	public AudioClip[] Sound;
	/// <summary>
	/// Music prefabs for setMusic. Each instance is renamed to its prefab's name so a later call
	/// can tell whether that track is already playing.
	/// </summary>
	public GameObject[] gMusic;
	/// <summary>
	/// Prices indexed like set_item_buy's id: 0–5 for the six shop buttons and 6–8 for the three
	/// bomb upgrade steps.
	/// </summary>
	public int[] ShopCost;

  	/// <summary>
  	/// Scratch values reused by the two helpers below. Vector3 and Color are structs, so each
  	/// return hands the caller its own copy.
  	/// </summary>
  	private Vector3 v3Temp;
    private Color cTemp;
	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
	/// <summary>
	/// Alpha defaults to 1 when left out.
	/// </summary>
	Color vSetColor(float r, float g, float b, float a = 1.0f)
	{
		cTemp.r = r;
		cTemp.g = g;
		cTemp.b = b;
		cTemp.a = a;
		
		return cTemp;
	}
	/// <summary>
	/// The "backfon" child of the last screen passed to init_menu. Only the menu branch reads its
	/// alpha.
	/// </summary>
	Transform backfon;
	/// <summary>
	/// Intro dialogue step: setup resets it to 0, each button press adds one and step 9 starts the
	/// game.
	/// </summary>
	int frame_menu;
	/// <summary>
	/// Selected shop entry, 0–5 for items or 17 for the bomb upgrade. Tapping the already selected
	/// entry buys it.
	/// </summary>
	int shop_select;
	/// <summary>
	/// The single live music instance, or null when none is playing.
	/// </summary>
	GameObject music;
	/// <summary>
	/// With music off, destroys any instance and returns. Otherwise the current instance is kept
	/// when its name equals gMusic[id_music].name, so requesting the same track does not restart
	/// it; any other track replaces it. Example: toggling music on the map calls setMusic(2) twice,
	/// first destroying the track, then creating a fresh one.
	/// </summary>
	public void setMusic(int id_music) 
	{
		if(Global.music_onoff == false)
		{
			if(music)
			{
				DestroyObject(music);
			}
			return;
		}
		if(music)
		{
			if(music.name != gMusic[id_music].name)
			{
				DestroyObject(music);
				music = Instantiate(gMusic[id_music]);
				music.name = gMusic[id_music].name;
			}
		}else
		{
			music = Instantiate(gMusic[id_music]);
			music.name = gMusic[id_music].name;
		}
	}

	void set_order()
	{
		// Order 4 puts these labels above sprites that set_layer raises to 3.
		for(int i = 0; i < stext.Length; i++) 
		{
			stext[i].GetComponent<TextMeshPro>().sortingOrder = 4;
		}
	}

	void set_animate(bool animate)
	{
		// Only animators on active objects are switched; inactive entries keep their previous
		// enabled state.
		for(int i = 0; i < 4; i++) 
		{
			if(stopAnimator[i].activeSelf == true) 
			{
				stopAnimator[i].GetComponent <Animator> ().enabled = animate;
			}
		}
	}

	/// <summary>
	/// Hides every screen, then re-shows id1 and id2. An index matching no screen, such as 100,
	/// leaves all screens off. Because screen setup in Update keys on the root being inactive,
	/// calling this also re-arms the setup of any screen it hides.
	/// </summary>
	void set_game(int id1, int id2)
	{
		for(int i = 0; i < typeGames.Length; i++) 
		{
			typeGames[i].SetActive(false);
			if(i == id1 || i == id2) 
			{
				typeGames[i].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// True when any screen other than id_no_test is active.
	/// </summary>
	bool test_active(int id_no_test)
	{
		for(int i = 0; i < typeGames.Length; i++) 
		{
			if(i != id_no_test) 
			{
				if(typeGames[i].activeSelf == true) 
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True only on the frame the left button is released, when a zero-length 2D raycast at the
	/// cursor lands on ButtonControl[id]. Each call casts its own ray, so several calls in one
	/// frame all see the same release. Only the first collider found is compared.
	/// </summary>
	bool test_but(int id)
	{
		if (Input.GetMouseButtonUp (0)) 
		{
			// Casts the ray and get the first game object hit
			RaycastHit2D hit = 
				Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
			if(hit) 
			{
				if(hit.transform == ButtonControl[id].transform) 
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Caches the fade target that the menu branch checks for alpha 0.
	/// </summary>
	void set_backfon(int id)
	{
		backfon = typeGames[id].transform.FindChild("backfon");
	}

	/// <summary>
	/// Keeps the star's RGB and sets alpha to 1 for an earned star or 0.2 for an unearned one.
	/// </summary>
	void set_star(Transform gstar, bool type)
	{
		Color c = gstar.GetComponent<SpriteRenderer>().color;
		if(type == true) 
		{
			gstar.GetComponent<SpriteRenderer>().color = vSetColor(c.r,c.g,c.b,1.0f);
		}else
		{
			gstar.GetComponent<SpriteRenderer>().color = vSetColor(c.r,c.g,c.b,0.2f);
		}
	}

	/// <summary>
	/// For each level marker: on Global.select_level it hides the number label and moves ObjAll[22]
	/// (offset +0.1 x, +0.35 y, -1.1 z) and ObjAll[23] onto the marker. Star groups show only on
	/// opened levels, with all three dimmed and then the first num_star_level[i] brightened.
	/// Example: 2 stars leaves star1 and star2 at alpha 1 and star3 at 0.2.
	/// </summary>
	void set_level_txt()
	{
		for(int i = 0; i < ObjPatch.Length; i++) 
		{
			Transform ot = ObjPatch[i].transform.FindChild("textlevel");
			ot.GetComponent<TextMeshPro>().sortingOrder = 4;
			if(Global.select_level == i) 
			{
				ot.gameObject.SetActive(false);
				ObjAll[22].transform.position = vSetGetVector3(ObjPatch[i].transform.position.x + 0.1f, ObjPatch[i].transform.position.y + 0.35f, ObjPatch[i].transform.position.z - 1.1f);
				ObjAll[23].transform.position = ObjPatch[i].transform.position;
			}else
			{
				if(ot.gameObject.activeSelf == false) 
				{
					ot.gameObject.SetActive(true);
				}
			}

			Transform stars = ObjPatch[i].transform.FindChild("allstar");
			// open_level counts opened levels, so open_level 3 shows stars on markers 0, 1 and 2.
			if(i < Global.open_level) 
			{
				stars.gameObject.SetActive(true);
				set_star(stars.transform.FindChild("star1"), false);
				set_star(stars.transform.FindChild("star2"), false);
				set_star(stars.transform.FindChild("star3"), false);

				if(Global.num_star_level[i] > 0) 
				{
					set_star(stars.transform.FindChild("star1"), true);
				}
				if(Global.num_star_level[i] > 1) 
				{
					set_star(stars.transform.FindChild("star2"), true);
				}
				if(Global.num_star_level[i] > 2) 
				{
					set_star(stars.transform.FindChild("star3"), true);
				}
			}else
			{
				stars.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Passes the five numbers listed for Global.select_level to match3.init_level. The default
	/// branch serves level 0 and any index outside 1–32.
	/// </summary>
	void init_level()
	{
		switch(Global.select_level)
		{
		default: typeGames[0].GetComponent<match3>().init_level(3,0,5,3,0); break;
		case 1: typeGames[0].GetComponent<match3>().init_level(3,0,10,4,0); break;
		case 2: typeGames[0].GetComponent<match3>().init_level(3,0,15,0,0); break;
		case 3: typeGames[0].GetComponent<match3>().init_level(4,0,15,3,0); break;
		case 4: typeGames[0].GetComponent<match3>().init_level(4,0,17,4,0); break;
		case 5: typeGames[0].GetComponent<match3>().init_level(4,0,20,3,1); break;
		case 6: typeGames[0].GetComponent<match3>().init_level(4,0,25,0,0); break;
		case 7: typeGames[0].GetComponent<match3>().init_level(5,0,15,4,0); break;
		case 8: typeGames[0].GetComponent<match3>().init_level(5,0,15,0,0); break;
		case 9: typeGames[0].GetComponent<match3>().init_level(5,0,15,2,1); break;
		case 10: typeGames[0].GetComponent<match3>().init_level(5,5,10,1,0); break;
		case 11: typeGames[0].GetComponent<match3>().init_level(5,6,12,0,0); break;
		case 12: typeGames[0].GetComponent<match3>().init_level(5,7,15,4,0); break;
		case 13: typeGames[0].GetComponent<match3>().init_level(5,8,17,1,0); break;
		case 14: typeGames[0].GetComponent<match3>().init_level(5,9,20,2,1); break;
		case 15: typeGames[0].GetComponent<match3>().init_level(5,10,21,0,0); break;
		case 16: typeGames[0].GetComponent<match3>().init_level(5,10,22,3,0); break;
		case 17: typeGames[0].GetComponent<match3>().init_level(5,10,23,1,0); break;
		case 18: typeGames[0].GetComponent<match3>().init_level(5,5,24,4,0); break;
		case 19: typeGames[0].GetComponent<match3>().init_level(5,5,25,2,1); break;
		case 20: typeGames[0].GetComponent<match3>().init_level(5,5,26,2,0); break;
		case 21: typeGames[0].GetComponent<match3>().init_level(6,5,10,1,0); break;
		case 22: typeGames[0].GetComponent<match3>().init_level(6,6,12,2,0); break;
		case 23: typeGames[0].GetComponent<match3>().init_level(6,7,15,4,0); break;
		case 24: typeGames[0].GetComponent<match3>().init_level(6,8,17,1,1); break;
		case 25: typeGames[0].GetComponent<match3>().init_level(6,9,20,2,0); break;
		case 26: typeGames[0].GetComponent<match3>().init_level(6,10,21,2,0); break;
		case 27: typeGames[0].GetComponent<match3>().init_level(6,10,22,3,1); break;
		case 28: typeGames[0].GetComponent<match3>().init_level(7,10,23,1,0); break;
		case 29: typeGames[0].GetComponent<match3>().init_level(8,5,24,4,0); break;
		case 30: typeGames[0].GetComponent<match3>().init_level(7,4,25,3,0); break;
		case 31: typeGames[0].GetComponent<match3>().init_level(8,3,26,2,0); break;
		case 32: typeGames[0].GetComponent<match3>().init_level(8,3,30,2,0); break;
		}

	}

	/// <summary>
	/// Language index defaults to 1 and is replaced when the system language is one of the six
	/// listed. Every Global.dialog_* array is indexed with it, so each needs at least six entries.
	/// </summary>
	void Awake()
	{

		Global.Select_Language = 1;

		if(Application.systemLanguage == SystemLanguage.Russian)
		{
			Global.Select_Language = 0;
		}
		
		if(Application.systemLanguage == SystemLanguage.English)
		{
			Global.Select_Language = 1;
		}
		
		if(Application.systemLanguage == SystemLanguage.French)
		{
			Global.Select_Language = 2;
		}
		
		if(Application.systemLanguage == SystemLanguage.Spanish)
		{
			Global.Select_Language = 3;
		}

		if(Application.systemLanguage == SystemLanguage.German)
		{
			Global.Select_Language = 4;
		}

		if(Application.systemLanguage == SystemLanguage.Polish)
		{
			Global.Select_Language = 5;
		}

		stext[0].GetComponent<TextMeshPro>().text = Global.dialog_help[Global.Select_Language];
		stext[1].GetComponent<TextMeshPro>().text = Global.dialog_milk[Global.Select_Language];

		set_order();
		// 100 matches no screen, so all roots go inactive and the first Update runs the setup of
		// whatever screen typegames names.
		set_game(100,100);
	}

	/// <summary>
	/// Sets one sorting order on up to three ObjAll sprites and skips repeated ids. Example:
	/// set_layer(5,5,5,3) touches one object, set_layer(14,15,16,3) three.
	/// </summary>
	void set_layer(int id1,int id2,int id3,int set)
	{
		ObjAll[id1].GetComponent<SpriteRenderer>().sortingOrder = set;
		if(id1 != id2)
		{
			ObjAll[id2].GetComponent<SpriteRenderer>().sortingOrder = set;
		}
		if(id1 != id3)
		{
			ObjAll[id3].GetComponent<SpriteRenderer>().sortingOrder = set;
		}
	}
	void cat_copy(GameObject go1)
	{
	}

	/// <summary>
	/// Shows the board under screen id, caches its backfon, stops the animators, clears the board
	/// and sets StateGame 3. StartGame and the gift screen's close put StateGame back to 0.
	/// </summary>
	void init_menu(int id)
	{
		set_game(0,id);
		set_backfon(id);
		set_animate(false);
		typeGames[0].GetComponent<match3>().ClearGameZona();
		typeGames[0].GetComponent<match3>().StateGame = 3;
	}
	
	void set_shop_num_item()
	{
		// Item counts go to TextShop[10..13], lives to TextShop[9] and reaction to TextShop[8].
		for(int i = 0; i < 4; i++) 
		{
			TextShop[10+i].GetComponent<TextMeshPro>().text = Global.item_game[i].ToString();
		}
		TextShop[9].GetComponent<TextMeshPro>().text = Global.cat_life.ToString();
		TextShop[8].GetComponent<TextMeshPro>().text = Global.cat_reaction.ToString();
	}

	/// <summary>
	/// Entry 0, and any id not listed, picks between two texts by Global.select_arcadelogicgame.
	/// </summary>
	string get_text_shop(int id)
	{
		switch(id)
		{
		default: if(Global.select_arcadelogicgame == 0) {return Global.dialog_shop1[Global.Select_Language];} else {return Global.dialog_shop1s[Global.Select_Language];}
		case 1: return Global.dialog_shop2[Global.Select_Language];
		case 2: return Global.dialog_shop3[Global.Select_Language];
		case 3: return Global.dialog_shop4[Global.Select_Language];
		case 4: return Global.dialog_shop5[Global.Select_Language];
		case 5: return Global.dialog_shop6[Global.Select_Language];
		}
	}
	/// <summary>
	/// Refuses with Sound[3] when the price exceeds Global.num_monet. Otherwise it raises the stat
	/// mapped to id, charges the price, plays Sound[2] and refreshes the coin and item labels. Ids
	/// 3, 4 and 5 map to item_game[2], [3] and [1], not in index order.
	/// </summary>
	void set_item_buy(int id)
	{
		if(ShopCost[id] > Global.num_monet) 
		{
			AudioSource.PlayClipAtPoint(Sound[3], Camera.main.transform.position);
			return;
		}

		switch(id)
		{
		default: 
				// Reaction stops at 10, and this refusal returns before any coins are taken.
				if(Global.cat_reaction > 9)
				{
					AudioSource.PlayClipAtPoint(Sound[3], Camera.main.transform.position);
					return;
				}
				Global.cat_reaction++; 
			break;
		case 1:
				Global.cat_life++; 
			break;
		case 2:
				Global.item_game[0]++; 
			break;
		case 3:
				Global.item_game[2]++; 
			break;
		case 4:
				Global.item_game[3]++; 
			break;
		case 5:
				Global.item_game[1]++; 
			break;
		case 6: 
		case 7: 
		case 8:
			// The shop passes 6+upgrade_bomb, so each step has its own price. Example:
			// upgrade_bomb 1 gives id 7 and costs ShopCost[7].
			if(Global.upgrade_bomb < 3) {Global.upgrade_bomb++;}
			break;
		}
		// Charged after the switch, so only the paths that did not return pay.
		Global.num_monet -= ShopCost[id];
		AudioSource.PlayClipAtPoint(Sound[2], Camera.main.transform.position);
		TextShop[14].GetComponent<TextMeshPro>().text = Global.num_monet.ToString();
		set_shop_num_item();
	}

	/// <summary>
	/// The shop opens with (4,3) and leaves with (0,0), which drops its text and sprites to the
	/// lowest order.
	/// </summary>
	void set_shop_layer(int order_text, int order_obj)
	{
		for(int i = 0; i < TextShop.Length; i++) 
		{
			TextShop[i].GetComponent<TextMeshPro>().sortingOrder = order_text;
		}
		for(int i = 0; i < ObjShop.Length; i++) 
		{
			ObjShop[i].GetComponent<SpriteRenderer>().sortingOrder = order_obj;
		}
	}

	/// <summary>
	/// Resets the intro counter, restarts the animators, switches typegames to the board, calls
	/// InitStart(0), shows only the board, loads the selected level's numbers and sets StateGame 0.
	/// Random.Range(0,100) yields 0–99, so tracks 5 and 6 are picked with equal odds.
	/// </summary>
	void StartGame()
	{
		frame_menu = 0;
		set_animate(true);
		typegames = 0;
		typeGames[0].GetComponent<match3>().InitStart(0);
		set_game(0,0);
		
		if(UnityEngine.Random.Range(0,100) < 50)
		{setMusic(5);}else{setMusic(6);}
		
		init_level();
		typeGames[0].GetComponent<match3>().StateGame = 0;
	}


	/// <summary>
	/// Array entries are stored under the key plus index, such as "item_game0". Keys must stay
	/// identical to those in load_game or saved values are lost.
	/// </summary>
	public void save_game()
	{
		
		PlayerPrefs.SetInt("score", Global.score_all_game);
		PlayerPrefs.SetInt("level_open", Global.open_level);
		PlayerPrefs.SetInt("level_select", Global.select_level);
		PlayerPrefs.SetInt("cat_life", Global.cat_life);
		PlayerPrefs.SetInt("cat_reaction", Global.cat_reaction);
		for(int i = 0; i < Global.item_game.Length; i++) 
		{
			PlayerPrefs.SetInt(string.Format("item_game{0}", i), Global.item_game[i]);
		}
		for(int i = 0; i < Global.num_star_level.Length; i++) 
		{
			PlayerPrefs.SetInt(string.Format("num_star_level{0}", i), Global.num_star_level[i]);
		}
		for(int i = 0; i < Global.num_score_level.Length; i++) 
		{
			PlayerPrefs.SetInt(string.Format("num_score_level{0}", i), Global.num_score_level[i]);
		}
		PlayerPrefs.SetInt("upgrade_bomb", Global.upgrade_bomb);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// On a fresh install the defaults give open_level 1, cat_life 3 and zero for the rest. Array
	/// loops use Global's current lengths, so entries beyond them are not read.
	/// </summary>
	public void load_game()
	{
		Global.score_all_game = PlayerPrefs.GetInt("score", 0);
		Global.open_level = PlayerPrefs.GetInt("level_open", 1);
		Global.select_level = PlayerPrefs.GetInt("level_select", 0);
		Global.cat_life = PlayerPrefs.GetInt("cat_life", 3);
		Global.cat_reaction = PlayerPrefs.GetInt("cat_reaction", 0);
		for(int i = 0; i < Global.item_game.Length; i++) 
		{
			Global.item_game[i] = PlayerPrefs.GetInt(string.Format("item_game{0}", i), 0);
		}
		for(int i = 0; i < Global.num_star_level.Length; i++) 
		{
			Global.num_star_level[i] = PlayerPrefs.GetInt(string.Format("num_star_level{0}", i), 0);
		}
		for(int i = 0; i < Global.num_score_level.Length; i++) 
		{
			Global.num_score_level[i] = PlayerPrefs.GetInt(string.Format("num_score_level{0}", i), 0);
		}
		Global.upgrade_bomb = PlayerPrefs.GetInt("upgrade_bomb", 0);
	}

	/// <summary>
	/// Unlocks a bomb slot by hiding its "lock" child and showing "imageb".
	/// </summary>
	void set_one_bomb(int id_ob)
	{
		ObjAll[id_ob].transform.Find("lock").gameObject.SetActive(false);
		ObjAll[id_ob].transform.Find("imageb").gameObject.SetActive(true);
	}

	void set_lock_one_bomb(int id_ob)
	{
		ObjAll[id_ob].transform.Find("lock").gameObject.SetActive(true);
		ObjAll[id_ob].transform.Find("imageb").gameObject.SetActive(false);
	}

	/// <summary>
	/// Relocks all three slots, then unlocks one per upgrade step. Example: upgrade_bomb 2 unlocks
	/// 35 and 36 and leaves 37 locked.
	/// </summary>
	void set_bomb_upgrade()
	{
		set_lock_one_bomb(35);
		set_lock_one_bomb(36);
		set_lock_one_bomb(37);
		if(Global.upgrade_bomb > 0) {set_one_bomb(35);}
		if(Global.upgrade_bomb > 1) {set_one_bomb(36);}
		if(Global.upgrade_bomb > 2) {set_one_bomb(37);}
	}

	void Update()
	{
		Global.typeGame = typegames;

        switch(typegames)
        {
        // Board play: re-shows the board if hidden. StateGame 2 leads to the defeat screen (6) and
        // StateGame 1 to victory (4).
        default:
                if(typeGames[0].gameObject.activeSelf == false) 
                {
                    set_game(0,0);
                    set_animate(true);
                }
				if(typeGames[0].GetComponent<match3>().StateGame == 2) 
				{
					typegames = 6;
				}
				
				if(typeGames[0].GetComponent<match3>().StateGame == 1) 
				{
					typegames = 4;
				}
            break;
        case 1: // menu   menuload
                if(typeGames[1].gameObject.activeSelf == false) 
                {
                    init_menu(1);
                }else
                {
                    // ButtonControl[0] starts the close animation; the branch waits for the
                    // backfon fade below.
                    if(test_but(0)) 
                    {
                        typeGames[1].GetComponent<Animator>().Play("menuclose");
                    }
                    Color c = backfon.GetComponent<SpriteRenderer>().color;
                    // Exact zero alpha marks the end of the fade, after which the board resumes
                    // and close_mmenu runs.
                    if(c.a == 0.0f)
                    {
                        set_animate(true);
						typegames = 0;
						typeGames[0].GetComponent<match3>().close_mmenu();
                        set_game(0,0);                        
                    }
				}
                break;                
            case 2: // intro
                if(typeGames[2].gameObject.activeSelf == false) 
                {
					frame_menu = 0;
                    init_menu(2);
					stext[2].GetComponent<TextMeshPro>().text = Global.dialog_cat_kak[Global.Select_Language];
					stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon[Global.Select_Language];
					
					// Intro setup: highlights ObjAll[0] at order 3 and parks the pointer ObjAll[4]
					// on it at z 0.
					set_layer(0,0,0,3);
					ObjAll[4].transform.position = vSetGetVector3(ObjAll[0].transform.position.x,ObjAll[0].transform.position.y,0);
					ObjAll[4].SetActive(true);
					ObjAll[12].SetActive(true);
					ObjAll[8].SetActive(false);
					ButtonControl[1].GetComponent<SpriteRenderer>().sprite = ButtonSprite[0];

					ObjAll[4].GetComponent<SpriteRenderer>().sortingOrder = 3;
                }else
                {
					if(test_but(1)) 
					{
						AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
						// Steps 1–8 move the order-3 highlight and the pointer ObjAll[4] to the
						// next object and change the dialogue text. Step 9 starts the game, and
						// higher values do nothing.
						frame_menu++;
						switch(frame_menu)
						{
						default: break;
						case 1:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon2[Global.Select_Language];

							// Each step first lowers the previous highlight to 0, then raises the
							// next one to 3.
							set_layer(0,0,0,0);
							set_layer(1,1,1,3);
							ObjAll[2].GetComponent<TextMeshPro>().sortingOrder = 4;
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[1].transform.position.x,ObjAll[1].transform.position.y,0);
							break;
						case 2:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon3[Global.Select_Language];

							set_layer(1,1,1,0);
							set_layer(5,5,5,3);
							ObjAll[2].GetComponent<TextMeshPro>().sortingOrder = 0;
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[5].transform.position.x,ObjAll[5].transform.position.y, 0);
							break;
						case 3:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon4[Global.Select_Language];

							set_layer(5,5,5,0);
							set_layer(6,6,6,3);
							ObjAll[7].GetComponent<TextMeshPro>().sortingOrder = 4;
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[6].transform.position.x,ObjAll[6].transform.position.y,0);
							break;
						case 4:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon5[Global.Select_Language];

							ObjAll[7].GetComponent<TextMeshPro>().sortingOrder = 0;
							set_layer(6,6,6,0);
							ObjAll[8].SetActive(true);
							ObjAll[4].SetActive(false);
							ObjAll[12].SetActive(false);
							break;
						case 5:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon6[Global.Select_Language];

							ObjAll[8].SetActive(false);
							ObjAll[12].SetActive(true);
							set_layer(13,13,13,3);
							ObjAll[4].SetActive(true);
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[13].transform.position.x,ObjAll[13].transform.position.y,0);
							break;
						case 6:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon7[Global.Select_Language];

							set_layer(13,13,13,0);
							set_layer(14,15,16,3);
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[14].transform.position.x,ObjAll[14].transform.position.y,0);
							break;
						case 7:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon8[Global.Select_Language];

							set_layer(14,15,16,0);
							ObjAll[17].GetComponent<TextMeshPro>().sortingOrder = 4;
							ObjAll[4].transform.position = vSetGetVector3(ObjAll[17].transform.position.x,ObjAll[17].transform.position.y,0);
							break;
						case 8:
							stext[3].GetComponent<TextMeshPro>().text = Global.dialog_cat_saimon9[Global.Select_Language];

							ObjAll[17].GetComponent<TextMeshPro>().sortingOrder = 0;
							ButtonControl[1].GetComponent<SpriteRenderer>().sprite = ButtonSprite[1];
							ObjAll[4].SetActive(false);
							break;
						case 9: 
							StartGame();
							break;
						}
					}
                }

                break;
            case 3: // shop
				if(typeGames[3].gameObject.activeSelf == false) 
				{
					// Shop setup: stops the level, plays track 1, raises the shop layers and fills
					// prices, texts, bomb lock icons and counts.
					typeGames[0].GetComponent<match3>().set_noactivelevel();
					setMusic(1);
                    init_menu(3);
                    set_shop_layer(4,3);
					typeGames[0].GetComponent<match3>().ClearZonaBalls();

					// Prices for ShopCost[0..5] go to TextShop[2..7]; the three bomb step prices
					// go to stext[16..18].
					for(int i = 0; i < 6; i++) 
					{
						TextShop[2+i].GetComponent<TextMeshPro>().text = string.Format("${0}",ShopCost[i].ToString());
					}

					shop_select = 0;
					stext[12].GetComponent<TextMeshPro>().text = Global.dialog_bay[Global.Select_Language];
					stext[13].GetComponent<TextMeshPro>().text = Global.dialog_play[Global.Select_Language];
					stext[14].GetComponent<TextMeshPro>().text = Global.dialog_item[Global.Select_Language];
					stext[15].GetComponent<TextMeshPro>().text = Global.dialog_upgrade[Global.Select_Language];
					stext[16].GetComponent<TextMeshPro>().text =  string.Format("${0}",ShopCost[6]);
					stext[17].GetComponent<TextMeshPro>().text =  string.Format("${0}",ShopCost[7]);
					stext[18].GetComponent<TextMeshPro>().text =  string.Format("${0}",ShopCost[8]);
					set_bomb_upgrade();

					TextShop[0].GetComponent<TextMeshPro>().text = Global.dialog_cat_shop[Global.Select_Language];
					TextShop[1].GetComponent<TextMeshPro>().text = get_text_shop(shop_select);
					TextShop[14].GetComponent<TextMeshPro>().text = Global.num_monet.ToString();

					// ObjAll[18] marks the selection and keeps its own z while moving to the
					// chosen button.
					ObjAll[18].transform.position = vSetGetVector3(ButtonControl[2].transform.position.x,ButtonControl[2].transform.position.y,ObjAll[18].transform.position.z);
					set_shop_num_item();
				}else
				{
					// A first tap on an item selects it with Sound[1], and a tap on the selected
					// item buys it. The description text follows the selection either way.
					for(int i = 0; i < 6; i++) 
					{
						if(test_but(2+i)) 
						{
							ObjAll[18].transform.position = vSetGetVector3(ButtonControl[2+i].transform.position.x,ButtonControl[2+i].transform.position.y,ObjAll[18].transform.position.z);
							if(shop_select == i)
							{
								set_item_buy(i);
							}else
							{
								shop_select = i;
								AudioSource.PlayClipAtPoint(Sound[1], Camera.main.transform.position);
							}
							TextShop[1].GetComponent<TextMeshPro>().text = get_text_shop(shop_select);
						}
					}

					// Buy with the bomb selected buys as a second tap on the bomb button does.
					if(test_but(17) || (shop_select == 17 && test_but(8))) 
					{
						// At upgrade_bomb 3 every bomb tap is refused and the selection stays as
						// it was.
						if(Global.upgrade_bomb > 2) 
						{
							AudioSource.PlayClipAtPoint(Sound[3], Camera.main.transform.position);
						}else
						{
							ObjAll[18].transform.position = vSetGetVector3(ButtonControl[17].transform.position.x,ButtonControl[17].transform.position.y,ObjAll[18].transform.position.z);
							if(shop_select == 17)
							{
								// The step bought follows the current level: 0 buys ShopCost[6], 1
								// ShopCost[7], 2 ShopCost[8].
								set_item_buy(6+Global.upgrade_bomb);
							}else
							{
								shop_select = 17;
								AudioSource.PlayClipAtPoint(Sound[1], Camera.main.transform.position);
							}
							TextShop[1].GetComponent<TextMeshPro>().text = Global.dialog_bomb[Global.Select_Language];
						}
						// Lock icons are refreshed after any bomb tap, whether or not something
						// was bought.
						set_bomb_upgrade();
					}

					// With a regular item selected, the buy button buys that item.
					if(test_but(8) && shop_select != 17) 
					{
						set_item_buy(shop_select);
					}
					// Leaving saves progress, goes to the level map (5), drops the shop layers and
					// sets Global.star_send.
					if(test_but(9))
					{
						save_game();
                            typegames = 5;
                            set_shop_layer(0,0);
							Global.star_send = true;
					}
				}
				
				
                break;
            case 4: // victory
				if(typeGames[4].gameObject.activeSelf == false) 
				{
					// Victory setup: stops the level, restarts the three star animations, stores
					// the best stars and compares the score with the level record.
					typeGames[0].GetComponent<match3>().set_noactivelevel();
					typeGames[0].GetComponent<match3>().ClearZonaBalls();

					ObjAll[19].GetComponent<Animator>().Play("svstart");
					ObjAll[20].GetComponent<Animator>().Play("svstart");
					ObjAll[21].GetComponent<Animator>().Play("svstart");

					init_menu(4);
					set_order();

					// The stored star count is only ever raised, never lowered.
					if(Global.num_star_level[Global.select_level] < typeGames[0].GetComponent<match3>().return_num_starvictory()) 
					{
						Global.num_star_level[Global.select_level] = typeGames[0].GetComponent<match3>().return_num_starvictory();
					}

					stext[4].GetComponent<TextMeshPro>().text = Global.dialog_victory[Global.Select_Language];
					stext[5].GetComponent<TextMeshPro>().text = Global.dialog_record[Global.Select_Language];
					stext[6].GetComponent<TextMeshPro>().text = Global.num_score_level[Global.select_level].ToString();

					// Equal scores also count as a new record. When the old record was below 1,
					// the record label shows the new score.
					if(Global.num_score >= Global.num_score_level[Global.select_level]) 
					{
						stext[7].SetActive(true);
						stext[8].SetActive(true);
						stext[7].GetComponent<TextMeshPro>().text = Global.dialog_new_record[Global.Select_Language];
						stext[8].GetComponent<TextMeshPro>().text = Global.num_score.ToString();	
						if(Global.num_score_level[Global.select_level] < 1) {stext[6].GetComponent<TextMeshPro>().text = Global.num_score.ToString();}	
						Global.num_score_level[Global.select_level] = Global.num_score;
					}else
					{
						stext[7].SetActive(false);
						stext[8].SetActive(false);
					}
				    setMusic(0);
				}else
				{
					// Stars play "sv1" in turn: each one waits until the previous star's
					// localScale.z exceeds 1.9. Example: 3 stars gives ObjAll[19], then
					// ObjAll[20], then ObjAll[21].
					switch(typeGames[0].GetComponent<match3>().return_num_starvictory())
					{
					default: break;
					case 1: ObjAll[19].GetComponent<Animator>().Play("sv1"); break;
					case 2: ObjAll[19].GetComponent<Animator>().Play("sv1"); if(ObjAll[19].transform.localScale.z > 1.9f) {ObjAll[20].GetComponent<Animator>().Play("sv1");} break;
					case 3: ObjAll[19].GetComponent<Animator>().Play("sv1"); if(ObjAll[19].transform.localScale.z > 1.9f) {ObjAll[20].GetComponent<Animator>().Play("sv1");} if(ObjAll[20].transform.localScale.z > 1.9f) {ObjAll[21].GetComponent<Animator>().Play("sv1");} break;
					}

					if(test_but(10)) 
					{
						AudioSource.PlayClipAtPoint(Sound[1], Camera.main.transform.position);
                            typegames = 3;
                            // Next level, clamped to the last index of num_star_level. Example:
                            // open_level 3, select_level 2 moves to 3, which equals open_level and
                            // opens level 4. Replaying level 0 moves to 1 and opens nothing.
                            if(Global.select_level < Global.num_star_level.Length-1) {
                                Global.select_level++;
							}else
							{
								Global.select_level = Global.num_star_level.Length-1;
							}
                            if(Global.select_level == Global.open_level) {
                                Global.open_level++;                            
							}
						// Adds the round's score to the total, zeroes it and saves before the shop
						// opens.
						Global.score_all_game += Global.num_score;
						Global.num_score = 0;
						save_game();
					}
				}
                break;
            case 5: // shoplevel
				if(typeGames[5].gameObject.activeSelf == false) 
				{
					// Map setup: stops the level, marks the selected level and its stars, plays
					// track 2, hides the level popup ObjAll[24] and its star sprites 27–29.
					typeGames[0].GetComponent<match3>().set_noactivelevel();
					init_menu(5);
					set_level_txt();
					setMusic(2);
					ObjAll[24].SetActive(false);
					ObjAll[27].GetComponent<SpriteRenderer>().enabled = ObjAll[28].GetComponent<SpriteRenderer>().enabled = ObjAll[29].GetComponent<SpriteRenderer>().enabled = false;
				}else
				{
					// The popup's localScale.z reaching 0 marks the end of its close animation,
					// after which its stars are hidden and it is deactivated.
					if(ObjAll[24].transform.localScale.z == 0)
					{
						ObjAll[27].GetComponent<SpriteRenderer>().enabled = ObjAll[28].GetComponent<SpriteRenderer>().enabled = ObjAll[29].GetComponent<SpriteRenderer>().enabled = false;
						ObjAll[24].SetActive(false);
					}

					// Casts its own ray because these targets are ObjAll and ObjPatch entries, not
					// ButtonControl. With the popup closed: the music toggle (ObjAll[32] shows
					// when music is on), the leaderboard and the level markers respond. With it
					// open: ObjAll[25] closes it and ObjAll[26] starts the level.
					if(Input.GetMouseButtonUp (0)) 
					{
					    // Casts the ray and get the first game object hit
					    RaycastHit2D hit = 
					    Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

						if(ObjAll[24].activeSelf == false && hit) 
					    {
							if(hit.transform == ObjAll[30].transform) 
							{
								if(Global.music_onoff == true) 
								{
									ObjAll[32].SetActive(false);
									Global.music_onoff = false;
									setMusic(2);
								}else
								{
									ObjAll[32].SetActive(true);
									Global.music_onoff = true;
									setMusic(2);
								}
							}
							if(hit.transform == ObjAll[31].transform) 
							{
								AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
								GetComponent<Highscore>().showLeaderBoard();
							}
							// Only the first open_level markers respond, so ObjPatch needs at
							// least that many entries.
							for(int i = 0; i < Global.open_level; i++) 
							{
								if(hit.transform == ObjPatch[i].transform) 
								{
									if(Global.num_star_level[i] >0) { ObjAll[27].GetComponent<SpriteRenderer>().enabled = true;}
									if(Global.num_star_level[i] >1) { ObjAll[28].GetComponent<SpriteRenderer>().enabled = true;}
									if(Global.num_star_level[i] >2) { ObjAll[29].GetComponent<SpriteRenderer>().enabled = true;}

									TextShop[15].GetComponent<TextMeshPro>().sortingOrder = 7;
									TextShop[16].GetComponent<TextMeshPro>().sortingOrder = 7;
									TextShop[17].GetComponent<TextMeshPro>().sortingOrder = 7;
									TextShop[21].GetComponent<TextMeshPro>().sortingOrder = 7;
									TextShop[22].GetComponent<TextMeshPro>().sortingOrder = 7;

									TextShop[15].GetComponent<TextMeshPro>().text = Global.dialog_record[Global.Select_Language];
									TextShop[16].GetComponent<TextMeshPro>().text = Global.num_score_level[i].ToString();
									// dialog_level is a format string whose {0} takes the 1-based
									// level number; marker 4 shows 5.
									TextShop[17].GetComponent<TextMeshPro>().text = string.Format(Global.dialog_level[Global.Select_Language],(i+1));
									TextShop[21].GetComponent<TextMeshPro>().text = Global.dialog_maps[Global.Select_Language];
									TextShop[22].GetComponent<TextMeshPro>().text = Global.dialog_play[Global.Select_Language];

									ObjAll[24].SetActive(true);
									AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
									Global.select_level = i;
								}
							}
						}else
						{
							if(hit)
							{
								if(hit.transform == ObjAll[25].transform) 
								{
									ObjAll[24].GetComponent<Animator>().Play("menuclose");
									AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
								}
								if(hit.transform == ObjAll[26].transform) 
								{
									ObjAll[24].SetActive(false);
									StartGame();
								}
							}
						}
					}
					// The board is hidden once the map's "menu" child grows past 0.9 in x.
					if(typeGames[0].activeSelf == true) 
					{
						if(typeGames[5].transform.FindChild("menu").transform.localScale.x > 0.9)
						{
							typeGames[0].SetActive(false);
						}
					}
				}
                break;
            case 6: // defeat
				if(typeGames[6].gameObject.activeSelf == false) 
				{
					// Defeat setup: stops the level, clears the board, plays track 3, resets lives
					// to 3 and zeroes every item count. ButtonControl[11] then returns to the
					// shop.
					typeGames[0].GetComponent<match3>().set_noactivelevel();
					typeGames[0].GetComponent<match3>().ClearZonaBalls();
					init_menu(6);
					set_order();
					setMusic(3);
					stext[9].GetComponent<TextMeshPro>().text = Global.dialog_defeat[Global.Select_Language];
					Global.cat_life = 3;
					for(int i = 0; i < Global.item_game.Length; i++) 
					{
						Global.item_game[i] = 0;
					}
				}else
				{
					if(test_but(11)) 
					{
						AudioSource.PlayClipAtPoint(Sound[1], Camera.main.transform.position);
						typegames = 3;
					}
				}
                break;
            case 7: // menu menustart
				if(typeGames[7].gameObject.activeSelf == false) 
				{
					// Start menu setup: plays track 4, hides the board, shows the music and
					// leaderboard buttons and plays "menushow".
					typeGames[0].GetComponent<match3>().set_noactivelevel();
					init_menu(7);
					set_order();
					setMusic(4);
					typeGames[0].SetActive(false);
					ButtonControl[12].SetActive(true);
					ButtonControl[13].SetActive(true);

					typeGames[7].GetComponent<Animator>().Play("menushow");
					TextShop[18].GetComponent<TextMeshPro>().text = Global.dialog_logic[Global.Select_Language];
					TextShop[19].GetComponent<TextMeshPro>().text = Global.dialog_arcade[Global.Select_Language];
					TextShop[20].GetComponent<TextMeshPro>().text = Global.dialog_play[Global.Select_Language];

					TextShop[18].GetComponent<TextMeshPro>().sortingOrder = 8;
					TextShop[19].GetComponent<TextMeshPro>().sortingOrder = 8;
					TextShop[20].GetComponent<TextMeshPro>().sortingOrder = 8;
				}else
				{
					// Scale z 0 marks the end of the close animation that start_game plays.
					// load_game has already run by then, so a fresh save (open_level 1) goes to
					// the intro and any other save to the level map.
					if(typeGames[7].transform.localScale.z == 0)
					{
						if(Global.open_level < 2) 
						{
							typegames = 2;
						}else
						{
							typegames = 5;
						}
					}
					// Button 14 sets mode 0 and button 15 mode 1; both then go through start_game.
					if(test_but(14)) 
					{Global.select_arcadelogicgame = 0; start_game();}
					if(test_but(15)) 
					{Global.select_arcadelogicgame = 1; start_game();}

					if(test_but(12)) 
					{
						// The toggle swaps ObjAll[33] between ButtonSprite[2] and [3] and restarts
						// or stops track 4 through setMusic.
						if(Global.music_onoff == true)
						{
							ObjAll[33].GetComponent<SpriteRenderer>().sprite = ButtonSprite[3];
							Global.music_onoff = false;
							setMusic(4);
						}else
						{
							ObjAll[33].GetComponent<SpriteRenderer>().sprite = ButtonSprite[2];
							Global.music_onoff = true;
							setMusic(4);
						}
					}
					if(test_but(13)) 
					{
						AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
						GetComponent<Highscore>().showLeaderBoard();
					}

					if(test_but(11)) 
					{
					}
				}
                break;
			case 8: // cookie
				// Gift setup: shows the gift screen over the board with StateGame 3. For
				// bonus_friends i from 1 to item_game.Length, it shows ButtonSprite[i+3] and adds
				// Random.Range(3,6), that is 3–5, to item_game[i-1]. Example: i 2 uses
				// ButtonSprite[5] and raises item_game[1].
				if(typeGames[8].gameObject.activeSelf == false) 
				{
					set_game(0,8);
					typeGames[0].GetComponent<match3>().StateGame = 3;
					set_order();
					int i = typeGames[0].GetComponent<match3>().bonus_friends;
					if(i >=1 && i <= Global.item_game.Length)
					{ObjAll[34].GetComponent<SpriteRenderer>().sprite = ButtonSprite[i+3]; 
					Global.item_game[i-1] += UnityEngine.Random.Range(3,6);
					typeGames[0].GetComponent<match3>().init_buttonitem();
					
					}

					AudioSource.PlayClipAtPoint(Sound[4], Camera.main.transform.position);
					stext[10].GetComponent<TextMeshPro>().text = Global.dialog_podarok[Global.Select_Language];
					stext[11].GetComponent<TextMeshPro>().text = Global.dialog_priz[Global.Select_Language];
				}else
				{
					// Closing zeroes bonus_friends and resumes the board at StateGame 0.
					if(test_but(16)) 
					{
						AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
						typeGames[0].GetComponent<match3>().bonus_friends = 0;
						typeGames[0].GetComponent<match3>().StateGame = 0;
						set_game(0,0);
						typegames = 0;
					}
				}
                break;
        }
    }

	/// <summary>
	/// Plays the close animation, loads the save, shows the board at once for a player with fewer
	/// than 2 opened levels and hides the music and leaderboard buttons. The screen itself changes
	/// only when Update sees the animation finish.
	/// </summary>
	void start_game()
	{
		typeGames[7].GetComponent<Animator>().Play("menuclose");
	    AudioSource.PlayClipAtPoint(Sound[0], Camera.main.transform.position);
		load_game();
		
		if(Global.open_level < 2) 
		{
            typeGames[0].SetActive(true);
		}

		ButtonControl[12].SetActive(false);
		ButtonControl[13].SetActive(false);
	}
}
