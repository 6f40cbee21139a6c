/*
 * Brings an environment object and its traffic into line with `enablesEnv`, then raises
 * `EnvVisible` or `EnvInvisible` to match. Nothing happens when the object's active state already
 * matches, so the events fire only on an actual change.
 */
using UnityEngine;

public class EnvTrigger : MonoBehaviour {
	public GameObject envToControl;
	public GameObject traffic;
	public bool enablesEnv = false;

	public delegate void EnvTriggerDelegate();
	public event EnvTriggerDelegate EnvVisible;
	public event EnvTriggerDelegate EnvInvisible;
	
	// Use this for initialization
	void Start () {
		
	}

	void CallEvents()
	{
		if (enablesEnv == true)
		{
			if (EnvVisible != null)
			{
				EnvVisible();
			}
		}
		else
		{
			if (EnvInvisible != null)
			{
				EnvInvisible();
			}
		}
	}

	public void ProcessEnv()
	{
		if (envToControl.gameObject.activeSelf != enablesEnv)
		{
			envToControl.gameObject.SetActive(enablesEnv);

			if (traffic)
			{
				traffic.SetActive(enablesEnv);
				// Expects every child of `traffic` to carry a `KTTraffic`, which is started or
				// stopped along with it.
				for (int i = 0; i < traffic.transform.childCount; ++i)
				{
					KTTraffic t = traffic.transform.GetChild(i).GetComponent<KTTraffic>();
					t.Move(enablesEnv);
				}
			}

			CallEvents();
		}
	}
}
