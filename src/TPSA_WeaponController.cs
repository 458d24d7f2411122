/*
 * Keeps the player's weapon slots, tracks which one is selected and shown, and drives aiming
 * feedback and firing. Each frame, Update sets the crosshair size and camera field of view from
 * the player controller's aim and death state, and copies the bullet-box count from the inventory
 * into the selected config. LateUpdate casts a ray from the screen centre to set DistanceToTarget
 * and ReachMinimumDistance, and OnGUI draws the crosshair or the scope overlay. Every selection
 * goes through SelectWeapon, which first hides all weapons and then marks the matching config.
 * Cycling walks the array, and stepping past either end leaves the character unarmed.
 * WhileShooting uses one bullet and sends the shot to raycast, physics-projectile or trajectory
 * firing by the weapon's FireType.
 */
using UnityEngine;
using System;

/// <summary>
/// TPSA_WeaponController manages TPSA_WeaponConfigs and sets the weapon
/// on the character
/// </summary>
[Serializable]
public class TPSA_WeaponController : MonoBehaviour
{

    /// <summary>
    /// Supplies the aim and death state, the camera, the inventory and the arm IK that the other
    /// members use. Only LateUpdate returns early when it is null; Start, Update and the selection
    /// methods use it directly.
    /// </summary>
    public TPSA_PlayerController PController;
    /// <summary>
    /// Weapon slots. Index order is the order used to cycle weapons, and every lookup by WeaponId
    /// scans this array in a straight loop.
    /// </summary>
    public TPSA_WeaponConfig[] Weapons;
    /// <summary>
    /// RaycastFire casts each shot from this transform's position along its forward axis.
    /// </summary>
    public Transform SHootOrigin;
    public Transform WeaponRoot;
    /// <summary>
    /// Null means unarmed. SelectWeapon sets it and DeactivateAllWeapons clears it.
    /// </summary>
    public TPSA_WeaponConfig CurrentSelectedWeapon;
    /// <summary>
    /// True only while the centre-screen ray hits a tagged collider closer to the character than
    /// MinimumDistanceToAim.
    /// </summary>
    public bool ReachMinimumDistance = false;
    /// <summary>
    /// The last measured aim distance. It is reset to the ray range on a miss and keeps its old
    /// value when the ray hits an untagged collider.
    /// </summary>
    public float DistanceToTarget = 800f;
    public float MinimumDistanceToAim = 3.2f;
    /// <summary>
    /// Layer mask for the aim-distance ray in CalculateDistance. RaycastFire does not pass it.
    /// </summary>
    public LayerMask ValidLayers;

    //Scope
    public bool ActivateScope = false;
    /// <summary>
    /// Default crosshair. A weapon's own Crosshair texture replaces it when set.
    /// </summary>
    public Texture Crosshair;
    /// <summary>
    /// Full-screen scope overlay. A weapon's own Scope texture replaces it when set.
    /// </summary>
    public Texture ScopeTexture;

    //Crosshair stuff
    public bool DrawCrosshair = true;
    /// <summary>
    /// SmoothDamp time shared by the two crosshair animations: it shrinks toward crosshairMinSize
    /// while aiming and grows toward crosshairMaxSize on each shot.
    /// </summary>
    public float CrosshairSmoothTime = .04f;
    /// <summary>
    /// Crosshair edge length in GUI pixels. OnGUI draws a square of this size.
    /// </summary>
    public float crosshairMaxSize = 120, crosshairMinSize = 80;
    [HideInInspector]
    public float crosshairAnimSpeed;
    public float crosshairCurretSize;

    GameObject go;
    /// <summary>
    /// Time before which effect sounds are suppressed. The empty-magazine click and the random hit
    /// effect both set it one second ahead, so each can block the other.
    /// </summary>
    private float lastTimePlayedFX = 0;
    /// <summary>
    /// Separate one-shot gate for impact sounds, set 0.3 seconds ahead on each play.
    /// </summary>
    private float lastTimePlayedHit = 0;
    RaycastHit currentRaycastHit;
    /// <summary>
    /// Read from the MCamera's Camera component at Start and written back to CameraObject whenever
    /// the scope is off. It stays 0 if PCamera was null at Start.
    /// </summary>
    private float fieldOfViewOriginal;

