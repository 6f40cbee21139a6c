/*
 * Exposes a shared instance that opens a native share view with a message. The native function is
 * bound through __Internal and called only on iPhone, passing this object's name.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour
{
	private static ShareController sharedInstance;
	
	[DllImport ("__Internal")]
	private static extern void showShareView(string gameobjectName, string message);
	
	void Awake ()
	{
		// Only the first instance is stored as shared; later instances are not.
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	void Start ()
	{
	
	}
	
	public static ShareController SharedController()
	{
		return sharedInstance;
	}

	public void ShowView(string message)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			showShareView(gameObject.name, message);
		}
	}
}
