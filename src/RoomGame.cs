/*
 * On Start, checks the room's neighbour on each of the four sides: a door is hidden when the room
 * is connected to that neighbour and shown otherwise, so only unconnected sides keep an active
 * door.
 */
using UnityEngine;

public class RoomGame : MonoBehaviour
{

    public GameObject doorWest, doorEast, doorNorth, doorSouth;

    public Room room;

    void Start()
    {
        if (room.IsConnectedTo(room.GetLeft()))
        {
            doorWest.SetActive(false);
        }
        else
        {
            doorWest.SetActive(true);
        }

        if (room.IsConnectedTo(room.GetRight()))
        {
            doorEast.SetActive(false);
        }
        else
        {
            doorEast.SetActive(true);
        }

        if (room.IsConnectedTo(room.GetTop()))
        {
            doorNorth.SetActive(false);
        }
        else
        {
            doorNorth.SetActive(true);
        }

        if (room.IsConnectedTo(room.GetBottom()))
        {
            doorSouth.SetActive(false);
        }
        else
        {
            doorSouth.SetActive(true);
        }
    }
}
