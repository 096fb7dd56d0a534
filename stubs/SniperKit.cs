// Stand-in for the sniper kit: the bullet, what a bullet hits, hit points and the guns' crosshairs.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
    public Vector3 pointShoot;
    public int Damage;
    public float HitForce;
}

public class AS_BulletHiter : MonoBehaviour
{
    public virtual void OnHit(RaycastHit hit, AS_Bullet bullet) { }
    public void AddAudio(Vector3 point) => Debug.Log("impact sound at " + point);
}

public class DamageManager : MonoBehaviour
{
    public int HP = 100;
    public void ApplyDamage(int damage, Vector3 force, float distance, int suffix) => HP -= damage;
}

public class SniperScript : MonoBehaviour { public Texture DefaultCrosshair, SniperCrosshair; }
