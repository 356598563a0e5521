using UnityEngine;

/// <summary>
/// Where the board's squares lie: the local position of square (0,0), the step between columns
/// and rows, and the board's scale (1 when a square is 160 units).
/// </summary>
public interface Metrics {
	Vector3 zero();
	float dx();
	float dy();
	float boardScale();
}
