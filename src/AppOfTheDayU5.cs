/*
 * Fetches a promoted app icon and shows it on AppOfTheDayTexture components, opening the app's
 * link from Clicked. Start and OnEnable pass the "NOAPPOFDAY" marker to AppOfTheDayReady, which
 * waits a second and asks the Android plugin; any other string is split on '§' and, with four
 * parts, gives icon URL, id and click URL. getIcon picks an entry by cumulative weight from a
 * cached or bundled list of semicolon records and refreshes the cache from the web. Unlike the
 * UITexture variant, nothing is hidden on failure and nothing is logged for malformed parameters.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class AppOfTheDayU5 : MonoBehaviour {



	private static AppOfTheDayU5 instance = null;
	public static AppOfTheDayU5 Instance {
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
	public bool succesLoad = false;
	public GameObject target;
	public string callback;
    /// <summary>
    /// When empty, it is filled from the scene on the first successful download and reused after
    /// that.
    /// </summary>
    public AppOfTheDayTexture[] icons;
	
	void Start () 
	{
		if(!gameObject)
			return;
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void AppOfTheDayReady(string AppOfDayParams)
	{
		instance = this;
		if (AppOfDayParams == "NOAPPOFDAY")
		{
			StartCoroutine(askAppOfDayAgain());
		}
		else
		{
			string[] param = AppOfDayParams.Split("§".ToCharArray());
			for(int i = 0;i < param.Length;i++)
			{
				Debug.Log("param "+i+" = "+param[i]);
			}
			// Other part counts are ignored silently; param[0] is not read.
			if (param.Length == 4)
			{
				this.url = param[1];
	        	this.idAppOfDay = param[2];
	        	this.url2click = param[3];
				StartCoroutine(loadAppOfTheDayIcon(this.url));
	        }
		}
	}
	
	IEnumerator askAppOfDayAgain()
	{
        yield return new WaitForSeconds(1);
		getTryCount++;
		// One plugin request per call; after more than 20 the counter resets and the request is
		// skipped.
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
		// getTryCount is shared with the retry coroutine, and this limit also bounds the
		// getIcon(true) retries below.
		if(getTryCount > 2)
            return;
		if(succesLoad)
			return;
		// A duplicate removes only this component and copies no texture.
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);
		lstIOS = new List<AppOfTheDayItem>();
		if(File.Exists(Application.persistentDataPath + "/appofdayios") == true && forceLocal == false)
        {
            string cachedText = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
            string[] allLines = cachedText.Split("\n".ToCharArray());
			// Fewer than three lines means a bad cache: it is deleted and the bundled list is used
			// instead.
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
                    // Field order is package, app name, store id, icon URL, integer weight;
                    // int.Parse throws on a bad weight.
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
		// The running game is never offered as its own app of the day.
		lstIOS = lstIOS.FindAll(x => x.PackageName != currentPackage);
		
        // Weights 2 and 6 give ranges [0,2] and [2,8]; pick runs 1 to 8, so picks 1 and 2 choose
        // the first entry and 3 to 8 choose the second.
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


		// Reached when all weights are 0; falls back to a uniform random entry.
		if(currentAppOfDayIos == null)
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0,lstIOS.Count)];
		}
		
		StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		// Refreshes the cache for a later run only; the icon already comes from the current list.
		StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}

	void OnEnable()
	{
		// Skips a new request once an entry exists; otherwise resets the counter and asks again.
		if(currentAppOfDayIos != null)
			return;
		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void Clicked()
	{
		// A click does nothing when the plugin gave no URL or the text "null".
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
			// Only a successful download replaces the cached list.
			File.WriteAllText(Application.persistentDataPath + "/appofdayios",www.text);
		}
	}
	IEnumerator loadAppOfTheDayIcon(string url)
	{
		WWW www = new WWW(url);		
		yield return www;
		if (www.error == null)
		{
            // The search covers the whole scene, not just this object's children.
            if(icons.Length == 0)
            {
                icons = FindObjectsOfType<AppOfTheDayTexture>();
            }
            foreach(AppOfTheDayTexture icon in icons)
            {
                icon.SetTexture(www.texture);
            }
			// Fires only after a successful download, and only when both target and method name
			// are set.
			if(target != null && !string.IsNullOrEmpty(callback))
			{
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			}
		}		
	}
}
