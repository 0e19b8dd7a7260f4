// Stand-in for the RageSpline plug-in (vector shapes; not here): a shape that holds its fill colours.
using UnityEngine;
using UnityEngine.Headless;

public class RageSpline : MonoBehaviour, IDescribed
{
	public Color fillColor1 = Color.white, fillColor2 = Color.white;
	public void SetFillColor1(Color color) { fillColor1 = color; }
	public void SetFillColor2(Color color) { fillColor2 = color; }
	public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics) { }
	public string Describe() { return "fill " + fillColor1; }
}
