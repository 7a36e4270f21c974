/*
 * Forces a full garbage collection every frameFreq frames; frameFreq must be positive for the
 * modulo.
 */
using UnityEngine;


internal class GarbageCollectManager : MonoBehaviour {

    public int frameFreq = 30;
	
    void Update() {
        if (Time.frameCount % frameFreq == 0) {
			System.GC.Collect();
		}
	}
}
