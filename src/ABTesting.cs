/*
 * Puts the player in a weighted random test group once, stores it in PlayerPrefs so later launches
 * reuse it, and on Awake sends the group and version string to the tracking plugin.
 */
using UnityEngine;

public class ABTesting : MonoBehaviour {

	public int ngroups;
	public int[] repartitions;

	int group_;

  	public string version;

	public int group {
		get {
			if ( group_ == 0 ) {
				group_ = PlayerPrefs.GetInt("abtesting_group");
				if ( group_ == 0 && !PlayerPrefs.HasKey("abtesting_group") ){
					int total = 0;
					foreach ( int weight in repartitions ) {
						total += weight;
					}
					// Weighted pick: with repartitions {70, 30} the total is 100; r = 85 fails 85
					// < 70, drops to 15, and 15 < 30 picks group 1.
					int r = Random.Range(0, total);
					for ( int i = 0 ; i < ngroups ; i ++ ) {
						if ( r < repartitions[i] ) {
							group_ = i;
							break;
						}
						r -= repartitions[i];
					}
					
					
					PlayerPrefs.SetInt("abtesting_group", group_);
					PlayerPrefs.Save ();
				}
			}
			return group_;
		}
	}

    void Awake () {
		PluginScript.Instance.track ( "ABTesting/group" +  group + "/version"+version);
    }
}
