using UnityEngine;
using System.Collections;

/// <summary>
/// One weapon of the player, listed in TPSA_WeaponController.Weapons: its objects, how it fires,
/// its magazine and its sounds and effects. WeaponId 0 means unarmed, so weapons use 1 and up.
/// </summary>
[System.Serializable]
public class TPSA_WeaponConfig {

	public int WeaponId;
	public bool HasWeapon;
	public bool IsSelected;

	// The weapon model in the hand: Weapon is hidden by DeactivateAllWeapons, WeaponGM shown
	// and hidden with the selection.
	public Transform Weapon;
	public GameObject WeaponGM;

	public TPSA_FireType.Type FireType;
	public TPSA_BulletType.Type BulletType;
	public float Damage = 10f;
	public float Power = 100f;
	// Spread in viewport units for physics fire.
	public float Accuracy = 0.02f;
	public float ShootRange = 100f;
	// Seconds between two shots.
	public float ShootTimeout = 0.2f;
	public int BulletPerShot = 1;

	public int BulletsLeft;
	public int MaxBullets;
	// Mirrors the quantity of this weapon's bullet boxes in the inventory.
	public int BulletBoxCount;

	public bool UseScope;
	public Texture Crosshair;
	public Texture Scope;

	public AudioClip ShootSound;
	public AudioClip NoBulletsSound;
	public AudioClip ReloadSound;

	public Transform MuzzleFlashPosition;
	public GameObject MuzzleFlash;
	public GameObject Capsule;
	public Transform CapsulePosition;
	public float CapsuleForce;

	// The grenade or rocket prefab (with TPSA_PhysicsFireObject and a Rigidbody) and where it
	// leaves the weapon.
	public GameObject PhysicsFireObject;
	public Transform PhysicsFireObjectPosition;

	// Hand placement while holding the weapon.
	public Transform LeftHandIK;
	public Vector3 RightHandRotationAdjust;
}
