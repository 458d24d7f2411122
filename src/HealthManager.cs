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

	// The weapons' hit lowers health and goes on to EnemyShooting as its ApplyDamage.
	public void ReceiveDamage(TPSA_Damage dmg)
	{
		health -= Mathf.RoundToInt(dmg.Damage);
		SendMessage("ApplyDamage", dmg.Damage, SendMessageOptions.DontRequireReceiver);
	}
}
