/*
 * Tracks the hero's health, mirrors it to the fill image and to TPSA_PlayerController, and ends
 * the level through UIManager when it reaches zero. TakeDamage accepts at most one hit per 0.8
 * seconds through canHit and the Hitting coroutine, and ignores hits while the game is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {
	public float MaxHealth = 100;
	public float CurrentHealth;
	public Image PlayerSlider;
	public bool Herodie;
	private Animator anim;  // animation controller
  public bool canHit;
  private UIManager UIM;
  public GameObject ScreenBlood;
    // Use this for initialization
	void Start () {
    canHit = true;
    if (GameObject.Find("UIManager"))
    {
      UIM = GameObject.Find("UIManager").GetComponent<UIManager>();
    }
    CurrentHealth = MaxHealth;
		GetComponent<TPSA_PlayerController>().Health = MaxHealth;
	// The fill is health divided by 100, so 75 health gives 0.75.
	PlayerSlider.fillAmount = CurrentHealth/100;
		anim = GetComponent<Animator> ();  // hero animator
	}
  IEnumerator Hitting()
  {
    yield return new WaitForSeconds(0.8f);
    canHit = true;
  }

  IEnumerator SetScreenBlood()
  {
    ScreenBlood.SetActive(true);
    yield return new WaitForSeconds(0.2f);
    ScreenBlood.SetActive(false);
  }

  // EnemyShooting's hits arrive as ApplyDamage.
  void ApplyDamage(float Damage)
  {
    TakeDamage(Damage);
  }

  public void TakeDamage(float Damage)
  {
    print("Player TakeDamage() Called! ");

    // Health can go below zero: 10 health and 20 damage leaves -10, which still triggers the death
    // check below.
    if (CurrentHealth > 0 && canHit && !UIM.PauseFlag)
    {
      canHit = false;
      StartCoroutine(Hitting());
      CurrentHealth -= Damage;
      PlayerSlider.fillAmount = CurrentHealth / 100;
      GetComponent<TPSA_PlayerController>().Health = CurrentHealth;
      print(" HERO Current Health" + CurrentHealth / 100);
      StartCoroutine(SetScreenBlood());
    }

    // The hero dies once, on the first call at zero health.
    if (CurrentHealth <= 0 && !Herodie)
    {
      print(" Current health is 0" + CurrentHealth);
      HeroDie();
    }
  }

	void HeroDie() {

		GetComponent<TPSA_PlayerController> ().Die ();
		GetComponent<TPSA_PlayerController> ().IsDead = true;
    print(" HERO DIE Level Failed! : " + CurrentHealth);
		Herodie = true;
    UIM.ShowLevelFail();
		}
}
