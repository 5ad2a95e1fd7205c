/*
 * Describes one promoted game's store ids and images; a platform counts as available when its id
 * differs from string.Empty.
 */
using System;
[Serializable]
public class GamePromo
{
	public string name;
	public string android_id;
	public string ios_id;
	public string image_portrait;
	public string image_landscape;
	public string image_icon;

	public bool IsAndroidAvailable()
	{
		return android_id != string.Empty;
	}

	public bool IsIOSAvailable()
	{
		return ios_id != string.Empty;
	}
}
