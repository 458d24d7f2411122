/*
 * Paces an enemy's melee or shuriken attacks with a randomized cooldown. Update grows a timer
 * toward a threshold that is rerolled every frame. Attack acts only for enemies without a bat,
 * once the timer reaches that threshold: it sets the hitting flag, resets the timer and starts an
 * animation when the game and both fighters allow it. StopAttack then clears the flag and the
 * melee animation 0.8 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AIEnemyHit : MonoBehaviour {

	public bool hasBat;
	public float maxAttackCoolDown = 3f;
    public float attackCoolDown = 4f;
    public float healthDecValue = 10f;

	private Animator anim;
    private float currentAttackTime;
    private float randomCooldown;
    private MyGameManager GM;
	
	void Start(){
        anim = GetComponent<Animator>();
        if (GameObject.Find("GameManager"))
            GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
    }
	
	void Update(){
        // With attackCoolDown 4, the threshold lands anywhere between 2 and 4 on each frame.
        randomCooldown = Random.Range(attackCoolDown / 2, attackCoolDown);
        if (currentAttackTime <= randomCooldown)
            currentAttackTime += Time.deltaTime;
    }

    public void Attack(){
        // if hero has died, don't attack
        if (GameObject.Find("Player") && GameObject.Find("Player").GetComponent<Animator>().GetBool("PersonDead"))
            return;
        if (!hasBat){
            if (currentAttackTime >= randomCooldown){
                GetComponent<IsHittingScript>().isHitting = true;
                // The timer is reset before the checks below, so a blocked attack still spends the
                // cooldown.
                currentAttackTime = 0;
                
                if (!GM.CarActivated && !GetComponent<NavAgentMove>().FollowObject.GetComponent<PlayerHealth>().Herodie && !GetComponent<MyEnemyAI>().isDead && GetComponent<MyEnemyAI>().CanHit){
                    if (gameObject.tag == "EnemyShuriken")
                    {
                        anim.SetTrigger("Throw_Shuriken");
                        GetComponent<Shuriken_Enemy>().ThrowShuriken1();
                    }
                    else
                    {
                        anim.SetBool("Attack1", true);
                    }
                }
                
                StartCoroutine(StopAttack());
            }
        }
    }

    IEnumerator StopAttack(){
        yield return new WaitForSeconds(0.8f);
        if (!hasBat)
        {
            GetComponent<IsHittingScript>().isHitting = false;
            anim.SetBool("Attack1", false);
        }
    }
}