    /// <summary>
    /// Bullet-box inventory entry for the selected weapon, refreshed every Update. UseBulletBox()
    /// relies on this cached value.
    /// </summary>
    private TPSA_InventoryItem inventoryItem;

    /// <summary>
    /// The last projectile spawned by PhysicsFire. FixedUpdate keeps pushing it while it is active.
    /// </summary>
    private GameObject physicsObjects;

    void Start()
    {
        if (PController.PCamera != null)
            fieldOfViewOriginal = PController.PCamera.MCamera.GetComponent<Camera>().fieldOfView;

        // Hides every weapon model and clears the selection, so play starts unarmed whatever was
        // left active in the scene.
        DeactivateAllWeapons();
    }

    void LateUpdate()
    {
        if (PController == null)
        {
            return;
        }

        // Uses a fixed 800-unit range, the same as DistanceToTarget's initial value.
        CalculateDistance(800f);
            
    }

    void Update()
    {
        // While aiming and alive, the crosshair is shown and tightens. Otherwise it is hidden and
        // the scope is switched off.
        if (PController.IsAimed && !PController.IsDead)
        {
            DrawCrosshair = true;
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMinSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope && ActivateScope)
            {
                // Zooms to an 8-degree field of view while the scope is on and the weapon allows a
                // scope.
                PController.PCamera.CameraObject.fieldOfView = 8;
            }
            else
            {
                if (PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
                    PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            }
        }
        else
        {
            // Leaving aim clears ActivateScope, so the next aim starts without the scope.
            ActivateScope = false;
            if (PController.PCamera != null && PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
                PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            DrawCrosshair = false;
        }

        // Mirrors the inventory's bullet-box quantity for the selected weapon's id into the
        // config. No matching item gives 0.
        if (CurrentSelectedWeapon != null)
        {
            // If you add a new item, transfer to this new item the remaining qtd.
            inventoryItem = PController.PInventory.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, CurrentSelectedWeapon.WeaponId);
            if (inventoryItem != null)
                CurrentSelectedWeapon.BulletBoxCount = inventoryItem.Qtd;
            else
                CurrentSelectedWeapon.BulletBoxCount = 0;
        }
    }

