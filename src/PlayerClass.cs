using UnityEngine;
using System.Collections;

/// <summary>
/// The run's state on "_Game": class stats, HP, floor and powers, and the handlers that Action
/// sends by the name of the Interact object used.
/// </summary>
public class PlayerClass : MonoBehaviour {

	// One entry per class, in ChooseClass's order: Thief, Archer, Barbarian, Witch.
	[System.Serializable]
	public class ClassStats {
		public float maxHP, strength, luck, critChance;
	}
	public ClassStats[] things;

	public int myClass;
	public float currentHP;
	public int currentXP;
	public int currentFloor = 1;
	public int gold;
	public float mana;
	public GameObject startRoom, endRoom;
	// True until a class is chosen, and again once the run has ended.
	public bool busy = true;
	public bool hasEyes, invis, rage, lifeLeech, splash, god, bonusItem;
	public float critPower = 2;
	public float leechLife = 0.1f;
	public float invisTime = 10;
	// itemIndex marks which itemChoices have dropped, so it needs the same length.
	public GameObject[] itemChoices;
	public bool[] itemIndex;
	public GameObject[] commonItems;

	void Awake () {
		// Kept across floors; the run's end and Options' quit destroy both.
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(GameObject.Find("_Player"));
	}

	public void Thief () { SetClass(0); }
	public void Archer () { SetClass(1); }
	public void Barbarian () { SetClass(2); }
	public void Witch () { SetClass(3); }

	void SetClass (int c) {
		myClass = c;
		currentHP = things[c].maxHP;
		busy = false;
	}

	public void hit (float damage, bool ranged) {
		if (busy)
			return;
		currentHP = Mathf.Max(currentHP - damage, 0);
		// DeathTitle's message: 0 for a melee blow, 1 for any other.
		if (currentHP == 0)
			EndRun(ranged ? 1 : 0);
	}

	public void Finish () {
		EndRun(2);
	}

	void EndRun (int cause) {
		PlayerPrefs.SetInt("c", cause);
		busy = true;
		Destroy(gameObject);
		Destroy(GameObject.Find("_Player"));
		Application.LoadLevel("Death");
	}

	IEnumerator SetInvis () {
		invis = true;
		yield return new WaitForSeconds(invisTime);
		invis = false;
	}

	void Chest (GameObject g) {
		g.GetComponent<ItemBox>().OpenCrate();
		MessageList.Instance.AddMessage("Opened Chest", MyColors.Yellow);
	}

	void Gold (GameObject g) {
		gold += Take(g, " Gold", MyColors.Yellow);
	}

	void HealthPotion (GameObject g) {
		currentHP = Mathf.Min(currentHP + Take(g, " HP", MyColors.Red), things[myClass].maxHP);
		audio.clip = g.GetComponent<Items>().snd[0];
		audio.Play();
	}

	void ManaPotion (GameObject g) {
		mana += Take(g, " Mana", MyColors.Blue);
		audio.clip = g.GetComponent<Items>().snd[0];
		audio.Play();
	}

	void GoChange (GameObject g) {
		currentFloor++;
		MessageList.Instance.AddMessage("Floor " + currentFloor, MyColors.White);
		Application.LoadLevel("Roguelike");
	}

	void Eyes (GameObject g) { hasEyes = true; Found(g); }
	void Berzerk (GameObject g) { rage = true; Found(g); }
	void Leech (GameObject g) { lifeLeech = true; Found(g); }
	void Splash (GameObject g) { splash = true; Found(g); }
	void Bonus (GameObject g) { bonusItem = true; Found(g); }
	void Cloak (GameObject g) { StartCoroutine("SetInvis"); Found(g); }

	// Posts "+ power what" and destroys the item (at frame end, so it can still be read).
	int Take (GameObject g, string what, Color color) {
		int power = g.GetComponent<Items>().power;
		MessageList.Instance.AddMessage("+ " + power + what, color);
		Destroy(g);
		return power;
	}

	void Found (GameObject g) {
		MessageList.Instance.AddMessage("Found " + g.name, MyColors.Orange);
		Destroy(g);
	}
}
