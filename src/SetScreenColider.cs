/*
 * Moves two border objects to the top-centre and bottom-centre of the in-play camera's view, 5
 * units from the camera, so Borders needs at least two entries.
 */
using UnityEngine;
public class SetScreenColider : MonoBehaviour {
	public GameObject[] Borders;
	public Camera inplayCamera;

    void Start () {
		Borders[0].transform.position = inplayCamera.ScreenToWorldPoint(new Vector3((inplayCamera.pixelWidth / 2), inplayCamera.pixelHeight, 5)); // middle top
		Borders[1].transform.position = inplayCamera.ScreenToWorldPoint(new Vector3((inplayCamera.pixelWidth / 2), 0, 5)); // middle bottom
	}
}
