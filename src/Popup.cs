/*
 * A one-button dialog. Show fills in the texts, stores the callback and activates the object; the
 * button handler runs that callback if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
	public delegate void PopupDelegate();

	public Text titleText;
	public Text msgText;
	public Text buttonText;

	/// <summary>
	/// The callback is static, so all popups share it and each Show replaces the one before.
	/// </summary>
	public static event PopupDelegate Button1Callback;
	
	void Start ()
	{
	
	}
	
	public void Show(string title, string msg, string btnText, PopupDelegate callback)
	{
		titleText.text = title;
		msgText.text = msg;
		buttonText.text = btnText;
		Button1Callback = callback;
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Button1Pressed()
	{
		if (Button1Callback != null) {
			Button1Callback();
		}
	}
	
	public bool IsVisible()
	{
		return gameObject.activeSelf;
	}
}
