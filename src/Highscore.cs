using UnityEngine;

// The leaderboard: opens the platform's board, and reports the game's total score once the shop
// asks for it through Global.star_send.
public class Highscore : MonoBehaviour
{
	public void showLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	void Update()
	{
		if(Global.star_send == true)
		{
			Social.ReportScore(Global.score_all_game, "score_all_game", success => {});
			Global.star_send = false;
		}
	}
}
