// Stands in for the ShareBunch Android share plug-in, not its code: the text is printed, as the
// phone's share sheet would get it.
using UnityEngine;

public class ShareBunch
{
	private static ShareBunch instance = new ShareBunch();

	public static ShareBunch GetInstance()
	{
		return instance;
	}

	public void ShareText(string text)
	{
		Debug.Log("share: " + text);
	}
}
