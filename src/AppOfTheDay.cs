/*
 * Shows a promoted app icon on a UITexture and opens its link when clicked. Start and OnEnable
 * pass the "NOAPPOFDAY" marker to AppOfTheDayReady, which waits a second and asks the Android
 * plugin for the app of the day. Any other string given to AppOfTheDayReady is split on '§' and,
 * with exactly four parts, supplies the icon URL, an id and the click URL. getIcon is a separate
 * path that picks an entry by weight from a cached or bundled semicolon list and refreshes the
 * cache from the web. getTryCount is shared by the retry coroutine and getIcon.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AppOfTheDay : MonoBehaviour
{
	private static AppOfTheDay instance = null;
	public static AppOfTheDay Instance {
		get
		{
				return instance;
		}
	}
	string url = string.Empty;
	string url2click = string.Empty;
	string idAppOfDay = string.Empty;
	public List<AppOfTheDayItem> lstIOS;
	public AppOfTheDayItem currentAppOfDayIos;
	public UITexture spriteButton;
	public bool succesLoad = false;
	public GameObject target;
	public string callback;
	void Start () 
	{
		if(!gameObject)
			return;
		Debug.Log("Appofday start... "+gameObject.name);
		// Always starts with the marker, so the first icon request goes through the plugin.
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void AppOfTheDayReady(string AppOfDayParams)
	{
		instance = this;
		Debug.Log("params : "+AppOfDayParams);
		if (AppOfDayParams == "NOAPPOFDAY")
		{
			// The coroutine asks the plugin once after a delay; it does not loop by itself.
			StartCoroutine(askAppOfDayAgain());
		}
		else
		{
			string[] param = AppOfDayParams.Split("§".ToCharArray());
			for(int i = 0;i < param.Length;i++)
			{
				Debug.Log("param "+i+" = "+param[i]);
			}
			if (param.Length == 4)
			{
				Debug.Log ("Load Icon URL : "+this.url);
				this.url = param[1];
	        	this.idAppOfDay = param[2];
	        	this.url2click = param[3];
				StartCoroutine(loadAppOfTheDayIcon(this.url));
				// The hierarchy is shown before the download finishes; a failed download hides it
				// again in loadAppOfTheDayIcon.
				gameObject.SetActiveRecursively(true);
	        }
	        else
	        {
	        	Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : "+param.Length);
	        }
		}
	}
	
	IEnumerator askAppOfDayAgain()
	{
        yield return new WaitForSeconds(1);
		getTryCount++;
		// After more than 20 attempts the counter is reset and the plugin is not asked this time.
		if(getTryCount > 20)
        {
            getTryCount = 0;
            yield break;
        }
        AndroidPlugin.Zalrivia.sendAppOfTheDay();
	}
	
	int getTryCount = 0;
	private void getIcon(bool forceLocal)
	{
		getTryCount++;
		// Bounds the retry through getIcon(true) when the cache is bad: at most two passes run per
		// counter reset.
		if(getTryCount > 2)
            return;
		if(succesLoad)
			return;
		// A duplicate copies the existing icon texture and removes only this component.
		if (instance != null && instance != this)
		{
			this.spriteButton.mainTexture = instance.spriteButton.mainTexture;
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);
		lstIOS = new List<AppOfTheDayItem>();
		// The cache written by loadAppListFromWeb is used unless forceLocal asks for the bundled
		// resource.
		if(File.Exists(Application.persistentDataPath + "/appofdayios") == true && forceLocal == false)
        {
			Debug.Log ("LOADING File !");
            string cachedText = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
            string[] allLines = cachedText.Split("\n".ToCharArray());
			// A cache with fewer than three lines is deleted and the list is rebuilt from the
			// bundled resource.
			if(allLines.Length < 3)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return; //Prevent FileNotFoundException : Can't open file for read c:/Documents......appofdayios
			}
            for(int i = 0 ; i < allLines.Length ; i++)
            {
                if(allLines[i] != string.Empty)
                {
                    string[] content = allLines[i].Split(";".ToCharArray());
                    // Each line needs exactly five fields: package, app name, store id, icon URL
                    // and an integer weight; int.Parse throws on a non-numeric weight.
                    if(content.Length == 5)
                    {
                        lstIOS.Add(new AppOfTheDayItem(content[3],content[0],content[1],content[2],int.Parse(content[4])));
                    }
                }
            }

			if(lstIOS.Count == 0)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return; //Prevent FileNotFoundException : Can't open file for read c:/Documents......appofdayios
			}
        }
        else
        {
            TextAsset txt = (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
            string[] allLines = txt.text.Split("\n".ToCharArray());

            for(int i = 0 ; i < allLines.Length ; i++)
            {
                if(allLines[i] != string.Empty)
                {
                    string[] content = allLines[i].Split(";".ToCharArray());
                    if(content.Length == 5)
                    {
                        lstIOS.Add(new AppOfTheDayItem(content[3],content[0],content[1],content[2],int.Parse(content[4])));
                    }
                }
            }
        }
		
		//Le jeu actuel ne doit pas apparaitre dans sa liste
		string currentPackage = PluginScript.Instance.getPName();
		// Removes the running game's own package from the candidates.
		lstIOS = lstIOS.FindAll(x => x.PackageName != currentPackage);
		
        // Builds cumulative ranges: weights 3 and 5 give [0,3] and [3,8] with total 8; pick is 1
        // to 8, and because the first match wins, pick 3 takes the first entry and 4 to 8 the
        // second, giving shares of 3/8 and 5/8.
        int weightTotal = 0;
        for (int i = 0; i < lstIOS.Count; i++)
        {
            lstIOS[i].WeightStart = weightTotal;
            weightTotal += lstIOS[i].Weight;
            lstIOS[i].WeightEnd = weightTotal;
        }
        int pick = UnityEngine.Random.Range(0, weightTotal) + 1;
        for (int i = 0; i < lstIOS.Count; i++)
        {
            if (lstIOS[i].WeightStart <= pick && lstIOS[i].WeightEnd >= pick)
            {
                currentAppOfDayIos = lstIOS[i];
				break;
            }
        }


		// No range matches when every weight is 0, since pick is then 1 and every range is [0,0];
		// a uniform pick is used instead.
		if(currentAppOfDayIos == null)
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0,lstIOS.Count)];
		}
		StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		// The fresh list is saved for a later run; the current pick already came from the older
		// list.
		StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}

	/// <summary>
	/// Re-requests only while no entry has been chosen, and resets the retry counter for the new
	/// request.
	/// </summary>
	void OnEnable()
	{
		if(currentAppOfDayIos != null)
			return;
		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void OnClick()
	{
		// An empty URL or the literal "null" from the plugin disables the click.
		if (url2click != string.Empty && url2click != "null")
		{
			AndroidPlugin.Zalrivia.logAppOfDayClick(idAppOfDay);
			Application.OpenURL(url2click);
		}
	}
	
	IEnumerator loadAppListFromWeb()
	{
		WWW www = new WWW(@"http://api.appcatalog.example/ios/appofdayios.txt");		
		yield return www;
		if (www.error == null)
		{
			// Overwrites the cache only on a successful download; it is read on the next getIcon.
			File.WriteAllText(Application.persistentDataPath + "/appofdayios",www.text);
		}
	}
	IEnumerator loadAppOfTheDayIcon(string url)
	{
		WWW www = new WWW(url);		
		yield return www;
		if (www.error == null)
		{
            this.spriteButton.mainTexture = www.texture;
			// The callback message is sent only when both target and name are set, and a missing
			// receiver is tolerated.
			if(target != null && !string.IsNullOrEmpty(callback))
			{
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// This nested type is the one the surrounding class's fields and list refer to, not the
	/// top-level class of the same name.
	/// </summary>
	public class AppOfTheDayItem
	{
		public string Icon;
		public string PackageName;
		public string AppName;
		public string AppStoreID;
		public int Weight;
        public int WeightStart;
        public int WeightEnd;
		
		public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weight)
		{
			Icon = icon;
			PackageName = packageName;
			AppName = appName;
			AppStoreID = appStoreID;
			Weight = weight;
		}
	}
}
