/*
 * Each frame, fades the renderer's material color from colorStart to colorEnd and back, taking
 * duration seconds each way.
 */
using UnityEngine;

[System.Serializable]
public class color : MonoBehaviour {
	public Color colorStart = Color.white;
	public Color colorEnd = Color.red;
	public float duration = 1.0f;
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		var t = Mathf.PingPong(Time.time, duration) / duration;
		renderer.material.color = Color.Lerp(colorStart, colorEnd, t);
	}
}
