/*
 * Lays random track prefabs end to end along z: when this object enters a collider whose name
 * contains finishline1, one of two held pieces is swapped for a new one a piece length further on,
 * plus a finish line just before it.
 */
using UnityEngine;

[System.Serializable]
public class trackInstantiation : MonoBehaviour {
	private GameObject FirstTrack;
	private GameObject SecondTrack;
	public Vector3 position = new Vector3(0, 0, 0);
	public bool trackBool = true;
	public float endPoint = 1574.051f;
	public float other = 229.754f;
	public GameObject[] Track = new GameObject[3];
	public GameObject TimeFinishLine;
	
	public virtual void Start () {
		trackBool = true;
		var r = Random.Range(0, 3);
		
		// Moves the spawn point on by one piece length; with the defaults the first piece lands at
		// z 1803.805.
		endPoint += other;
		Destroy(SecondTrack);
		SecondTrack = (Instantiate(Track[r], new Vector3(position.x, position.y, endPoint), Quaternion.identity) as GameObject);
		trackBool = !trackBool;
		Instantiate(TimeFinishLine, new Vector3(0, 0, endPoint - 60.71f), Quaternion.identity);
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnTriggerEnter (Collider col) {
		print("entertrigger");
		if (col.name.Contains("finishline1")) {
			print("inside timefinish");
			// Disabling the collider keeps the same line from spawning another piece.
			col.collider.enabled = false;
			var r = Random.Range(0, 3);
			
			endPoint += other;
			if (trackBool) {
				print("if");
				Destroy(SecondTrack);
				SecondTrack = (Instantiate(Track[r], new Vector3(position.x, position.y, endPoint), Quaternion.identity) as GameObject);
			}
			else {
				if (!trackBool) {
					print("enter");
					Destroy(FirstTrack);
					FirstTrack = (Instantiate(Track[r], new Vector3(position.x, position.y, endPoint), Quaternion.identity) as GameObject);
				}
			}
			trackBool = !trackBool;
			Instantiate(TimeFinishLine, new Vector3(0, 0, endPoint - 60.71f), Quaternion.identity);
		}
	}
}
