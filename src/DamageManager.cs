/*
 * Tracks hit points, plays a random hit clip on each hit and, once HP reaches zero or below,
 * spawns Effect and destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageManager : MonoBehaviour
{
    public AudioClip[] HitSound;
    public GameObject Effect;
    public int HP;
    public AudioSource source;
    public DamageManager()
    {
        HP = 100;
    }

    public virtual void ApplyDamage(int damage)
    {
        // Once HP has gone negative, further hits do nothing.
        if (HP < 0)
            return;
        if (HitSound.Length > 0)
            AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], transform.position);
        // From 100, four hits of 30 give 70, 40, 10 and −20, and Dead runs on the fourth.
        HP -= damage;
        if (HP <= 0)
            Dead();
    }

    private void Dead()
    {
        if (Effect)
            Instantiate(Effect, transform.position, transform.rotation);
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
