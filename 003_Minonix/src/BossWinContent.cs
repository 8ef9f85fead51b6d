/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class BossWinContent : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
