using UnityEngine;

public class PopupDownloader : DotweenPopup
{
	/// <summary>
	/// Progress value is kept here for callers to read and set.
	/// </summary>
	public float Percent { get; set; }

	public void Downloader(string url, System.Action<bool> onResult)
	{
	}

	public void Downloader(string[] url, System.Action<bool> onStep, System.Action<bool> onResult)
	{
	}
}