    void FixedUpdate()
    {
        // Applies force every physics step for as long as the projectile stays active. For
        // example, with Power 100, integer Random.Range(1, 50) adds 1 to 49, so each step pushes
        // between 101 and 149 along the muzzle's current forward axis.
        if (physicsObjects != null && physicsObjects.activeSelf)
        {
            TPSA_PhysicsFireObject phyObj = physicsObjects.GetComponent<TPSA_PhysicsFireObject>();
            if (phyObj == null || CurrentSelectedWeapon == null)
                return;
            if (CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
            {
                phyObj.SelfRigidBody.AddForce(CurrentSelectedWeapon.PhysicsFireObjectPosition.forward * (CurrentSelectedWeapon.Power + UnityEngine.Random.Range(1, 50)));
            }
        }
    }


    /// <summary>
    /// OnGUI is used to draw crosshair
    /// </summary>
    void OnGUI()
    {
        // Draws nothing without a default crosshair texture, even if the weapon has its own.
        if (Crosshair == null || !DrawCrosshair)
        {
            return;
        }

        Color temp = GUI.color;

        GUI.depth = 0;

        // Skips drawing at time zero and while the game is paused with timeScale 0.
        if (Time.time != 0 && Time.timeScale != 0 && DrawCrosshair)
        {
            if (!ActivateScope)
            {
                Texture texture = Crosshair;
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Crosshair != null)
                {
                    texture = CurrentSelectedWeapon.Crosshair;
                }

                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                // Centres the square horizontally and at one third of the screen height. For
                // example, on 1920x1080 with size 80, the rect starts at (920, 320).
                GUI.DrawTexture(new Rect((Screen.width / 2) - (crosshairCurretSize * 0.5f), (Screen.height / 3) - (crosshairCurretSize * 0.5f), crosshairCurretSize, crosshairCurretSize), texture, ScaleMode.ScaleToFit, true, 0);
            }
            // Restores the colour so the half-transparent alpha does not carry over to the scope
            // overlay.
            GUI.color = temp;

            if (ActivateScope && ScopeTexture != null && CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope)
            {
                Texture texture = ScopeTexture;
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Scope != null)
                {
                    texture = CurrentSelectedWeapon.Scope;
                }
                // ScaleAndCrop fills the whole screen with the scope texture without stretching
                // it.
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture, ScaleMode.ScaleAndCrop, true, 1);
            }
        }
    }

    /// <summary>
    /// Activates the next weapon.
    /// </summary>
    public void SelectNextWeapon()
    {
        // With no owned weapon, the selection is simply cleared.
        if (HasAnyWeapon())
        {
            WeaponsForward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    /// <summary>
    /// Backward counterpart of SelectNextWeapon, with the same no-weapon rule.
    /// </summary>
    public void SelectPrevWeapon()
    {
        if (HasAnyWeapon())
        {
            WeaponsBackward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    /// <summary>
    /// Select next Weapon.
    /// </summary>
    void WeaponsForward()
    {
        // Cycle example: owned slots 0 and 2, current 0. nextIndex is 1, which is not owned, so 2
        // is selected. From 2, nextIndex 3 is past the end, so the character goes unarmed, and the
        // next call selects slot 0 again.
        if (HasWeaponSelected())
        {
            int length = Weapons.Length;
            int nextIndex = GetCurrentWeaponIndex() + 1;

            // The old model is hidden before any new slot is chosen, so exactly one model, or
            // none, ends up active.
            DeactivateSelectedWeapon();

            if (nextIndex > length - 1)
            {
                DeactivateAllWeapons();
                return;
            }
            else
            {
                bool foundWeapon = false;
                for (int i = nextIndex; i < length; i++)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        foundWeapon = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }

                // No owned slot after the current one means the character goes unarmed instead of
                // wrapping around.
                if (!foundWeapon)
                {
                    DeactivateAllWeapons();
                }
            }
        }
        else
        {
            // With nothing selected, the first owned slot is selected.
            for (int i = 0; i < Weapons.Length; i++)
            {
                if (Weapons[i].HasWeapon)
                {
                    SelectWeaponByIndex(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Mirror of WeaponsForward: walks toward index 0, goes unarmed past the first owned weapon,
    /// and from unarmed selects the last owned slot.
    /// </summary>
    void WeaponsBackward()
    {
        if (HasWeaponSelected())
        {
            // GetCurrentWeaponIndex is only trusted here because HasWeaponSelected passed; it also
            // returns 0 when nothing is selected.
            int prevIndex = GetCurrentWeaponIndex() - 1;
            print("Previos weapon: number :" + prevIndex);

            DeactivateSelectedWeapon();

            // Current slot 0 gives prevIndex -1, which goes straight to unarmed.
            if (prevIndex >= 0)
            {
                bool foundWeapon = false;
                for (int i = prevIndex; i >= 0; i--)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        foundWeapon = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }
                if (!foundWeapon)
                {
                    DeactivateAllWeapons();
                }
            }
            else
            {
                DeactivateAllWeapons();
            }
        }
        else
        {
            for (int i = Weapons.Length - 1; i >= 0; i--)
            {
                if (Weapons[i].HasWeapon)
                {
                    SelectWeaponByIndex(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Select Weapon by its weaponIndex on the list.
    /// </summary>
    /// <param name="weaponIndex">Weapon weaponIndex.</param>
    public void SelectWeaponByIndex(int weaponIndex)
    {
        // weaponIndex must lie within Weapons. An owned count of zero returns before the array is
        // indexed.
        if (HowManyWeaponsPlayerHas() == 0)
        {
            return;
        }
        if (Weapons[weaponIndex] != null && Weapons[weaponIndex].HasWeapon)
        {
            SelectWeapon(Weapons[weaponIndex].WeaponId);
        }
    }

    /// <summary>
    /// Select Weapon by its weaponId from the list.
    /// </summary>
    /// <param name="weaponId">Weapon weaponId.</param>
    public void SelectWeapon(int weaponId)
    {
        // Matches on WeaponId alone without checking HasWeapon. SelectWeaponByIndex and
        // PickUpWeapon make sure the weapon is owned before calling.
        if (HowManyWeaponsPlayerHas() == 0)
        {
            return;
        }

        // Clears every flag and sets PController.WeaponId to 0 first, so an id with no match
        // leaves the character unarmed.
        DeactivateAllWeapons();

        int size = Weapons.Length;

        for (int i = 0; i < size; i++)
        {
            if (Weapons[i].WeaponId == weaponId)
            {
                Weapons[i].IsSelected = true;
                CurrentSelectedWeapon = Weapons[i];
                // Copies the weapon's id, left-hand IK target and right-hand rotation offset to
                // the player controller so the arm pose follows the held weapon.
                PController.WeaponId = Weapons[i].WeaponId;
                PController.IKArmSolverLeft.Target = Weapons[i].LeftHandIK;
                PController.AimController.RightHandRotationAdjust = Weapons[i].RightHandRotationAdjust;
                // Runs after IsSelected is set, which ActivateSelectedWeapon requires before it
                // shows the model.
                ActivateSelectedWeapon();
            }
            else
            {
                Weapons[i].IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Return the TPSA_WeaponConfig from the list
    /// </summary>
    /// <returns>The by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public TPSA_WeaponConfig GetWeaponById(int id)
    {
        // Returns the first config with this id, whether owned or not, or null.
        int size = Weapons.Length;

        for (int i = 0; i < size; i++)
        {
            if (Weapons[i].WeaponId == id)
            {
                return Weapons[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the current weapon selected index from the list
    /// </summary>
    public int GetCurrentWeaponIndex()
    {
        // Returns the last slot that is both owned and selected, or 0 when none is. Index 0
        // therefore also means that nothing is selected.
        int size = Weapons.Length;
        int index = 0;
        for (int i = 0; i < size; i++)
        {
            if (Weapons[i].HasWeapon && Weapons[i].IsSelected)
            {
                index = i;
            }
        }

        return index;
    }
    #region Checkers

    /// <summary>
    /// Verifies if the character has any weapon
    /// </summary>
    /// <returns><c>true</c>, if any weapon was hassed, <c>false</c> otherwise.</returns>
    public bool HasAnyWeapon()
    {
        bool hasAnyWeapon = false;

        // Counts owned slots through HowManyWeaponsPlayerHas.
        if (HowManyWeaponsPlayerHas() > 0)
        {
            hasAnyWeapon = true;
        }

        return hasAnyWeapon;
    }



    /// <summary>
    /// Testing if the player has the weapon by HasWeapon parameter
    /// </summary>
    /// <returns><c>true</c>, if weapon identifier was hased, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool HasWeaponId(int id)
    {
        int size = Weapons.Length;

        for (int i = 0; i < size; i++)
        {
            // Requires both a matching id and ownership.
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon)
            {
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Testing if the player has a weapon and if the weapon has fewer bullets than the max value
    /// </summary>
    /// <returns><c>true</c>, if weapon needs to reload, <c>false</c> otherwise.</returns>
    public bool HasWeaponIdAndNeedsToReload(int id)
    {
        int size = Weapons.Length;

        for (int i = 0; i < size; i++)
        {
            // True only for an owned weapon whose magazine holds fewer than MaxBullets.
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon && Weapons[i].BulletsLeft < Weapons[i].MaxBullets)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Testing how many weapons the player has
    /// </summary>
    /// <returns>The many weapons have.</returns>
    public int HowManyWeaponsPlayerHas()
    {
        int total = 0;
        int size = Weapons.Length;
        // An empty array returns 0.
        if (size > 0)
        {
            for (int i = 0; i < size; i++)
            {
                if (Weapons[i].HasWeapon)
                {
                    total++;
                }
            }
        }
        print("total weapon" + total);
        return total;
    }
    #endregion
    #region Manipulate Weapon

    /// <summary>
    /// Activates the selected weapon only if it has and is the selected one.
    /// </summary>
    public void ActivateSelectedWeapon()
    {
        // Shows WeaponGM only when it is hidden. It requires the selected config's WeaponGM to be
        // assigned.
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && !CurrentSelectedWeapon.WeaponGM.activeSelf)
        {
            CurrentSelectedWeapon.WeaponGM.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates the selected weapon only if it has and is the selected one
    /// </summary>
    public void DeactivateSelectedWeapon()
    {
        // Hides WeaponGM only while the config is still marked selected, so it must run before any
        // selection flags are cleared.
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && CurrentSelectedWeapon.WeaponGM.activeSelf)
        {
            CurrentSelectedWeapon.WeaponGM.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates all weapons
    /// </summary>
    public void DeactivateAllWeapons()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            // Null configs and configs without a Weapon transform are skipped, and their
            // IsSelected flags are left as they are.
            if (Weapons[i] == null)
            {
                continue;
            }

            if (Weapons[i].Weapon == null)
            {
                continue;
            }

            Weapons[i].IsSelected = false;

            // Hides the Weapon transform's object, which can differ from the WeaponGM used by the
            // activate and deactivate methods.
            Weapons[i].Weapon.gameObject.SetActive(false);
        }

        CurrentSelectedWeapon = null;
        // WeaponId 0 tells the player controller the character is unarmed.
        PController.WeaponId = 0;
    }
    #endregion

    /// <summary>
    ///Checks if current selected weapon is not null and if its actually selected
    /// </summary>
    /// <returns><c>true</c>, if weapon selected was hased, <c>false</c> otherwise.</returns>
    public bool HasWeaponSelected()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates the MuzzleFlash effect.
    /// </summary>
    void createMuzzleFlash()
    {
        // Missing muzzle position or flash prefab means no flash.
        if (CurrentSelectedWeapon.MuzzleFlashPosition == null || CurrentSelectedWeapon.MuzzleFlash == null)
        {
            return;
        }

        // Adds a random 0–359 degree roll about local Z on each shot. The rotation builds up on
        // the transform, so flashes vary.
        CurrentSelectedWeapon.MuzzleFlashPosition.transform.localRotation *= Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));

        Quaternion rotation = CurrentSelectedWeapon.MuzzleFlashPosition.transform.rotation;
        Vector3 pos = CurrentSelectedWeapon.MuzzleFlashPosition.transform.position;

        GameObject muzzle = Instantiate(CurrentSelectedWeapon.MuzzleFlash, pos, rotation);
        // The flash is parented to the muzzle so it moves with the weapon.
        TPSA_Utils.SetParentToObject(muzzle, CurrentSelectedWeapon.MuzzleFlashPosition);
    }

    /// <summary>
    /// Creates the Capsule ejection.
    /// </summary>
    void createCapsule()
    {
        if (CurrentSelectedWeapon.Capsule == null)
        {
            return;
        }

        // The casing spawns 0.2 units above the weapon with a random rotation. The prefab must
        // have a Rigidbody.
        GameObject obj = Instantiate(CurrentSelectedWeapon.Capsule, CurrentSelectedWeapon.Weapon.position + new Vector3(0, 0.2f, 0), UnityEngine.Random.rotation);
        if (CurrentSelectedWeapon.CapsulePosition == null)
        {
            // Without a CapsulePosition, the casing is pushed along the weapon's right axis with
            // CapsuleForce plus 1 to 49.
            obj.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.Weapon.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1, 50)));
        }
        else
        {
            obj.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.CapsulePosition.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1, 50)));
        }
    }

    void createBulletMark(RaycastHit hit)
    {
    }

    /// <summary>
    /// While shooting.
    /// </summary>
    public void WhileShooting()
    {
        // Each call is one trigger pull: it uses one bullet, however many BulletPerShot rays
        // RaycastFire then casts.
        if (CurrentSelectedWeapon.BulletsLeft > 0)
        {

            print("hnijnjkn");
            // Each shot widens the crosshair toward crosshairMaxSize, and Update shrinks it again
            // while aiming.
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMaxSize, ref crosshairAnimSpeed, CrosshairSmoothTime);

            if (CurrentSelectedWeapon.ShootSound != null)
            {
                // The sound plays at the muzzle and is attached to it, so MuzzleFlashPosition must
                // be set.
                TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.ShootSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1f);
            }

            CurrentSelectedWeapon.BulletsLeft--;

            createCapsule();
            createMuzzleFlash();

            // A FireType matching none of the three branches fires nothing, but the bullet, casing
            // and flash are already spent.
            if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Raycast)
            {
                RaycastFire();
            }
            else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Physics)
            {
                PhysicsFire();
            }
            else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Trajectory)
            {
                TrajectoryFire();
            }
        }
        else
        {
            // With an empty magazine, the click plays at most once per second.
            if (lastTimePlayedFX < Time.time)
            {
                lastTimePlayedFX = Time.time + 1;
                if (CurrentSelectedWeapon.NoBulletsSound != null)
                {
                    TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.NoBulletsSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1f);
                }
            }
        }
    }

    /// <summary>
    /// While reloading.
    /// </summary>
    public void WhileReloading()
    {
        // Reloading consists only of using one bullet box.
        UseBulletBox();
    }

    public void UseBulletBox()
    {
        // Acts only when the cached inventory item's Id equals the selected weapon's id.
        if (inventoryItem == null || inventoryItem.Id != CurrentSelectedWeapon.WeaponId)
        {
            return;
        }

        if (inventoryItem.Qtd <= 0)
        {
            return;
        }

        // Removes one box from the inventory and fills the magazine to MaxBullets. Any bullets
        // still left are not carried over.
        PController.PInventory.UseItem(inventoryItem.Name, inventoryItem.Id, TPSA_Object.Type.BulletBox, -1);
        CurrentSelectedWeapon.BulletsLeft = CurrentSelectedWeapon.MaxBullets;
    }

    /// <summary>
    /// Refills an owned weapon's magazine by id without touching the inventory. Returns false if no
    /// owned slot has that id.
    /// </summary>
    public bool UseBulletBox(int WeaponId)
    {
        int size = Weapons.Length;

        for (int i = 0; i < size; i++)
        {
            if (Weapons[i].WeaponId == WeaponId && Weapons[i].HasWeapon)
            {
                Weapons[i].BulletsLeft = Weapons[i].MaxBullets;
                return true;
            }
        }

        return false;
    }
    #region Weapon Picking/Selecting Options

    public TPSA_WeaponConfig PickUpWeapon(int weaponId)
    {
        // Marks the first slot with this id as owned and selects it. Returns that config, or null
        // if no slot matches.
        foreach (TPSA_WeaponConfig weapon in Weapons)
        {
            if (weapon.WeaponId == weaponId)
            {
                weapon.IsSelected = true;
                weapon.HasWeapon = true;
                SelectWeapon(weaponId);
                return weapon;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first config with this bullet type, owned or not, without selecting it or
    /// changing any flags.
    /// </summary>
    public TPSA_WeaponConfig SelectWeaponByType(TPSA_BulletType.Type tp)
    {
        foreach (TPSA_WeaponConfig weapon in Weapons)
        {
            if (weapon.BulletType == tp)
            {
                return weapon;
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    ///From Camera Aim Position calculate distance to the target
    /// </summary>
    void CalculateDistance(float _range)
    {
        //ignore thing if character is not aiming or if the player doesnt have any weapon
        if (!PController.IsAimed || CurrentSelectedWeapon == null || CurrentSelectedWeapon.MuzzleFlashPosition == null)
        {
            return;
        }

        RaycastHit hit;
        // Casts from the main camera's viewport centre, not from the muzzle.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        bool hitSomething = false;

        if (Physics.Raycast(ray, out hit, _range, ValidLayers))
        {
            // Only tagged colliders count. Untagged hits leave DistanceToTarget unchanged and
            // ReachMinimumDistance false.
            if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
            {
                hitSomething = true;
                // Measured from the character, not the camera, so the threshold means how close
                // the body is to the target.
                DistanceToTarget = Vector3.Distance(hit.point, PController.AimController.Character.position);
            }
        }
        else
        {
            hitSomething = false;
            DistanceToTarget = _range;
        }

        // With MinimumDistanceToAim 3.2, a tagged wall 2.5 units from the character sets the flag,
        // and one at 4 clears it.
        if (DistanceToTarget > 0 && DistanceToTarget < MinimumDistanceToAim && hitSomething)
        {
            ReachMinimumDistance = true;
        }
        else
        {
            ReachMinimumDistance = false;
        }
    }

    /// <summary>
    /// Instantiates the particle.
    /// </summary>
    GameObject InstantiateParticle(RaycastHit hit, GameObject particle)
    {
        // Turns the effect's up axis to the surface normal and parents it to the hit object so it
        // moves with that object.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
        Vector3 pos = hit.point;
        GameObject gmobj = Instantiate(particle, pos, rot);
        gmobj.transform.parent = hit.transform;
        return gmobj;
    }

    /// <summary>
    /// Melee attack.
    /// </summary>
    /// <param name="gm">Gm.</param>
    /// <param name="hit">Hit.</param>
    public void MeleeAttack(GameObject gm, RaycastHit hit)
    {
        TPSA_Damage dmg = new TPSA_Damage();
        dmg.hit = hit;
        // Builds damage with an empty ray. The game object needs a Collider.
        dmg.collider = gm.GetComponent<Collider>();
        dmg.ray = default(Ray);
        dmg.Damage = CurrentSelectedWeapon.Damage;
        dmg.Power = CurrentSelectedWeapon.Power;
        // SendMessageUpwards calls ReceiveDamage on the collider's object and its parents. Objects
        // without that method are ignored.
        gm.GetComponent<Collider>().SendMessageUpwards("ReceiveDamage", dmg, SendMessageOptions.DontRequireReceiver);

        GameObject obj = TPSA_HitParticle.Instance.SelectHitParticle(gm.GetComponent<Collider>().tag);
        if (obj != null)
        {
            InstantiateParticle(hit, obj);
        }
    }

    /// <summary>
    /// Raycast fire
    /// </summary>
    void RaycastFire()
    {
        if (!HasWeaponSelected())
        {
            return;
        }

        // Each of the BulletPerShot iterations casts the same ray from SHootOrigin, so a hit gets
        // the force, effects and damage once per pellet.
        for (int i = 0; i < CurrentSelectedWeapon.BulletPerShot; i++)
        {
            Vector3 reflectDir;

            Ray ray = new Ray(SHootOrigin.position, SHootOrigin.forward);

            Debug.DrawRay(SHootOrigin.position, SHootOrigin.forward, Color.red);

            RaycastHit hit;
            // Uses the weapon's ShootRange against all layers.
            if (Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange))
            {
                // reflectDir points from the hit back toward the muzzle, so negating it pushes the
                // body away from the shooter with magnitude Power.
                reflectDir = (-(hit.point - CurrentSelectedWeapon.MuzzleFlashPosition.position)).normalized;

                if (hit.rigidbody)
                {
                    hit.rigidbody.AddForceAtPosition(-CurrentSelectedWeapon.Power * reflectDir, hit.point);
                }

                Debug.Log(hit.collider.tag + " " + hit.collider.name);
                {
                    // Untagged colliders only receive the push; they get no damage, effects or
                    // sounds.
                    if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
                    {
                        print("Collider name is :" + hit.collider.name);
                        if (hit.collider.tag == "Enemy")
                        {
                            // Enemy-tagged colliders take damage through MyEnemyAI when present.
                            // HeadShot-tagged ones must carry a HeadShot component.
                            if (hit.collider.GetComponent<MyEnemyAI>())
                                hit.collider.GetComponent<MyEnemyAI>().EnemyDamage(CurrentSelectedWeapon.Damage);
                            print("Enemy Damage by Gun Shoot");
                        }
                        if (hit.collider.tag == "HeadShot")
                        {
                            hit.collider.GetComponent<HeadShot>().EnemyDamage(CurrentSelectedWeapon.Damage);
                            print("Enemy Damage by Gun Shoot HeadShot");
                        }


                        // Integer Random.Range(0, 6) yields 0 to 5, and the values 0 and 3 pass.
                        // About a third of hits try the random effect sound, which is also limited
                        // to one per second.
                        int randomAudioNumber = UnityEngine.Random.Range(0, 6);
                        // The Sound preference defaults to 1, so sounds are on unless it is set
                        // otherwise.
                        if (PlayerPrefs.GetInt("Sound", 1) == 1)
                        {
                            if (randomAudioNumber == 0 || randomAudioNumber == 3 || randomAudioNumber == 6)
                            {
                                if (lastTimePlayedFX < Time.time)
                                {
                                    lastTimePlayedFX = Time.time + 1;
                                    TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectRandomFxAudio(), hit.point, 1f, hit.transform, 1f);
                                }
                            }
                        }

                        GameObject obj = TPSA_HitParticle.Instance.SelectHitParticle(hit.collider.tag);
                        if (obj != null)
                        {
                            InstantiateParticle(hit, obj);
                        }
                        if (PlayerPrefs.GetInt("Sound", 1) == 1)
                        {
                            if (lastTimePlayedHit < Time.time)
                            {
                                lastTimePlayedHit = Time.time + 0.3f;
                                TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectHitAudio(hit.collider.tag), hit.point, 1f, hit.transform, 1.6f);
                            }
                        }

                        // Every tagged hit also receives ReceiveDamage, so enemy colliders get
                        // this message in addition to EnemyDamage.
                        TPSA_Damage dmg = new TPSA_Damage();
                        dmg.hit = hit;
                        dmg.collider = hit.collider;
                        dmg.ray = ray;
                        dmg.Damage = CurrentSelectedWeapon.Damage;
                        dmg.Power = CurrentSelectedWeapon.Power;
                        hit.collider.SendMessageUpwards("ReceiveDamage", dmg, SendMessageOptions.DontRequireReceiver);
                        obj = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Physics fire
    /// </summary>
    void PhysicsFire()
    {
        // Nothing is fired unless the weapon has both a projectile prefab and a spawn transform.
        if (CurrentSelectedWeapon.PhysicsFireObject != null && CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
        {

            // The projectile carries only Damage and Power. Its hit, collider and ray fields stay
            // empty.
            TPSA_Damage dmg = new TPSA_Damage();
            dmg.hit = new RaycastHit();
            dmg.collider = null;
            dmg.ray = new Ray();
            dmg.Damage = CurrentSelectedWeapon.Damage;
            dmg.Power = CurrentSelectedWeapon.Power;

            RaycastHit hit;
            Ray ray = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3((0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy)), (0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy)), 0));
            Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange);

            // Spawned at the weapon's projectile transform, facing the same way.
            GameObject go = Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);

            TPSA_PhysicsFireObject phyObj = go.GetComponent<TPSA_PhysicsFireObject>();
            phyObj.DamageInformation = dmg;

            Rigidbody rb = go.GetComponent<Rigidbody>();
            // Made dynamic and solid so it moves under forces and collides.
            rb.isKinematic = false;
            rb.GetComponent<Collider>().isTrigger = false;

            // Replaces any earlier projectile as the one FixedUpdate pushes.
            physicsObjects = go;
        }
    }


    void TrajectoryFire()
    {
        // Works like PhysicsFire but with no null checks on the prefab or spawn transform. It is
        // not stored in physicsObjects, so FixedUpdate does not push it.
        TPSA_Damage dmg = new TPSA_Damage();
        dmg.hit = new RaycastHit();
        dmg.collider = null;
        dmg.ray = new Ray();
        dmg.Damage = CurrentSelectedWeapon.Damage;
        dmg.Power = CurrentSelectedWeapon.Power;

        GameObject go = Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);

        TPSA_PhysicsFireObject phyObj = go.GetComponent<TPSA_PhysicsFireObject>();
        phyObj.DamageInformation = dmg;

        Rigidbody rb = go.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.GetComponent<Collider>().isTrigger = false;
        // Clears any velocity so the single impulse from PController.GetStartingVelocity alone
        // sets the launch.
        rb.velocity = Vector3.zero;
        rb.AddForce(PController.GetStartingVelocity(), ForceMode.Impulse);
    }
}
