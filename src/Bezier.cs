using UnityEngine;

/// <summary>
/// Cubic Bezier curve from p0 to p3 pulled by the control points p1 and p2.
/// </summary>
public class Bezier {
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	public Bezier(Vector3 start, Vector3 control_1, Vector3 control_2, Vector3 end) {
		p0 = start;
		p1 = control_1;
		p2 = control_2;
		p3 = end;
	}

	/// <summary>
	/// The point at t in [0, 1]: t = 0 is the start, t = 1 the end.
	/// </summary>
	public Vector3 GetPointAtTime(float t) {
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}
}
