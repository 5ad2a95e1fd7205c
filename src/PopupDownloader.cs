using System.Collections;
using UnityEngine;

public class PopupDownloader : DotweenPopup
{
	/// <summary>
	/// Progress value is kept here for callers to read and set.
	/// </summary>
	public float Percent { get; set; }

	public void Downloader(string url, System.Action<bool> onResult)
	{
		Downloader(new string[] { url }, null, onResult);
	}

	public void Downloader(string[] url, System.Action<bool> onStep, System.Action<bool> onResult)
	{
		StartCoroutine(Download(url, onStep, onResult));
	}

	/// <summary>
	/// Fetches the urls in turn; each one's success goes to onStep, and onResult is true only
	/// when all of them succeeded.
	/// </summary>
	private IEnumerator Download(string[] urls, System.Action<bool> onStep, System.Action<bool> onResult)
	{
		Show();
		Percent = 0f;
		bool result = true;
		for (int i = 0; i < urls.Length; i++)
		{
			WWW www = new WWW(urls[i]);
			yield return www;
			bool success = string.IsNullOrEmpty(www.error);
			result &= success;
			Percent = (i + 1f) / urls.Length;
			if (onStep != null)
				onStep(success);
		}
		if (onResult != null)
			onResult(result);
		Hide();
	}
}
