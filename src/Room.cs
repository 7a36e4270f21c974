using System.Collections.Generic;

/// <summary>One room of a level's grid, with the doorways that join it to its neighbours.</summary>
public class Room {

	public int x, y;
	List<Room> rooms;
	List<Room> connections = new List<Room>();

	public Room (int x, int y, List<Room> rooms) {
		this.x = x;
		this.y = y;
		this.rooms = rooms;
	}

	public Room GetLeft () { return At(x - 1, y); }
	public Room GetRight () { return At(x + 1, y); }
	public Room GetTop () { return At(x, y + 1); }
	public Room GetBottom () { return At(x, y - 1); }

	public bool IsConnectedTo (Room r) {
		return r != null && connections.Contains(r);
	}

	public void Connect (Room other) {
		connections.Add(other);
		other.connections.Add(this);
	}

	Room At (int ax, int ay) {
		return rooms.Find(r => r.x == ax && r.y == ay);
	}
}
