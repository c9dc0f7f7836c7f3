/*
 * Makes a turret react when the player enters its trigger volume. The turret turns toward the
 * player while they stay inside and fires through a ShootBullet component at a fixed rate until
 * they leave. The trigger object is a child of the turret, and the parent's transform is the one
 * rotated.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class TurretTrigger : UnityEngine.MonoBehaviour
{
    public float rotateSpeed;

    public float shootRate;

    private UnityEngine.Transform turret;

    private bool shooting;

    private ShootBullet shootScript;

    public TurretTrigger()
    {
        this.rotateSpeed = 1.5F;
        this.shootRate = 1;
        this.shooting = false;
    }

    public virtual void Start()
    {
        // The parent is the turret body; this object holds only the trigger and ShootBullet.
        this.turret = this.transform.parent;
        this.shootScript = (ShootBullet)this.GetComponent(typeof(ShootBullet));
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (this.shooting || other.tag != "Player")
            return;
        this.shooting = true;
        // The shooting flag stops a second entry from scheduling another repeating Shoot. The
        // first shot comes after 0.01 s, then one every shootRate seconds.
        this.InvokeRepeating("Shoot", 0.01F, this.shootRate);
    }

    public virtual void OnTriggerStay(UnityEngine.Collider other)
    {
        // Runs every physics step for any collider inside; only the player is aimed at.
        if (other.tag != "Player")
            return;
        UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(other.transform.position - this.turret.position);
        // Each step turns a deltaTime * rotateSpeed fraction of the remaining angle, so the turret
        // eases toward the player.
        this.turret.rotation = UnityEngine.Quaternion.Slerp(this.turret.rotation, targetRotation, UnityEngine.Time.deltaTime * this.rotateSpeed);
    }

    public virtual void OnTriggerExit(UnityEngine.Collider other)
    {
        // Only the player's exit cancels firing that was started.
        if (!this.shooting || other.tag != "Player")
            return;
        this.CancelInvoke("Shoot");
        this.shooting = false;
    }

    public virtual void Shoot()
    {
        // Bullets spawn 4 units ahead of the turret along its facing.
        this.shootScript.Shoot(this.turret.position + this.turret.forward * 4, this.turret.rotation);
    }

    public virtual void Main()
    {
    }
}
