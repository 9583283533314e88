/*
 * Plays a hit sound and a short-lived effect on every hit, subtracts damage only from objects
 * tagged Enemy, and fires the Animator's Death trigger when health is at or below zero.
 */
using UnityEngine;
namespace Taltetix.FPSFramework{
public class Damageable : MonoBehaviour
{

	public GameObject damageEffect;
  public AudioClip damageSound;
  private AudioSource audioSource;
	public float totalHealth;

	// Health variable
	private float health;

	private Animator anim;

	// Death variable
	private bool dead;

	void Start()
	{
		anim = GetComponent<Animator>();
		health = totalHealth;
	}

	public void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
	{
		AudioSource.PlayClipAtPoint(damageSound, transform.position, 1);
		var clone = Instantiate (damageEffect, location, transform.rotation);
		 Destroy (clone, 0.6f);
		if (gameObject.tag == "Enemy" )
		{
			health -= damage;
		}
		if (health <= 0 )
		{
			// The dead flag keeps later hits from firing Death again.
			if (dead)
				return;
			dead = true;
			anim.SetTrigger ("Death");
		}
	}
}
}
