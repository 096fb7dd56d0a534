/*
 * Turns a bullet's raycast hit on this capsule into scaled damage on a linked damage component,
 * then plays hit audio, runs the base hit handling and removes the bullet component.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class Hit_Body : AS_BulletHiter {
        public int Suffix;

        public DamageManager damageManage;
        public float DamageMult = 1;

        // Use this for initialization
        void Start() {
                // Looks up a damage component on the same object only when none was assigned.
                if (!damageManage) {
                        damageManage = gameObject.transform.GetComponent<DamageManager>();
                }
        }

        public override void OnHit(RaycastHit hit, AS_Bullet bullet) {
                float _distance = Vector3.Distance(bullet.pointShoot, hit.point);
                if (damageManage) {
                        // The cast truncates, so Damage 25 with DamageMult 1.5 gives 37.
                        int Damage = (int)(bullet.Damage * DamageMult);
                        damageManage.ApplyDamage(Damage, bullet.transform.forward * bullet.HitForce, _distance, Suffix);
                }
                AddAudio(hit.point);
                base.OnHit(hit, bullet);
                Destroy(bullet);
        }
}
