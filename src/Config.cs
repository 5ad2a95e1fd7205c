/*
 * Keeps mine win and loss counts and a local high score in PlayerPrefs under fixed keys, each read
 * as 0 when unset, next to the store link constants used for sharing.
 */
using UnityEngine;

public class Config {
	#region Mines
	protected const string MineWinKey = "MineWinKey";
	protected const string MineLoseKey = "MineLoseKey";
	protected const string MineHighScore = "MineHighScore";
	#endregion

	#region Share

    public const string IOS_ID = "YOUR_IOS_APP_ID";

    public const string IOS_URL = "itms-apps://itunes.apple.com/app/id" + IOS_ID;
    public const string ANDROID_URL = "market://details?id=";

	#endregion

    #region Flags
    public static int MineWin {
		get {
			return PlayerPrefs.GetInt (MineWinKey, 0);
		}
		set { PlayerPrefs.SetInt (MineWinKey, value); }
	}

	public static int MineLose {
		get {
			return PlayerPrefs.GetInt (MineLoseKey, 0);
		}
		set { PlayerPrefs.SetInt (MineLoseKey, value); }
	}

	public static int LocalHighScore {
		get {
			return PlayerPrefs.GetInt (MineHighScore, 0);
		}
		set { 
			// The setter only ever raises the stored score: setting 120 over a stored 150 leaves
			// 150, and an equal value is not written.
			int old = PlayerPrefs.GetInt (MineHighScore, 0);
			if (value > old) {
				PlayerPrefs.SetInt (MineHighScore, value);
			}
		}
	}

	#endregion
}
