/*
 * Places this object at grid cell (x, y) using the board metrics' origin and cell size, shifted up
 * by half a cell.
 */
using UnityEngine;

public class grille : MonoBehaviour {
	public int x;
	public int y;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void fixme(CheckersRules metrics) {
		transform.localPosition = metrics.zero() + metrics.dx() * Vector3.right * x + metrics.dy() * Vector3.up * (y+0.5f);
	}
}
