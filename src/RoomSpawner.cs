using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the level's rooms on a grid by a random walk, builds each from roomPrefab and puts the
/// player in the first.
/// </summary>
public class RoomSpawner : MonoBehaviour {

	public GameObject roomPrefab;
	public int roomCount = 6;
	public float roomSpacing = 40;
	PlayerClass player;

	void Awake () {
		player = GameObject.Find("_Game").GetComponent<PlayerClass>();
		int[] dx = {-1, 1, 0, 0};
		int[] dy = {0, 0, 1, -1};
		List<Room> rooms = new List<Room>();
		Room current = new Room(0, 0, rooms);
		rooms.Add(current);
		// The walk steps to a random side each time; a free cell gets a new room joined to the
		// one it came from, a taken cell just moves the walk there.
		while (rooms.Count < roomCount) {
			int dir = Random.Range(0, 4);
			int x = current.x + dx[dir], y = current.y + dy[dir];
			Room next = rooms.Find(r => r.x == x && r.y == y);
			if (next == null) {
				next = new Room(x, y, rooms);
				current.Connect(next);
				rooms.Add(next);
			}
			current = next;
		}
		// Rooms stay root objects with names of their own: other scripts compare root names.
		for (int i = 0; i < rooms.Count; i++) {
			GameObject g = (GameObject)Instantiate(roomPrefab, new Vector3(rooms[i].x * roomSpacing, 0, rooms[i].y * roomSpacing), Quaternion.identity);
			g.name = "Room" + i;
			g.GetComponentInChildren<RoomGame>().room = rooms[i];
			if (i == 0)
				player.startRoom = g;
			player.endRoom = g;
		}
		GameObject.Find("_Player").transform.position = player.startRoom.transform.position + Vector3.up;
	}
}
