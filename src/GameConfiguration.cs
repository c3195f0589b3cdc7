/*
 * Holds static gameplay tuning values. The getters pick the block speed, score multiplier and
 * spawn pause from the easyMode flag, which LoadConfiguration sets from saved preferences.
 */
using UnityEngine;

public class GameConfiguration : MonoBehaviour
{
	public static string	GAME_VERSION = "1.1";

	public static float	TRASH_DEZACTIVATION_TIME = 10;

	public static float	BLOCK_LIST_PADDING = 0.1f;

	public static float	BLOCK_GENERATION_PAUSE_FAST = 2.8f;

	public static float	BLOCK_GENERATION_PAUSE_SLOW = 5.5f;

	public static float	BLOCK_SPEED = 0.4f;

	public static float	BLOCK_SPEED_EASY = 0.25f;
	public static int	SPEED_POINTS_MULTIPLIER = 2;
	public static int	EASY_POINTS_MULTIPLIER = 1;

	public static bool	easyMode = true;

	public static bool	touchUsed = false;

	public static float GetBlockSpeed()
	{
		if(easyMode)
		{
			return BLOCK_SPEED_EASY;
		}
		else
		{
			return BLOCK_SPEED;
		}
	}

	public static int GetPointsMultiplier()
	{
		if(easyMode)
		{
			return EASY_POINTS_MULTIPLIER;
		}
		else
		{
			return SPEED_POINTS_MULTIPLIER;
		}
	}

	public static float GetGenerationPauseTime()
	{
		if(easyMode)
		{
			return BLOCK_GENERATION_PAUSE_SLOW;
		}
		else
		{
			return BLOCK_GENERATION_PAUSE_FAST;
		}
	}

	public static void LoadConfiguration()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so easy mode is the default; any nonzero
		// "speed" value selects the fast settings.
		easyMode = (PlayerPrefs.GetInt("speed") == 0);
	}
}
