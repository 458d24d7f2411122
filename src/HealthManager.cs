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

	// The weapons' hit goes on as ApplyDamage, which lowers health here and wakes EnemyShooting.
	public void ReceiveDamage(TPSA_Damage dmg)
	{
		SendMessage("ApplyDamage", dmg.Damage, SendMessageOptions.DontRequireReceiver);
	}

	// A friend's shot arrives as ApplyDamage too.
	void ApplyDamage(float damage)
	{
		health -= Mathf.RoundToInt(damage);
	}
}
