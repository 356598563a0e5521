/*
 * At Awake, removes its own game object unless the platform is one of the two chosen, or when
 * disableAmazon is set and Core.IsAmazon() is true.
 */
using UnityEngine;
using AndroidPlugin;

public class EnableAndroid : MonoBehaviour {
	public RuntimePlatform plateforme1;
	public RuntimePlatform plateforme2;
	public bool disableAmazon;

	void Awake()
	{	
		if(Application.platform != plateforme1 && Application.platform != plateforme2 )
		{
			gameObject.SetActive(false);
			// Deactivating first hides it at once; Destroy only completes later in the frame.
			Destroy(gameObject);
		}
		else if(disableAmazon && Core.IsAmazon())
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
