/*
 * Fills a room with enemies once, on Start. It takes a random count between minCount and maxCount,
 * adding one to each bound after floor 1 unless the spawner is for items, and picks random prefabs
 * from the list for the current floor. Each one is placed inside a sphere of radius roomSize at
 * the prefab's own height and activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour {

	public float maxCount, minCount;
	public float roomSize = 20f;
	public List<FloorEnemies> enemies = new List<FloorEnemies>();
	PlayerClass player;
	public bool items;
	public int maxFloors = 6;

	void Start () {
		player = GameObject.Find("_Game").GetComponent<PlayerClass>();
		if (player.currentFloor > 1 && !items) {
			minCount++;
			maxCount++;
		}
		// Float range, so the loop runs a whole number of times rounded up; min 2 and max 4 giving
		// 2.3 spawns 3.
		maxCount = UnityEngine.Random.Range(minCount, maxCount);
		// The clamped floor indexes enemies, so the list needs an entry for each floor value it
		// can take.
		player.currentFloor = Mathf.Clamp(player.currentFloor, 0, maxFloors);
		for (int i = 0; i < maxCount; i++) {
			Vector3 pos = UnityEngine.Random.insideUnitSphere*roomSize+transform.position;
			int rand = UnityEngine.Random.Range(0, enemies[player.currentFloor].enemy.Length);
			pos.y = enemies[player.currentFloor].enemy[rand].transform.position.y;
			GameObject spawned = (GameObject)Instantiate(enemies[player.currentFloor].enemy[rand], pos, enemies[player.currentFloor].enemy[rand].transform.rotation);
			spawned.SetActive(true);
		}
	}
	/// <summary>
	/// Serializable so the Inspector can edit each floor's prefab array.
	/// </summary>
	[System.Serializable]
	public class FloorEnemies {
		public GameObject[] enemy;
	}

}
