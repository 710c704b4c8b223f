/*
 * Inspector-filled data for one weapon: what it fires and from where, damage, rates, range and
 * layers; it has no behaviour of its own.
 */
using UnityEngine;

public class WeaponStats : MonoBehaviour
{
    public GameObject weaponBullets;
    public Transform bulletSpawnPoint;
    public ParticleSystem hitEffect;
    public float weaponDamage;
    public float weaponFireRate;
    public float weaponFireRateSound;
    public float weaponRange;
    public LayerMask weaponLayerMask;
    public AudioClip weaponSound;
    public float weaponBulletSpeed;
    public float weaponBulletLifeTime;
}
