/*
 * Runs a match-three level on an 8 by 8 grid. zona holds each cell's code: -1 empty, a colour from
 * 0, 8 a stone or 9 a bomb. balls holds the object shown for that cell. InitStart empties the grid
 * and resets the score and lives lost, then init_level fills it and sets the goal and limit. While
 * StateGame is 0, Update spends the limit and passes a released tap to tap, which selects and
 * swaps, fires a bomb or spends an item; clear_balls then removes, drops and refills until no line
 * is left. Update ends each frame by checking goal and lives and writing the four counters.
 */
using UnityEngine;
using TMPro;

// The game field: 8 by 8 cells, each holding a ball of a colour, a stone or a bomb, as a copy of
// the scene's prefab placed at the cell's whole position (x, y).
public class match3 : MonoBehaviour
{
	public maincontrolgame control;
	public GameObject[] Ball;
	public GameObject Stone;
	public GameObject Bomb;
	public GameObject[] ButtonItem;
	public GameObject[] TextItem;
	public GameObject ButtonMenu;
	// Score, balls left to the goal, moves or seconds left, lives.
	public GameObject[] TextInfo;
	/// <summary>
	/// 0 while playing, and Update does nothing at any other value, so 1 (goal reached), 2 (no
	/// lives left) or set_noactivelevel's 3 freeze the field until close_mmenu.
	/// </summary>
	public int StateGame;
	/// <summary>
	/// While above 0, each Update sets control.typegames to 8 and stops there; init_level sets 1 to
	/// 4 when bonus is 1, as Range excludes its max.
	/// </summary>
	public int bonus_friends;

	const int size = 8;
	const int stone = 8;
	const int bomb = 9;
	int[,] zona = new int[size, size];
	GameObject[,] balls = new GameObject[size, size];
	int num_color;
	int num_target;
	float limit;
	int lost_life;
	int select_x = -1;
	int select_y;

	void set_ball(int x, int y, int type)
	{
		if(balls[x, y])
		{
			DestroyObject(balls[x, y]);
		}
		zona[x, y] = type;
		balls[x, y] = null;
		if(type >= 0)
		{
			balls[x, y] = Instantiate(type < stone ? Ball[type] : (type == stone ? Stone : Bomb));
			balls[x, y].transform.parent = transform;
			place(x, y);
		}
	}

	void place(int x, int y)
	{
		if(balls[x, y])
		{
			balls[x, y].transform.position = new Vector3(x, y, 0);
		}
	}

	void set_random(int type)
	{
		int x, y;
		do
		{
			// Draws again until a ball cell turns up, so a stone or bomb never lands on another
			// one.
			x = Random.Range(0, size);
			y = Random.Range(0, size);
		}
		while(zona[x, y] >= stone);
		set_ball(x, y, type);
	}

	void swap(int x1, int y1, int x2, int y2)
	{
		int type = zona[x1, y1];
		GameObject ball = balls[x1, y1];
		zona[x1, y1] = zona[x2, y2];
		balls[x1, y1] = balls[x2, y2];
		zona[x2, y2] = type;
		balls[x2, y2] = ball;
		place(x1, y1);
		place(x2, y2);
	}

	// Marks every ball in a line of three or more of one colour, in a row or a column.
	bool find_lines(bool[,] mark)
	{
		bool found = false;
		for(int x = 0; x < size; x++)
		{
			for(int y = 0; y < size; y++)
			{
				int c = zona[x, y];
				if(c < 0 || c >= stone)
				{
					continue;
				}
				// d 0 looks along x and d 1 along y, at the three cells starting here; a longer
				// line is caught from each start, e.g. four at x 2 to 5 from starts 2 and 3.
				for(int d = 0; d < 2; d++)
				{
					int dx = 1 - d, dy = d;
					if(x + 2 * dx < size && y + 2 * dy < size && zona[x + dx, y + dy] == c && zona[x + 2 * dx, y + 2 * dy] == c)
					{
						mark[x, y] = mark[x + dx, y + dy] = mark[x + 2 * dx, y + 2 * dy] = true;
						found = true;
					}
				}
			}
		}
		return found;
	}

	// Clears the marked cells, breaks the stones beside a cleared ball, lets what stands above fall,
	// fills from the top, and clears the new lines in turn.
	void clear_balls(bool[,] mark)
	{
		do
		{
			for(int x = 0; x < size; x++)
			{
				for(int y = 0; y < size; y++)
				{
					if(!mark[x, y])
					{
						continue;
					}
					// Only balls score and break the stones beside them; the tapped bomb, marked
					// after its blast, is removed with no score.
					if(zona[x, y] >= 0 && zona[x, y] < stone)
					{
						Global.num_score += 10;
						Global.num_monet++;
						num_target--;
						for(int n = 0; n < 4; n++)
						{
							int sx = x + (n == 0 ? 1 : n == 1 ? -1 : 0), sy = y + (n == 2 ? 1 : n == 3 ? -1 : 0);
							if(sx >= 0 && sx < size && sy >= 0 && sy < size && zona[sx, sy] == stone)
							{
								set_ball(sx, sy, -1);
							}
						}
					}
					set_ball(x, y, -1);
				}
			}
			for(int x = 0; x < size; x++)
			{
				// fall counts the filled cells packed down so far: cells filled at y 1 and 3 move
				// to 0 and 1, stones and bombs included, and rows 2 to 7 refill with random
				// colours that may form new lines.
				int fall = 0;
				for(int y = 0; y < size; y++)
				{
					if(zona[x, y] >= 0)
					{
						if(fall < y)
						{
							swap(x, fall, x, y);
						}
						fall++;
					}
				}
				for(int y = fall; y < size; y++)
				{
					set_ball(x, y, Random.Range(0, num_color));
				}
			}
			mark = new bool[size, size];
		}
		while(find_lines(mark));
	}

