/*
 * Plays the "Sound_CutTable" sound through the audio manager whenever a collider tagged "Knife"
 * enters this object's trigger.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game {
	public class Board: MonoBehaviour {
		void OnTriggerEnter(Collider other) {
			if (other.transform.tag == "Knife") {
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_CutTable");
			}
		}
	}
}
