using UnityEngine;

public class HealthManager : MonoBehaviour {

    public int maxHealth;
	public int health = 350;

	void Start () {
        // Copies the inspector or default health at start, so maxHealth keeps the starting value.
        maxHealth = health;
	}

    void Update()
    {
    }
}