	public void InitStart(int score)
	{
		ClearZonaBalls();
		ClearGameZona();
		Global.num_score = score;
		lost_life = 0;
		bonus_friends = 0;
	}

	public void init_level(int num_color, int num_stone, int num_target, int num_bomb, int bonus)
	{
		this.num_color = num_color;
		this.num_target = num_target;
		limit = 20 + Global.cat_reaction;
		for(int x = 0; x < size; x++)
		{
			for(int y = 0; y < size; y++)
			{
				int c;
				do
				{
					c = Random.Range(0, num_color);
				}
				while((x > 1 && zona[x - 1, y] == c && zona[x - 2, y] == c) || (y > 1 && zona[x, y - 1] == c && zona[x, y - 2] == c));
				set_ball(x, y, c);
			}
		}
		for(int i = 0; i < num_stone; i++)
		{
			set_random(stone);
		}
		for(int i = 0; i < num_bomb; i++)
		{
			set_random(bomb);
		}
		if(bonus == 1)
		{
			bonus_friends = Random.Range(1, 5);
		}
	}

	public void ClearGameZona()
	{
		select_x = -1;
	}

	public void ClearZonaBalls()
	{
		for(int x = 0; x < size; x++)
		{
			for(int y = 0; y < size; y++)
			{
				set_ball(x, y, -1);
			}
		}
	}

	public void set_noactivelevel()
	{
		StateGame = 3;
	}

	public void close_mmenu()
	{
		StateGame = 0;
	}

	public int return_num_starvictory()
	{
		return lost_life == 0 ? 3 : (lost_life == 1 ? 2 : 1);
	}

	public void init_buttonitem()
	{
		for(int i = 0; i < ButtonItem.Length; i++)
		{
			TextItem[i].GetComponent<TextMeshPro>().text = Global.item_game[i].ToString();
		}
	}

	void tap(Transform hit)
	{
		if(hit == ButtonMenu.transform)
		{
			// No return: the same tap is still checked against the items and the field.
			control.typegames = 1;
		}
		bool[,] mark = new bool[size, size];
		for(int i = 0; i < ButtonItem.Length; i++)
		{
			if(hit == ButtonItem[i].transform && Global.item_game[i] > 0)
			{
				Global.item_game[i]--;
				for(int x = 0; x < size; x++)
				{
					for(int y = 0; y < size; y++)
					{
						mark[x, y] = zona[x, y] == i;
					}
				}
				clear_balls(mark);
			}
		}
		int hx = (int)hit.position.x, hy = (int)hit.position.y;
		// A hit outside cells 0 to 7, or on an object that is not the cell's current one, stops
		// here, so buttons do not act on the grid.
		if(hx < 0 || hx >= size || hy < 0 || hy >= size || balls[hx, hy] != hit.gameObject)
		{
			return;
		}
		if(zona[hx, hy] == bomb)
		{
			int reach = 1 + Global.upgrade_bomb;
			for(int x = 0; x < size; x++)
			{
				for(int y = 0; y < size; y++)
				{
					// A square of reach cells each way, stones left out: upgrade 0 gives 3 by 3, 1
					// gives 5 by 5. The bomb, code 9, is left out too and marked on the next line.
					mark[x, y] = System.Math.Abs(x - hx) <= reach && System.Math.Abs(y - hy) <= reach && zona[x, y] < stone;
				}
			}
			mark[hx, hy] = true;
			clear_balls(mark);
			use_move();
			return;
		}
		// A tap one step across or up and down from the selection swaps; with no line the swap is
		// undone, yet a move is still spent. A tap on any other ball selects it.
		if(zona[hx, hy] < stone && select_x >= 0 && System.Math.Abs(select_x - hx) + System.Math.Abs(select_y - hy) == 1)
		{
			swap(select_x, select_y, hx, hy);
			if(find_lines(mark))
			{
				clear_balls(mark);
			}else
			{
				swap(select_x, select_y, hx, hy);
			}
			select_x = -1;
			use_move();
		}else if(zona[hx, hy] < stone)
		{
			select_x = hx;
			select_y = hy;
		}
	}

	void use_move()
	{
		if(Global.select_arcadelogicgame == 0)
		{
			limit--;
		}
	}

	void Update()
	{
		if(StateGame != 0)
		{
			return;
		}
		if(bonus_friends > 0)
		{
			control.typegames = 8;
			return;
		}
		if(Global.select_arcadelogicgame == 1)
		{
			limit -= Time.deltaTime;
		}
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(hit)
			{
				tap(hit.transform);
			}
		}
		// The goal comes first; when the moves or seconds run out, a life starts them again.
		if(num_target <= 0)
		{
			StateGame = 1;
		}else if(limit <= 0)
		{
			if(Global.cat_life > 0)
			{
				Global.cat_life--;
				lost_life++;
				limit = 20 + Global.cat_reaction;
			}else
			{
				StateGame = 2;
			}
		}
		TextInfo[0].GetComponent<TextMeshPro>().text = Global.num_score.ToString();
		TextInfo[1].GetComponent<TextMeshPro>().text = System.Math.Max(num_target, 0).ToString();
		// Rounded up, so 2.3 seconds left shows 3.
		TextInfo[2].GetComponent<TextMeshPro>().text = ((int)System.Math.Ceiling(limit)).ToString();
		TextInfo[3].GetComponent<TextMeshPro>().text = Global.cat_life.ToString();
		init_buttonitem();
	}
}
