/*
 * Drives a third-person character from ControlFreak2 input: each frame Update reads movement and
 * buttons, turns them into speeds and state flags, and copies those flags into Animator
 * parameters, while root motion moves the body and FixedUpdate adds manual gravity. Multi-frame
 * actions such as cover, step-over, slide, roll, pickup, heal, reload and hit start by raising an
 * Animator bool. They finish in the wait methods, which poll the current state's tag and
 * normalized time, mostly on layers 0 and 2, until the clip passes a threshold. Private flags such
 * as isPassingOver, wasFalling, wasHealing and isSliding carry state between these phases and gate
 * canInteract, aiming and weapon holding. LateUpdate applies camera-following rotation unless
 * processCharRotation has been switched off by cover, pushing, sliding or step-over. Weapons,
 * ammo, bandages and pickups go through the weapon controller and inventory, and grenade aiming
 * computes a launch velocity and draws its path in a LineRenderer.
 */
using ControlFreak2;
using System.Collections;
using UnityEngine;


public class TPSA_PlayerController : MonoBehaviour
{
    public MyGameManager GM;
    public float Health = 100f;
    public float MaxHealth = 100f;
    /// <summary>
    /// Multiplier for the downward push that ApplyGravity adds as a force; at 70, each plain call
    /// adds a force of 70 along -Y, and the falling case adds more.
    /// </summary>
    public float GravityForce = 70f;
    /// <summary>
    /// Master input switch: when false, Update zeroes the locomotion parameters and returns,
    /// FixedUpdate skips gravity and LateUpdate skips rotation. Die sets it to false.
    /// </summary>
    public bool CanControll = true;

    #region Components
    public CapsuleCollider PCollider;
    public TPSA_AimController AimController;
    public TPSA_IKArmSolver IKArmSolverLeft;
    public TPSA_IKArmSolver IKArmSolverRight;
    public TPSA_WeaponController PWController;
    public TPSA_PlayerCamera PCamera;
    public TPSA_PlayerInventory PInventory;
    public Animator PAnimator;
    /// <summary>
    /// Only colliders on these layers count as ground in checkIsGrounded.
    /// </summary>
    public LayerMask WalkableLayer;
    #endregion

    #region Cached animator parameters
    /// <summary>
    /// These hashes are compared with AnimatorStateInfo.tagHash through currentStateInfoTag, so
    /// each must match a state tag in the Animator, not a parameter name; hashing once here avoids
    /// hashing the string on every check.
    /// </summary>
    private int NoWeaponHashTag = Animator.StringToHash("NoWeapon");
    private int PickObjectHashTag = Animator.StringToHash("PickObject");
    private int JumpHashTag = Animator.StringToHash("Jump");
    private int FallHashTag = Animator.StringToHash("Fall");
    private int LandHashTag = Animator.StringToHash("Land");
    private int RollHashTag = Animator.StringToHash("Roll");
    private int SlideHashTag = Animator.StringToHash("Slide");
    private int HealHashTag = Animator.StringToHash("Heal");
    private int StartCoverHashTag = Animator.StringToHash("StartCover");
    private int CoverHashTag = Animator.StringToHash("Cover");
    private int HitHashTag = Animator.StringToHash("Hit");
    private int GrenadeHashTag = Animator.StringToHash("Grenade");
    private int AttackHashTag = Animator.StringToHash("Attack");
    private int ReloadHashTag = Animator.StringToHash("Reload");
    #endregion

    #region Some public properties
    /// <summary>
    /// Smoothed forward input sent to VerticalSpeed; ranges from -1 up to 1.5 while sprinting, and
    /// gates slide (1.3 or more), push (above 0.4) and extra gravity (above 0).
    /// </summary>
    public float CurrentSpeed;
    /// <summary>
    /// Smoothed sideways input sent to HorizontalSpeed, snapped to 0 once it is within ±0.01.
    /// </summary>
    public float CurrentHorizontalSpeed;
    /// <summary>
    /// Mouse X lerped by 10% per frame; above ±0.1 while standing still it allows turning in place.
    /// </summary>
    public float TurnRate;
    public int WeaponId;
    public bool IsDead;
    public bool IsAimed;
    public bool IsAimedInCover;
    public bool IsCrouched;
    /// <summary>
    /// True only while standing still, unaimed and not attacking with a noticeable TurnRate; while
    /// true, ApplySpeed copies raw vertical input into CurrentSpeed instead of smoothing it.
    /// </summary>
    public bool CanTurn;
    /// <summary>
    /// Must be set from outside together with SetPickObject; PickObject does nothing while it is
    /// false, and PickUpEnd clears it after a pickup.
    /// </summary>
    public bool CanPickup;
    public bool IsHoldingWeapon;
    public bool IsShooting;
    public bool IsReloading;
    public bool IsGrounded;
    public bool IsAttacking;
    public bool IsHealing;
    public bool UseMelee;
    public bool IsInCover;
    public bool IsHoldingGrenade;
    public bool IsPushing;
    /// <summary>
    /// When true, being in cover acts as if the right mouse button were held for aiming in cover.
    /// </summary>
    public bool ForceAimForTesting;
    public bool ForceSpeedUp;
    /// <summary>
    /// Shows the predicted grenade arc; Start sets its width, so it must be assigned before play.
    /// </summary>
    public LineRenderer PredictionLine;
    #endregion

    #region Some private properties
    /// <summary>
    /// Holds the TPSA_Jump.Type enum name chosen by checkOrPassOverObstacle and is used directly as
    /// an Animator bool name, so the Animator needs a bool for each jump type.
    /// </summary>
    private string jumpType = string.Empty;
    private Transform PTransform;
    /// <summary>
    /// Original collider center and height, captured in Start so that slide and step-over can
    /// shrink the collider and later restore it exactly.
    /// </summary>
    private Vector3 oldColliderVector = Vector3.zero;
    private Rigidbody PRigidBody;
    private float oldColliderHeight;
    private bool startedJump = false;
    /// <summary>
    /// Absolute world Y that ApplyJumpHeight lerps toward at the start of a jump clip.
    /// </summary>
    private float jumpHeight;
    /// <summary>
    /// Makes sure the Land bool is raised only once per touchdown.
    /// </summary>
    private bool landed;
    /// <summary>
    /// True when a side probe in LimitCoverMovement has found the end of the cover; it allows
    /// standing aim in cover and the W or Space exits.
    /// </summary>
    private bool reachCoverLimit;
    /// <summary>
    /// Set while a step-over or jump clip runs; blocks aiming, pushing, new step-overs and
    /// canInteract until StepOverEnd clears it.
    /// </summary>
    private bool isPassingOver;
    private bool isSliding;
    private bool isRolling;
    private bool isPickingObject;
    /// <summary>
    /// Latched on leaving the ground and cleared only when the Land-tagged state is reached, so
    /// interaction and weapon holding stay off until the landing plays.
    /// </summary>
    private bool wasFalling;
    /// <summary>
    /// Pending-heal flag: true from Heal until the bandage is used past 53% of the heal clip;
    /// prevents a second heal and blocks interaction.
    /// </summary>
    private bool wasHealing;
    /// <summary>
    /// Set by Uncover and cleared by WaitUncover once the cover clip passes 15%; until then
    /// LimitCoverMovement is skipped and rotation stays off.
    /// </summary>
    private bool wasUncovering;
    /// <summary>
    /// True for 0.28 s after aiming in cover starts; during that time the normal aim branch is
    /// forced off.
    /// </summary>
    private bool isAimingTransitionInCover;
    /// <summary>
    /// When false, LateUpdate leaves rotation alone so that animated or scripted facing (cover,
    /// push, slide, jump) is not overwritten by camera-follow rotation.
    /// </summary>
    private bool processCharRotation = true;
    /// <summary>
    /// Keeps weapon holding off from the roll input until the Animator actually reaches the roll
    /// state, covering the frames in between.
    /// </summary>
    private bool RollingStarted;
    /// <summary>
    /// Last cover surface hit; its normal sets the facing when entering cover and after leaving aim
    /// in cover.
    /// </summary>
    private RaycastHit coverHit;
    private TPSA_PickObject objectToPickup;
    /// <summary>
    /// Earliest Time.time at which the next shot or grenade throw is allowed.
    /// </summary>
    private float lastShootTime;
    /// <summary>
    /// Raw axis values from the last ApplySpeed; rotation and the evade side read them.
    /// </summary>
    private float currentVerticalInput;
    private float currentHorizontalInput;
    /// <summary>
    /// Ray origins at three heights for forward probes, recomputed by setPlayerPoints before each
    /// use because the character moves.
    /// </summary>
    private Vector3 pTop = Vector3.zero;
    private Vector3 pMiddle = Vector3.zero;
    private Vector3 pDown = Vector3.zero;
    /// <summary>
    /// Current look-at IK weight, eased toward 0 or 0.51 in OnAnimatorIK.
    /// </summary>
    private float lookWeight;
    private bool wasPushing;
    /// <summary>
    /// Object whose hand anchors the push IK follows; set when pushing starts and cleared when it
    /// stops.
    /// </summary>
    private TPSA_PushObject pushObject;
    private bool wasCrouched;
    /// <summary>
    /// Crouch state and position saved when aiming from cover starts, restored when that aim ends.
    /// </summary>
    private Vector3 coverPositionBeforeAim;
    /// <summary>
    /// Grenade launch velocity, recomputed every frame while a grenade is held and read from
    /// outside through GetStartingVelocity; Start seeds it with the spawn position until the first
    /// computation.
    /// </summary>
    private Vector3 startingVelocity = Vector3.zero;
    /// <summary>
    /// Flight time to the aim target measured in seconds of fixed steps: 0.75 means the arc reaches
    /// the target after 0.75 s worth of physics steps.
    /// </summary>
    private float lob = 0.75f;
    /// <summary>
    /// Lets Die send the death parameters to the Animator only once.
    /// </summary>
    private bool checkdie = true;
    #endregion

    #region Sets up some variables
    /// <summary>
    /// Runs after Awake; the collider shape is cached here before any slide or step-over can change
    /// it.
    /// </summary>
    void Start()
    {
        if (PCollider != null)
        {
            oldColliderVector = PCollider.center;
            oldColliderHeight = PCollider.height;
        }
        if (PRigidBody == null)
        {
            PRigidBody = GetComponent<Rigidbody>();
        }

        PTransform = transform;

        PredictionLine.SetWidth(0.2f, 0.2f);

        startingVelocity = PTransform.position;
    }

    /// <summary>
    /// Fills in a missing AimController and Animator from the same GameObject and computes the
    /// probe points once. For a lossy Y scale of 1 at y 0, pTop ends at y 3, pMiddle at y 2 and
    /// pDown at y 0.5; setPlayerPoints repeats the same math later.
    /// </summary>
    void Awake()
    {
        if (AimController == null)
        {
            AimController = this.gameObject.GetComponent<TPSA_AimController>();
        }

        if (PAnimator == null)
        {
            PAnimator = this.gameObject.GetComponent<Animator>();
        }

        PTransform = transform;
        float scaleY = PTransform.lossyScale.y;
        float halfScaleY = scaleY / 2f;
        Vector3 abovePlayerVector = new Vector3(0, scaleY + 1, 0);
        Vector3 halfAboveVector = new Vector3(0, .5f, 0);
        Vector3 middleUpVector = new Vector3(0, halfScaleY + .5f, 0);

        pTop = PTransform.position + Vector3.up + abovePlayerVector;
        pMiddle = PTransform.position + Vector3.up + middleUpVector;
        pDown = PTransform.position + Vector3.up - halfAboveVector;
    }
    #endregion
    
    /// <summary>
    /// Order matters: speeds are computed first, then weapon state and input, then the wait methods
    /// advance multi-frame actions, and only then are the resulting flags copied to the Animator
    /// and dependent components. Animator bools are written only when they differ from the current
    /// value.
    /// </summary>
    void Update()
    {
        // A dead character only keeps the camera locked; every other step stops.
        if (IsDead)
        {
            PCamera.CanControll = false;
            return;
        }

        // Zeroing the blend parameters lets the character settle into idle while control is off.
        if (!CanControll)
        {
            PAnimator.SetFloat("VerticalSpeed", 0);
            PAnimator.SetFloat("HorizontalSpeed", 0);
            PAnimator.SetFloat("TurnRate", 0);
            PAnimator.SetBool("Turn", false);
            return;
        }

        // During an attack, known from the flag or from the Attack or Attack2 state name, the body
        // becomes kinematic with X/Z position and all rotation frozen and root motion off, so the
        // attack plays in place. ApplySpeed repeats this check after computing speeds.
        if (IsAttacking || PAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack") || PAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack2"))
        {
            PRigidBody.isKinematic = true;
            PRigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            PAnimator.applyRootMotion = false;

            CurrentSpeed = 0;

            PAnimator.SetFloat("VerticalSpeed", 0);
            PAnimator.SetFloat("HorizontalSpeed", 0);
            PAnimator.SetFloat("TurnRate", 0);
            PAnimator.SetBool("Turn", false);
            PAnimator.applyRootMotion = false;
            print("False hogaya");
        }
        else
        {
            PRigidBody.isKinematic = false;
            // Normal movement: X/Z rotation is frozen and root motion drives the character. The
            // manual gravity in FixedUpdate pulls it down through forces.
            PRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            PAnimator.applyRootMotion = true;
        }

        ApplySpeed();
        WeaponCheck();
        HandleInput();
        WaitStartCover();
        WaitPickObject();
        WaitStepOver();
        WaitUncover();
        waitSlide();
        waitRoll();
        WaitHeal();
        WaitHit();

        if (PAnimator.GetBool("Aim") != IsAimed)
        {
            PAnimator.SetBool("Aim", IsAimed);
        }

        if (PAnimator.GetBool("CoverAim") != IsAimedInCover)
        {
            PAnimator.SetBool("CoverAim", IsAimedInCover);
        }

        if (PAnimator.GetBool("Grenade") != IsHoldingGrenade)
        {
            PAnimator.SetBool("Grenade", IsHoldingGrenade);
        }

        if (PAnimator.GetBool("Push") != IsPushing)
        {
            PAnimator.SetBool("Push", IsPushing);
        }

        // While a grenade is held, the launch velocity from the camera LookAt point to AimTarget
        // is recomputed every frame with 9.8 downward gravity, and the arc is redrawn.
        if (IsHoldingGrenade)
        {
            if (!PredictionLine.enabled)
            {
                PredictionLine.enabled = true;
            }

            startingVelocity = GetTrajectoryVelocity(PCamera.LookAt.position, PCamera.AimTarget.position, lob, new Vector3(0, -9.8f, 0));

            // Keeps lob between 0.1 and 1.5 seconds of flight.
            lob = Mathf.Clamp(lob, 0.1f, 1.5f);

            UpdatePredictionLine();
        }
        else if (PredictionLine.enabled)
        {
            PredictionLine.enabled = false;
        }

        if (PAnimator.GetBool("Turn") != CanTurn)
        {
            PAnimator.SetBool("Turn", CanTurn);
        }

        // Grounded state is refreshed after input handling, so HandleInput and the wait methods
        // see the previous frame's value.
        IsGrounded = checkIsGrounded();

        if (IsAimed || IsAimedInCover)
        {
            AimController.Active = true;
        }
        else
        {
            AimController.Active = false;
        }

        if (IKArmSolverLeft != null)
        {
            // Left-hand IK follows IsHoldingWeapon as decided by WeaponCheck earlier in this
            // frame.
            IKArmSolverLeft.IsActive = IsHoldingWeapon;
        }

        if (PCamera != null)
        {
            if (IsAimed || IsAimedInCover)
            {
                PCamera.IsAimed = true;
            }
            else
            {
                PCamera.IsAimed = false;
            }

            PCamera.IsCrouched = IsCrouched;
        }

        // Cover-edge and push checks run after the Animator flags have been set for this frame.
        LimitCoverMovement();
        checkPush();

        // Drops any X/Z tilt left by physics or Slerp so the character stays upright.
        PTransform.localEulerAngles = new Vector3(0, PTransform.localEulerAngles.y, 0);
    }

    void LateUpdate()
    {
        // Process character rotation in late update to prevent shakiness when a mix between an animation and script rotation
        if (!IsDead && CanControll && PCamera != null)
        {
            if (processCharRotation)
            {
                ProcessCharacterRotation();
            }
        }
    }

    /// <summary>
    /// Casts a capsule of radius 0.22 from the collider's center down to 0.98 below its bottom, so
    /// ground counts up to about 1.2 units under the feet (0.98 + 0.22), against WalkableLayer
    /// only.
    /// </summary>
    private bool checkIsGrounded()
    {
        return Physics.CheckCapsule(PCollider.bounds.center, new Vector3(PCollider.bounds.center.x, PCollider.bounds.min.y - .98f, PCollider.bounds.center.z), .22f, WalkableLayer);
    }

    /// <summary>
    /// Same probe math as Awake, rerun before each raycast so the points follow the current
    /// position and scale.
    /// </summary>
    private void setPlayerPoints()
    {
        float scaleY = PTransform.lossyScale.y;
        float halfScaleY = scaleY / 2f;
        Vector3 abovePlayerVector = new Vector3(0, scaleY + 1, 0);
        Vector3 halfAboveVector = new Vector3(0, .5f, 0);
        Vector3 middleUpVector = new Vector3(0, halfScaleY + .5f, 0);

        pTop = PTransform.position + Vector3.up + abovePlayerVector;
        pMiddle = PTransform.position + Vector3.up + middleUpVector;
        pDown = PTransform.position + Vector3.up - halfAboveVector;
    }

    /// <summary>
    /// Gravity is manual. During a jump it waits until the clip passes 65%, so the rising part
    /// comes from root motion, and leaving the Jump-tagged state ends the jump. Airborne frames add
    /// gravity and run FallLand, grounded frames only run FallLand, and forward movement outside
    /// jump and slide adds one more gravity call, so an airborne runner gets two per step.
    /// </summary>
    void FixedUpdate()
    {
        if (IsDead || !CanControll)
        {
            return;
        }

        if (startedJump)
        {
            if (currentStateInfoTag(0) == JumpHashTag)
            {
                float time = currentAnimationTime(0);
                if (time > .65f)
                {
                    ApplyGravity();
                }
            }
            else
            {
                startedJump = false;
            }
        }
        else if (!IsGrounded)
        {
            ApplyGravity();
            FallLand();
        }
        else
        {
            FallLand();
        }

        if (!startedJump && CurrentSpeed > 0 && currentStateInfoTag(0) != SlideHashTag)
        {
            ApplyGravity();
        }
    }

    /// <summary>
    /// This script use the Set IK hooks from Unity to make simple IKs like Look At, Hands and Feet.
    /// If you don't know what is a IK you should definetly check the official docs:
    /// https://docs.unity3d.com/Manual/InverseKinematics.html
    /// </summary>
    /// <param name="layerIndex"></param>
    void OnAnimatorIK(int layerIndex)
    {
        // Use Look At IK only when is aiming or not pushing or not in cover
        if ((IsPushing || IsInCover) && (!IsAimed && !IsAimedInCover))
        {
            // A lerp factor of 2×deltaTime is about 3.3% of the remaining gap per frame at 60 fps,
            // so the weight fades over roughly a second.
            lookWeight = Mathf.Lerp(lookWeight ,0, Time.deltaTime * 2);
            PAnimator.SetLookAtWeight(lookWeight);
        }
        else
        {
            // 0.51 caps how strongly the head turns toward the camera target.
            lookWeight = Mathf.Lerp(lookWeight, .51f, Time.deltaTime * 2);
            PAnimator.SetLookAtWeight(lookWeight);
            PAnimator.SetLookAtPosition(PCamera.AimTarget.position);
        }

        // Set hands to push object
        if (IsPushing && pushObject != null)
        {
            // Both hands go to the push object's anchors at full weight; only the right hand's
            // rotation is also matched.
            PAnimator.SetIKPosition(AvatarIKGoal.LeftHand, pushObject.LeftHandPosition.position);
            PAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
            PAnimator.SetIKPosition(AvatarIKGoal.RightHand, pushObject.RightHandPosition.position);
            PAnimator.SetIKRotation(AvatarIKGoal.RightHand, pushObject.RightHandPosition.rotation);
            PAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
            PAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
        }
    }

    /// <summary>
    /// Slerps the character toward the camera's heading: quickly (28×deltaTime) while aimed,
    /// otherwise only while movement input is present, at 4.5×deltaTime plus a speed term. With no
    /// input and no aim the rotation is left unchanged. For sideways-only movement at
    /// HorizontalSpeed 0.5 the factor is 5×deltaTime.
    /// </summary>
    private void ProcessCharacterRotation()
    {
        // Process character rotation manually, heavily modified for better handling when first person aiming

        if (PTransform == null)
        {
            return;
        }

        Quaternion playerRotation = Quaternion.identity;

        if (IsAimed)
        {
            playerRotation = new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y, PTransform.rotation.z, PCamera.MCamera.rotation.w);
            PTransform.rotation = Quaternion.Slerp(PTransform.rotation, playerRotation, Time.deltaTime * 28f);
        }
        else if (currentHorizontalInput != 0 || currentVerticalInput != 0)
        {
            float addToRotSpeed = 0;

            if (CurrentSpeed < 0) // Backward movement
            {
                addToRotSpeed = -CurrentSpeed;
            }
            else if (CurrentSpeed > 0) // Forward movement
            {
                addToRotSpeed = -CurrentSpeed;
            }
            else // Horizontal movment
            {
                if (CurrentHorizontalSpeed < 0) // Horizontal left
                {
                    addToRotSpeed = -CurrentHorizontalSpeed;
                }
                else if (CurrentHorizontalSpeed > 0) // Horizontal right
                {
                    addToRotSpeed = CurrentHorizontalSpeed;
                }

                if (CurrentSpeed > .7)
                {
                    addToRotSpeed = addToRotSpeed + 7f;
                }
            }

            playerRotation = new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y, PTransform.rotation.z, PCamera.MCamera.rotation.w);
            PTransform.rotation = Quaternion.Slerp(PTransform.rotation, playerRotation, Time.deltaTime * (4.5f + addToRotSpeed));
        }
    }

    /// <summary>
    /// Reads the Vertical and Horizontal axes, clamps them to a range chosen by modifiers, and
    /// smooths them into CurrentSpeed and CurrentHorizontalSpeed before writing the locomotion
    /// parameters. Holding the middle mouse button limits the range to ±0.5; while not aiming,
    /// LeftShift raises the forward maximum to 1.5 and enables the slow sprint ramp.
    /// </summary>
    private void ApplySpeed()
    {
        // Handle speed values
        bool walkButtonPressed = false;
        float maxSpeed = 1;
        float minSpeed = -1;

        // Button 2 is the middle mouse button; holding it forces a slow walk in every direction.
        if (CF2Input.GetMouseButton(2))
        {
            walkButtonPressed = false;
            maxSpeed = .5f;
            minSpeed = -.5f;
        }
        else if (IsAimed)
        {
            if (CF2Input.GetKey(KeyCode.LeftShift))
            {
                maxSpeed = 1;
                minSpeed = -1;
            }
            else
            {
                // While aimed without Shift, the ramp flag is set but the range stays ±1, so the
                // ramp cannot go past 1.
                walkButtonPressed = true;
                minSpeed = -1;
                maxSpeed = 1;
            }
        }
        else
        {
            if (CF2Input.GetKey(KeyCode.LeftShift))
            {
                walkButtonPressed = true;
                maxSpeed = 1.5f;
                minSpeed = -1;
            }
        }

        float vertical = CF2Input.GetAxis("Vertical");
        currentVerticalInput = vertical;

        float horizontal = CF2Input.GetAxis("Horizontal");
        currentHorizontalInput = horizontal;

        if (vertical != 0)
        {
            vertical = Mathf.Clamp(vertical, minSpeed, maxSpeed);
        }

        if (horizontal != 0)
        {
            horizontal = Mathf.Clamp(horizontal, minSpeed, maxSpeed);
        }

        if (!CanTurn)
        {
            if (vertical != 0)
            {
                // Sprint ramp: with no sideways motion and already moving forward, speed creeps
                // toward maxSpeed by 1.6% of the gap per frame, for example 1.0 to 1.008 toward
                // 1.5. This slow ramp is the only way CurrentSpeed reaches the 1.3 a slide needs.
                if (walkButtonPressed && CurrentHorizontalSpeed == 0 && CurrentSpeed > 0.1f)
                {
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, maxSpeed, 0.016f);
                }
                else
                {
                    // Normal smoothing closes 9% of the gap per frame: from 0 toward 1 it gives
                    // 0.09, then about 0.172.
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, vertical, 0.09f);
                }
            }
            else if (CurrentSpeed < -0.01f || CurrentSpeed > 0.01f)
            {
                // Without input, speed decays by 9% per frame and is snapped to 0 inside ±0.01, so
                // comparisons with 0 elsewhere eventually hold.
                CurrentSpeed = Mathf.Lerp(CurrentSpeed, 0, 0.09f);
            }
            else
            {
                CurrentSpeed = 0;
            }
        }
        else
        {
            // While turning in place the raw input is used, so any movement input at once leaves
            // the turn state.
            CurrentSpeed = vertical;
        }

        if (horizontal != 0)
        {
            CurrentHorizontalSpeed = Mathf.Lerp(CurrentHorizontalSpeed, horizontal, 0.09f);
        }
        else if (CurrentHorizontalSpeed < -0.01f || CurrentHorizontalSpeed > 0.01f)
        {
            CurrentHorizontalSpeed = Mathf.Lerp(CurrentHorizontalSpeed, 0, 0.09f);
        }
        else
        {
            CurrentHorizontalSpeed = 0;
        }

        // Repeats the attack freeze from Update so that CurrentSpeed is 0 when it is sent to the
        // Animator below.
        if (IsAttacking || PAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack") || PAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack2"))
        {
            PRigidBody.isKinematic = true;
            PRigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            PAnimator.applyRootMotion = false;
            CurrentSpeed = 0f;
        }
        else
        {
            PRigidBody.isKinematic = false;
            PRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }

        PAnimator.SetFloat("VerticalSpeed", CurrentSpeed);
        PAnimator.SetFloat("HorizontalSpeed", CurrentHorizontalSpeed);

        // We're lerping this values to make smooth when using mouse
        TurnRate = Mathf.Lerp(TurnRate, CF2Input.GetAxis("Mouse X"), .1f);
        PAnimator.SetFloat("TurnRate", TurnRate);

        if (PAnimator.GetBool("Crouch") != IsCrouched)
        {
            PAnimator.SetBool("Crouch", IsCrouched);
        }
    }

    /// <summary>
    /// In the Fall-tagged state, the force carries the current X velocity and a Z term of three
    /// times CurrentSpeed and is applied in both world and local space. At CurrentSpeed 1 and
    /// GravityForce 70 that is (vx·70, -70, 210) each time. Otherwise a plain -Y push of
    /// GravityForce is added, with a second one in local space when moving forward.
    /// </summary>
    private void ApplyGravity()
    {
        // Add some gravity to prevent the character do gliding when jumping or falling from higher ground
        if (currentStateInfoTag(0) == FallHashTag)
        {
            Vector3 dir = new Vector3(PRigidBody.velocity.x, -1, CurrentSpeed * 3);
            PRigidBody.AddForce(dir * GravityForce);
            PRigidBody.AddRelativeForce(dir * GravityForce);
        }
        else
        {
            Vector3 dir = new Vector3(0, -1, 0);
            PRigidBody.AddForce(dir * GravityForce);

            // Add more force forward if is running to prevent from falling by a bump
            if (CurrentSpeed > 0)
            {
                PRigidBody.AddRelativeForce(dir * GravityForce);
            }
        }
    }

    /// <summary>
    /// Small landing state machine: being airborne outside roll and slide raises Fall and latches
    /// wasFalling; the first grounded frame after that raises Land once, and reaching the
    /// Land-tagged state clears Land and wasFalling.
    /// </summary>
    private void FallLand()
    {
        bool fall = false;

        if (!IsGrounded && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(0) != SlideHashTag)
        {
            // landed resets while airborne so the next touchdown can raise Land again.
            landed = false;
            fall = true;
        }

        if (fall && !wasFalling)
        {
            wasFalling = true;
        }

        if (PAnimator.GetBool("Fall") != fall)
        {
            PAnimator.SetBool("Fall", fall);
        }


        if (wasFalling && IsGrounded)
        {
            if (!landed && !PAnimator.GetBool("Land"))
            {
                landed = true;
                PAnimator.SetBool("Land", true);
            }

            if (currentStateInfoTag(0) == LandHashTag)
            {
                PAnimator.SetBool("Land", false);
                wasFalling = false;
            }
        }
    }

    /// <summary>
    /// Each run clears IsAttacking 0.5 s after it starts, whatever happened in between; HandleInput
    /// and WaitHit start one on many frames, so IsAttacking drops about half a second after attack
    /// input ends.
    /// </summary>
    IEnumerator SetFalseIsAttack()
    {
        yield return new WaitForSeconds(.5f);
        IsAttacking = false;
    }

    /// <summary>
    /// Turns buttons into state flags in a fixed order: aim, crouch, melee mode, shooting or
    /// attacking, Animator sync, weapon switch, interactions, cover aim and exit, heal, roll or
    /// slide, then turn-in-place. Most actions are gated by canInteract, and later steps read flags
    /// set earlier in the same call.
    /// </summary>
    private void HandleInput()
    {
        if (IsDead)
        {
            return;
        }

        //Handle aim
        if (CF2Input.GetButton("Fire2") && WeaponId > 0 && !wasFalling && IsGrounded && !isPassingOver && !isSliding && currentStateInfoTag(0) != RollHashTag && !isRolling && !isSliding && !IsReloading && currentStateInfoTag(2) != HealHashTag)
        {
            // Aiming needs Fire2, a weapon id above 0, solid ground and no fall, step-over, slide,
            // roll, reload or layer-2 heal. In the Cover-tagged state, normal aim stays off until
            // aiming in cover is active and its 0.28 s transition has ended.
            if ((currentStateInfoTag(0) == CoverHashTag && !IsAimedInCover) || isAimingTransitionInCover)
            {
                IsAimed = false;
            }
            else
            {
                // With a grenade-type weapon, the aim button holds the grenade for the arc preview
                // instead of aiming.
                if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.BulletType != TPSA_BulletType.Type.None)
                {
                    // Check if the weapon has scopes
                    if (CF2Input.GetMouseButtonDown(2) && PWController.CurrentSelectedWeapon.UseScope)
                    {
                        PWController.ActivateScope = !PWController.ActivateScope;
                    }

                    if (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade)
                    {
                        IsAimed = false;
                        IsHoldingGrenade = true;
                    }
                    else
                    {
                        IsHoldingGrenade = false;
                        IsAimed = true;
                        GM.Fire.SetActive(true);
                    }
                }
                else
                {
                    IsHoldingGrenade = false;
                    IsAimed = false;
                    GM.Fire.SetActive(false);
                }
            }
        }
        else
        {
            IsAimed = false;
            IsHoldingGrenade = false;
        }

        //Handle crouch
        if (canInteract() && CF2Input.GetKeyDown(KeyCode.C))
        {
            IsCrouched = !IsCrouched;
        }

        // Handle using melee only when is not aiming
        if (WeaponId > 0 && PWController.CurrentSelectedWeapon != null &&
            (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade))
        {
            // Melee mode is on for weapons with no bullets and for grenades; for other weapons it
            // is turned off only while not aiming.
            UseMelee = true;
            GM.Fire.SetActive(true);
        }
        else
        {
            if (!IsAimed)
            {
                UseMelee = false;
                GM.Fire.SetActive(false);
            }
        }       

        //Handle shoot and attack
        if (IsAimed && !PWController.ReachMinimumDistance && CF2Input.GetButton("Fire1") && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(2) != HealHashTag)
        {
            // Shooting needs aim, enough room in front (ReachMinimumDistance false), Fire1 held
            // and no roll or heal.
            if (PWController.CurrentSelectedWeapon.BulletsLeft > 0)
            {
                // Rate limit: with ShootTimeout 0.1, a shot at Time.time 5.0 blocks the next shot
                // until after 5.1.
                if (lastShootTime < Time.time)
                {
                    lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;
                    IsShooting = true;
                    PWController.WhileShooting();
                }
            }
            else
            {
                IsShooting = false;

                // An empty magazine with spare boxes starts a reload; otherwise, including during
                // a reload, WhileShooting is still called on every frame the trigger is held.
                if (PWController.CurrentSelectedWeapon.BulletBoxCount > 0 && !IsReloading)
                {
                    ReloadWeapon();
                }
                else
                {
                    PWController.WhileShooting();
                }
            }
        }
        else
        {
            IsShooting = false;

            //Limit greande attack timeout as this is throw over shoulder animation
            if (!IsAimed && PWController.CurrentSelectedWeapon != null && UseMelee && CF2Input.GetButton("Fire1"))
            {
                if (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade)
                {
                    // A throw starts only when the timeout has passed, the grenade is held and the
                    // Grenade-tagged state is not already playing; ThrowGrenade follows 0.09 s
                    // later through waitThrowGrenade.
                    if (lastShootTime < Time.time && IsHoldingGrenade)
                    {
                        if (currentStateInfoTag(0) != GrenadeHashTag)
                        {
                            lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;
                            IsAttacking = true;
                            StartCoroutine(waitThrowGrenade());
                        }
                    }
                    else
                    {
                        StartCoroutine(SetFalseIsAttack());
                    }
                }
                else
                {
                    IsAttacking = true;
                }
            }
            else
            {
                StartCoroutine(SetFalseIsAttack());
            }
        }

        if (PAnimator.GetBool("UseMelee") != UseMelee)
        {
            PAnimator.SetBool("UseMelee", UseMelee);
        }

        // While a grenade is held, Shoot follows IsAttacking, so the throw animation is driven by
        // the attack flag rather than by IsShooting.
        if (IsHoldingGrenade)
        {
            if (PAnimator.GetBool("Shoot") != IsAttacking)
            {
                PAnimator.SetBool("Shoot", IsAttacking);
            }
        }
        else
        {
            if (PAnimator.GetBool("Shoot") != IsShooting)
            {
                PAnimator.SetBool("Shoot", IsShooting);
            }
        }

        if (PAnimator.GetBool("Attack") != IsAttacking)
        {
            PAnimator.SetBool("Attack", IsAttacking);
        }

        if (PAnimator.GetBool("Heal") != IsHealing)
        {
            PAnimator.SetBool("Heal", IsHealing);
        }

        // Handle weapon change
        if (CF2Input.GetKeyDown(KeyCode.Alpha1))
        {
            PWController.SelectPrevWeapon();
        }
        if (CF2Input.GetKeyDown(KeyCode.Alpha2))
        {
            PWController.SelectNextWeapon();
        }

        // Handle pickup
        if (CanPickup && CF2Input.GetKeyDown(KeyCode.E) && canInteract())
        {
            // E serves both pickup and step-over, and both checks run in the same frame.
            PickObject();
        }

        // Handle step over
        if (CF2Input.GetKeyDown(KeyCode.E) && canInteract())
        {
            stepOver();
        }

        // Handle cover
        if (CF2Input.GetKeyDown(KeyCode.X) && canInteract())
        {
            Cover();
        }

        // Handle reload
        if (CF2Input.GetKeyDown(KeyCode.R) && canInteract())
        {
            ReloadWeapon();
        }

        // Aiming from cover needs the right mouse button (or ForceAimForTesting) and a weapon that
        // uses bullets, and is allowed only when crouched or at an edge of the cover.
        if (IsInCover)
        {
            // Handle aim in cover
            if ((CF2Input.GetMouseButton(1) || ForceAimForTesting) &&
                PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.BulletType != TPSA_BulletType.Type.None)
            {
                bool reachCover = true;
                if (!IsCrouched && !reachCoverLimit)
                {
                    reachCover = false;
                }
                
                if (reachCover)
                {
                    // On the first frame of cover aim, the crouch state and position are saved and
                    // the 0.28 s transition starts; the character stands while it aims.
                    if (!IsAimedInCover)
                    {
                        wasCrouched = IsCrouched;
                        coverPositionBeforeAim = PTransform.position;
                        isAimingTransitionInCover = true;
                        StartCoroutine(waitAimInCoverStart());
                    }

                    IsAimedInCover = true;
                    IsCrouched = false;
                }                    
            }
            else
            {
                // Ending cover aim restores the saved crouch state and, 0.28 s later, snaps back
                // to the saved position; rotation stays off while in cover without aim.
                if (IsAimedInCover)
                {
                    IsCrouched = wasCrouched;
                    StartCoroutine(waitAimInCoverEnd());
                }
                IsAimedInCover = false;
                processCharRotation = false;
            }

            // Handle uncover
            if (CF2Input.GetKeyDown(KeyCode.S))
            {
                Uncover(false);
            }

            // S always leaves cover; at an edge, W also leaves and Space leaves with a sideways
            // evade picked from the horizontal input.
            if (reachCoverLimit)
            {
                if (CurrentHorizontalSpeed != 0)
                {
                    if (CF2Input.GetKeyDown(KeyCode.W))
                    {
                        Uncover(false);
                    }
                    else if (CF2Input.GetKeyDown(KeyCode.Space))
                    {
                        Uncover(true);
                    }
                }
                else
                {
                    // Handle evade
                    if (CF2Input.GetKeyDown(KeyCode.W))
                    {
                        Uncover(false);
                    }

                    if (CF2Input.GetKeyDown(KeyCode.Space))
                    {
                        Uncover(true);
                    }
                }
            }
           
        }
        

        // Handle heal
        if (CF2Input.GetKeyDown(KeyCode.G) && canInteract())
        {
            Heal();
        }

        // Handle roll & sliding
        if (CF2Input.GetKeyDown(KeyCode.Space) && canInteract())
        {
            // Space slides only at sprint speed (1.3 or more, reachable through the Shift ramp)
            // with no sideways motion, and otherwise rolls. Because Uncover has already cleared
            // IsInCover, the same Space press at a cover edge can also start a roll here.
            if (CurrentSpeed >= 1.3f && CurrentHorizontalSpeed == 0)
            {
                slide();
            }
            else
            {
                roll();
            }
        }

        // Turning in place is allowed only when unaimed and not attacking, fully stopped, and with
        // the smoothed mouse turn beyond ±0.1.
        if (!IsAimed)
        {
            if (TurnRate > .1f || TurnRate < -.1f)
            {
                if (!IsAttacking)
                {
                    if (CurrentSpeed == 0 && CurrentHorizontalSpeed == 0)
                    {
                        CanTurn = true;
                    }
                    else
                    {
                        CanTurn = false;
                    }
                }
                else
                {
                    CanTurn = false;
                }
            }
            else
            {
                CanTurn = false;
            }
        }
        else
        {
            CanTurn = false;
        }
    }

    /// <summary>
    /// Ends the cover-aim transition after 0.28 s and hands rotation back to LateUpdate.
    /// </summary>
    private IEnumerator waitAimInCoverStart(float time = .28f)
    {
        yield return new WaitForSeconds(time);
        isAimingTransitionInCover = false;
        processCharRotation = true;
    }

    /// <summary>
    /// After 0.28 s, returns to the position saved when cover aim started and faces into the cover
    /// along the stored hit normal.
    /// </summary>
    private IEnumerator waitAimInCoverEnd(float time = .28f)
    {
        yield return new WaitForSeconds(time);
        PTransform.position = coverPositionBeforeAim;
        PTransform.forward = -coverHit.normal;
    }

    /// <summary>
    /// Enters cover only if a ray from pDown hits something within 0.5 ahead; if a ray from pMiddle
    /// over the same distance hits nothing, the cover is low and the character crouches. The
    /// character then faces straight into the surface, rotation is handed to the animation, the
    /// cover parameters are raised and EvadeSide is reset.
    /// </summary>
    private void Cover()
    {
        if (IsInCover)
        {
            return;
        }

        setPlayerPoints();

        if (Physics.Raycast(pDown, PTransform.forward, out coverHit, .5f))
        {
            if (!Physics.Raycast(pMiddle, PTransform.forward, .5f))
            {
                IsCrouched = true;
            }

            PTransform.forward = -coverHit.normal;
            processCharRotation = false;
            IsInCover = true;
            reachCoverLimit = false;
            PAnimator.SetBool("Crouch", IsCrouched);
            PAnimator.SetBool("StartCover", true);
            PAnimator.SetBool("InCover", true);
            PAnimator.SetInteger("EvadeSide", 0);
        }
    }

    /// <summary>
    /// Leaves cover and tells the Animator how to exit: EvadeSide is 1 or -1 when evading with
    /// horizontal input beyond ±0.1, and 0 otherwise. wasUncovering keeps cover limits and rotation
    /// off until WaitUncover sees the clip advance.
    /// </summary>
    private void Uncover(bool Evade)
    {
        if (!IsInCover)
        {
            return;
        }

        wasUncovering = true;

        IsInCover = false;

        int EvadeSide = 0;

        if (Evade)
        {
            if (currentHorizontalInput > 0.1f)
            {
                EvadeSide = 1;
            }
            else if (currentHorizontalInput < -0.1f)
            {
                EvadeSide = -1;
            }
        }

        PAnimator.SetInteger("EvadeSide", EvadeSide);
        PAnimator.SetBool("InCover", false);
    }

    /// <summary>
    /// This method replaces the NormalizeTime check done in each state inside the animator
    /// Because the condition check NormalizedTime < x that are done in each state and not grouped by animator layer
    /// You cannot change the animation state inside the same frame (there is no Instant Transition, so is mandatory to wait a least 1 frame until the animation changes)
    /// That's why i need to check stuffs like StartCover parameters in several methods like WaitStartCover, Uncover ( and that covers all the animation ) for example
    /// </summary>
    private void WaitStartCover()
    {
        // StartCover works as a one-shot bool: it is cleared as soon as the StartCover-tagged
        // state is active, while VerticalSpeed is damped toward 0 so the character stops walking
        // into the wall.
        if (!IsInCover || IsDead) return;

        if (StartCoverHashTag == currentStateInfoTag(0))
        {
            PAnimator.SetFloat("VerticalSpeed", 0, 5.0f, Time.deltaTime);

            if (PAnimator.GetBool("StartCover"))
            {
                PAnimator.SetBool("StartCover", false);
            }
        }
    }

    /// <summary>
    /// Once the Cover-tagged state after Uncover is past 15% of its clip, uncovering is considered
    /// under way and rotation goes back to LateUpdate.
    /// </summary>
    private void WaitUncover()
    {
        if (IsInCover || !wasUncovering || IsDead) return;

        if (CoverHashTag == currentStateInfoTag(0))
        {
            float time = currentAnimationTime(0);

            if (time > .15f)
            {
                wasUncovering = false;
                processCharRotation = true;
            }
        }
    }

    /// <summary>
    /// Probes 0.9 units to each side at 0.8 height with 1-unit rays forward; a side whose ray
    /// misses has reached the end of the cover. There the horizontal blend is damped to 0 and
    /// CoverSide marks the side (1 right, -1 left), but moving back along the cover (below -0.05 on
    /// the right, above 0.05 on the left) lifts the limit. When both sides miss, the left result
    /// wins because it is checked second.
    /// </summary>
    private void LimitCoverMovement()
    {
        if (!IsInCover || wasUncovering)
        {
            return;
        }

        Vector3 coverRight = PTransform.position + PTransform.right * .9f;
        coverRight.y += .8f;

        Vector3 coverLeft = PTransform.position + -PTransform.right * .9f;
        coverLeft.y += .8f;

        bool limit = false;
        RaycastHit hit;

        if (!Physics.Raycast(coverRight, PTransform.forward, out hit, 1f))
        {
            limit = true;
            PAnimator.SetFloat("HorizontalSpeed", 0, 1.0f, Time.deltaTime);
            PAnimator.SetInteger("CoverSide", 1);

            if (CurrentHorizontalSpeed < -.05)
            {
                limit = false;
            }
        }

        if (!Physics.Raycast(coverLeft, PTransform.forward, out hit, 1f))
        {
            limit = true;
            PAnimator.SetFloat("HorizontalSpeed", 0, 1.0f, Time.deltaTime);
            PAnimator.SetInteger("CoverSide", -1);

            if (CurrentHorizontalSpeed > .05)
            {
                limit = false;
            }
        }

        setPlayerPoints();

        // Aproach to cover if there is a little path behind to allow character to make more few steps back
        if (Physics.Raycast(pMiddle, PTransform.forward, out coverHit, 1.7f))
        {
            Debug.DrawRay(pMiddle, PTransform.forward, Color.yellow);

            // Distance is measured from the character's origin, not from pMiddle, so the probe
            // height counts toward it; beyond 2.878 the character moves forward 1.2 units per
            // second in local space.
            float distance = Vector3.Distance(PTransform.position, coverHit.point);

            if (distance > 2.878f)
            {
                PTransform.Translate(new Vector3(0, 0, 1.2f) * Time.deltaTime);
            }
        }

        // CoverSide returns to 0 only when no side limit applies.
        if (!limit)
        {
            PAnimator.SetInteger("CoverSide", 0);
        }

        reachCoverLimit = limit;
    }

    /// <summary>
    /// Starts a reload only for a gun (not melee, grenade or rocket launcher) whose magazine is
    /// below MaxBullets, when the inventory holds a bullet box with quantity above 0 under that
    /// weapon's id. It raises Reload, plays the reload sound at the muzzle and leaves the rest to
    /// waitReload; IsReloading blocks a second start and blocks interaction until it is done.
    /// </summary>
    public void ReloadWeapon()
    {
        if (IsReloading)
        {
            return;
        }

        if (PWController.CurrentSelectedWeapon == null || 
            PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None || 
            PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade || 
            PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.RocketLauncher)
        {
            return;
        }

        if (PWController.CurrentSelectedWeapon.BulletsLeft >= PWController.CurrentSelectedWeapon.MaxBullets)
        {
            return;
        }

        TPSA_InventoryItem BulletBox = PInventory.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, PWController.CurrentSelectedWeapon.WeaponId);

        if (BulletBox == null || BulletBox.Qtd <= 0)
        {
            return;
        }

        IsReloading = true;
        PAnimator.SetBool("Reload", true);

        if (PWController.CurrentSelectedWeapon.ReloadSound != null) {
            TPSA_Utils.PlaySoundAtPosition(PWController.CurrentSelectedWeapon.ReloadSound, PWController.CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, .6f, PWController.CurrentSelectedWeapon.MuzzleFlashPosition);
        }

        StartCoroutine(waitReload());
    }

    /// <summary>
    /// Polls every 0.1 s. The Reload bool is cleared once layer 2 enters the Reload-tagged state,
    /// and the loop ends when that state is past 15% and layer 2 is transitioning. Only then is
    /// WhileReloading called and IsReloading cleared.
    /// </summary>
    private IEnumerator waitReload()
    {		
		bool waitReload = true;

        while (waitReload)
        {
            if (currentStateInfoTag(2) == ReloadHashTag)
            {
                if (PAnimator.GetBool("Reload"))
                {
                    PAnimator.SetBool("Reload", false);
                }

                if (PAnimator.GetCurrentAnimatorStateInfo(2).normalizedTime > .15f && PAnimator.IsInTransition(2))
                {
                    waitReload = false;
                }              
            }
            
            if (waitReload)
            {
                yield return new WaitForSeconds(.1f);
            }
        }

        PWController.WhileReloading();
        IsReloading = false;
    }

    /// <summary>
    /// Delays ThrowGrenade by 0.09 s after the attack flag was set.
    /// </summary>
    IEnumerator waitThrowGrenade()
    {
        yield return new WaitForSeconds(.09f);
        ThrowGrenade();
    }

    private void ThrowGrenade()
    {
        PWController.WhileShooting();
    }

    /// <summary>
    /// Returns the launch velocity last computed in Update while a grenade is held.
    /// </summary>
    public Vector3 GetStartingVelocity()
    {
        return startingVelocity;
    }

    /// <summary>
    /// Function to calculate all the trajectories and then show them inside a line renderer component
    /// </summary>
    private void UpdatePredictionLine()
    {
        // Samples up to 180 fixed steps (3.6 s at a 0.02 step) of the same discrete trajectory the
        // velocity was solved for, raycasting each segment; the first hit becomes the last vertex
        // and the count is cut to i + 1, so the line stops at the impact.
        int maxPoints = 180;
        PredictionLine.SetVertexCount(maxPoints);
        Vector3 prevPosition = PCamera.LookAt.position;

        for (int i = 0; i < maxPoints; i++)
        {
            Vector3 trajectoryPoint = GetTrajectoryPoint(PCamera.LookAt.position, startingVelocity, i, 1, new Vector3(0, -9.8f, 0));
            Vector3 dir = trajectoryPoint - prevPosition;

            dir.Normalize();

            float distance = Vector3.Distance(trajectoryPoint, prevPosition);

            RaycastHit hit;

            if (Physics.Raycast(prevPosition, dir, out hit, distance))
            {
                PredictionLine.SetPosition(i, hit.point);
                PredictionLine.SetVertexCount(i + 1);
                break;
            }
            else
            {
                prevPosition = trajectoryPoint;
                PredictionLine.SetPosition(i, trajectoryPoint);
            }
        }
    }

    /// <summary>
    /// Gets a target position offset up and forward from the camera aim target
    /// </summary>
    /// <returns></returns>
    private Vector3 GetTargetPosition()
    {								
		return new Vector3(PCamera.AimTarget.position.x, PCamera.AimTarget.position.y + 1.8f, PCamera.AimTarget.position.z + 2.8f);
	}

    /// <summary>
    /// Position after n fixed steps in which velocity gains g·dt before each move: start + n·v·dt +
    /// (n² + n)/2·g·dt². For n 50, dt 0.02 and g -9.8, the gravity term is 1275 × -0.00392, about
    /// -5.0.
    /// </summary>
    private Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, float lob, Vector3 gravity)
    {
        float physicsTimestep = Time.fixedDeltaTime;
        Vector3 stepVelocity = initialVelocity * physicsTimestep;
        Vector3 stepGravity = gravity * physicsTimestep * physicsTimestep;

        return startingPosition + ((timestep * stepVelocity) + ((timestep * timestep + timestep) * stepGravity) / 2.0f);
    }

    /// <summary>
    /// Inverts GetTrajectoryPoint: it takes L = lob × ceil(1/dt) steps and solves start + L·v·dt +
    /// (L² + L)/2·g·dt² = target for v. With dt 0.02 and lob 0.75, L is 37.5, so the arc passes the
    /// target after 37.5 steps, about 0.75 s.
    /// </summary>
    public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
    {
        float physicsTimestep = Time.fixedDeltaTime;
        float airTime = Mathf.Ceil(1 / physicsTimestep);
        float lobSteps = lob * airTime;
        Vector3 stepGravity = physicsTimestep * physicsTimestep * gravity;

        Vector3 vel = (startingPosition + ((lobSteps * lobSteps + lobSteps) * stepGravity) / 2.0f - targetPosition) * -1.0f / lobSteps;

        vel /= physicsTimestep;
        return vel;
    }

    /// <summary>
    /// Method to push object based on hand position
    /// </summary>
    private void checkPush()
    {
        // Pushing is checked only on the ground, with no step-over, cover, aim or attack.
        if (isPassingOver || IsInCover || !IsGrounded || IsAimed || IsAimedInCover || IsAttacking)
        {
            return;
        }

        RaycastHit hit;
        TPSA_PushObject push = null;

        setPlayerPoints();

        // The ray reaches 1.8 but only hits within 1 unit count, and only while moving forward
        // faster than 0.4.
        if (Physics.Raycast(pMiddle, PTransform.forward, out hit, 1.8f) && CurrentSpeed > .4f)
        {
            if (hit.collider == null)
            {
                return;
            }

            if (hit.distance > 1)
            {
                return;
            }

            if (CurrentSpeed > .4f)
            {
                GameObject gm = hit.collider.gameObject;

                if (gm == null)
                {
                    return;
                }

                push = hit.collider.gameObject.GetComponent<TPSA_PushObject>();

                if (push != null)
                {                                        
                    // The pushed body takes the character's velocity only while that velocity is
                    // at most 0.9 in magnitude.
                    if (PRigidBody.velocity.magnitude <= .9f)
                    {
                        push.ParentRigidbody.velocity = PRigidBody.velocity;
                    }

                    // Faces the pushed surface and turns off camera rotation while pushing.
                    PTransform.forward = -hit.normal;
                    processCharRotation = false;
                    IsPushing = true;
                    wasPushing = true;
                }
                else
                {
                    IsPushing = false;
                }

            }
            else
            {
                IsPushing = false;
            }
        }
        else
        {
            IsPushing = false;
        }

        // Hands rotation back to LateUpdate once pushing has ended.
        if (wasPushing && !IsPushing && !processCharRotation)
        {
            processCharRotation = true;
        }

        if (IsPushing && push != null)
        {
            // Keeps the object already held while pushing continues, and clears it when pushing
            // stops.
            if (pushObject == null)
            {
                pushObject = push;
            }
        }
        else
        {
            if (pushObject != null)
            {
                pushObject = null;
            }
        }
    }

    /// <summary>
    /// Method to put the player in sliding state
    /// </summary>
    private void slide()
    {
        // Ignored while sliding, rolling or in cover; waitSlide handles the rest of the slide.
        if (isSliding || isRolling || IsInCover)
        {
            return;
        }

        isSliding = true;
        PAnimator.SetBool("Slide", isSliding);
    }

    /// <summary>
    /// Method to wait the sliding animation finish and start the next animation state
    /// </summary>
    private void waitSlide()
    {
        // After 10% of the Slide-tagged clip the trigger bool is cleared. Until 75%, the collider
        // is shrunk to height 0.15 with its center at 0 and the camera LookAt lowered by 2.5;
        // comparing with the cached height makes each change happen once. After 75%, the cached
        // height and center and the LookAt are restored and isSliding ends.
        if (currentStateInfoTag(0) == SlideHashTag && currentAnimationTime(0) > 0.1f)
        {
            PAnimator.SetBool("Slide", false);

            if (currentAnimationTime(0) > 0.75f)
            {
                isSliding = false;

                if (PCollider.height != oldColliderHeight)
                {
                    PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y + 2.5f, PCamera.LookAt.position.z);
                    PCollider.height = oldColliderHeight;
                    PCollider.center = oldColliderVector;
                    processCharRotation = true;
                }
            }
            else
            {
                if (PCollider.height == oldColliderHeight)
                {
                    processCharRotation = false;
                    PCollider.height = .15f;
                    PCollider.center = new Vector3(PCollider.center.x, 0, PCollider.center.z);
                    PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y - 2.5f, PCamera.LookAt.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Method to put the player in rolling state
    /// </summary>
    private void roll()
    {
        if (isRolling || IsInCover)
        {
            return;
        }

        float horizontalAxis = CF2Input.GetAxis("Horizontal");
        float verticalAxis = CF2Input.GetAxis("Vertical");

        // Rolling is refused with any backward input.
        if (verticalAxis < 0)
        {
            return;
        }

        int RollSide = 0;

        isRolling = true;
        RollingStarted = isRolling;

        // RollSide is -2 for left and forward, -1 for left only, 2 for right and forward, 1 for
        // right only, and 0 without sideways input; a sideways roll also drops aim and weapon
        // holding.
        if (horizontalAxis != 0)
        {
            IsAimed = false;
            IsHoldingWeapon = false;

            if (horizontalAxis < 0f)
            {
                if (verticalAxis > 0)
                {
                    RollSide = -2;
                }
                else
                {
                    RollSide = -1;
                }
            }
            else if (horizontalAxis > 0f)
            {
                if (verticalAxis > 0)
                {
                    RollSide = 2;
                }
                else
                {
                    RollSide = 1;
                }
            }
        }

        IsInCover = false;
        PAnimator.SetInteger("RollSide", RollSide);
        PAnimator.SetBool("Roll", isRolling);
    }

    /// <summary>
    /// Method to wait roll finish and start new animation state
    /// </summary>
    private void waitRoll()
    {
        // The roll counts as done for this flag as soon as the Roll-tagged state is reached:
        // isRolling and the Roll bool clear while the clip keeps playing, and the state-tag checks
        // elsewhere cover the rest of it.
        if (isRolling && currentStateInfoTag(0) == RollHashTag)
        {
            isRolling = false;
            PAnimator.SetBool("Roll", isRolling);
            RollingStarted = false;
        }
        else
        {
            if (isRolling)
            {
                RollingStarted = true;
            }
        }
    }

    /// <summary>
    /// Method to put in state to step up, step over or jump
    /// </summary>
    private void stepOver()
    {
        if (isPassingOver)
        {
            return;
        }

        bool passOver = checkOrPassOverObstacle();

        if (!passOver)
        {
            return;
        }

        // Rotation is handed to the animation and the jump type's bool raised; WaitStepOver lowers
        // it once the Jump-tagged state has started.
        processCharRotation = false;
        isPassingOver = passOver;
        PAnimator.SetBool(jumpType, passOver);
        IsInCover = false;
    }

    /// <summary>
    /// Method to check if is in condition to step over, step up or jump and set the type of next state to go
    /// </summary>
    /// <returns></returns>
    private bool checkOrPassOverObstacle()
    {
        if (isPassingOver)
        {
            return false;
        }

        RaycastHit hit;
        float distanceRay = 1.0f;
        float scaleY = PTransform.lossyScale.y;
        float halfScaleY = scaleY / 2f;

        setPlayerPoints();

        Vector3 topPos = pTop;
        Vector3 downPos = pDown;
        Vector3 middlePos = pMiddle;

        // Needs a TPSA_JumpObject hit within 1 unit ahead at the pDown height.
        if (Physics.Raycast(downPos, PTransform.forward, out hit, distanceRay))
        {
            if (hit.collider == null)
            {
                return false;
            }

            TPSA_JumpObject jumpObjectComponent = hit.transform.GetComponent<TPSA_JumpObject>();

            if (jumpObjectComponent == null)
            {
                return false;
            }

            // The enum value's name serves both as the Animator bool and as the type compared
            // below.
            string type = System.Enum.GetName(typeof(TPSA_Jump.Type), jumpObjectComponent.JumpType);
            jumpObjectComponent = null;

            if (type.Length > 1)
            {
                Transform htransform = hit.transform;
                float halfHitTransformHeight = htransform.lossyScale.y / 2f;
                // Target Y is the current Y plus half the character's Y scale minus half the
                // obstacle's, plus a bonus per type. With both scales 1 at y 0 the base is 0, so
                // JumpOver aims at 0.8, StepUp at 0.2 and JumpWall at 4.6.
                jumpHeight = halfScaleY - halfHitTransformHeight;
                jumpHeight = PTransform.position.y + jumpHeight;
                jumpType = type;

                // JumpOver and StepUp need a clear ray at pMiddle height; JumpWall needs that ray
                // blocked and the pTop ray clear.
                bool frontCollided = Physics.Raycast(middlePos, PTransform.forward, distanceRay);

                if (!frontCollided && jumpType == "JumpOver")
                {
                    jumpHeight = jumpHeight + .8f;
                    PTransform.forward = -hit.normal;
                    return true;
                }
                else if (!frontCollided && jumpType == "StepUp")
                {
                    jumpHeight = jumpHeight + .2f;
                    PTransform.forward = -hit.normal;
                    return true;
                }

                bool topColided = Physics.Raycast(topPos, PTransform.forward, distanceRay);

                if (!topColided && frontCollided && jumpType == "JumpWall")
                {
                    jumpHeight = jumpHeight + 4.6f;
                    PTransform.forward = -hit.normal;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Method to wait the state of stepping over and continue to another state setting the
    /// correct collider height to fit the next state
    /// </summary>
    private void WaitStepOver()
    {
        // Runs on every frame of the Jump-tagged state. It lifts the body toward jumpHeight, marks
        // the jump as started for FixedUpdate's gravity timing (for StepUp and JumpWall only once
        // clip time is above 0), clears the trigger bool, and lets StepOverEnd size the collider.
        if (currentStateInfoTag(0) == JumpHashTag)
        {
            ApplyJumpHeight();

            if (!startedJump)
            {
                if (jumpType == "StepUp" || jumpType == "JumpWall")
                {
                    float time = currentAnimationTime(0);

                    if (time > 0)
                    {
                        startedJump = true;
                    }
                }
                else
                {
                    startedJump = true;
                }
            }

            isPassingOver = true;
            PAnimator.SetBool(jumpType, false);

            StepOverEnd();
        }
    }

    /// <summary>
    /// Method to check the height to be add when using a jump up state
    /// </summary>
    private void ApplyJumpHeight()
    {
        // Only during the first 10% of the clip is Y lerped toward jumpHeight each frame, by 2% of
        // the gap for JumpWall and 9% otherwise; from y 0 toward 0.8, a 9% step gives 0.072.
        float height = jumpHeight;
        float time = currentAnimationTime(0);

        if (time > 0 && time < .1f)
        {
            Vector3 vectorPosition = new Vector3(PTransform.position.x, height, PTransform.position.z);

            if (jumpType == "JumpWall")
            {
                PTransform.position = Vector3.Lerp(PTransform.position, vectorPosition, 0.02f);
            }
            else
            {
                PTransform.position = Vector3.Lerp(PTransform.position, vectorPosition, 0.09f);
            }
        }
    }

    /// <summary>
    /// Method to control the end of the step over state
    /// </summary>
    private void StepOverEnd()
    {
        // Shrinks the collider to height 0.15 during the first 30% of the clip; after 60% it
        // restores the cached height, ends isPassingOver and returns rotation to LateUpdate.
        if (currentStateInfoTag(0) == JumpHashTag)
        {
            float time = currentAnimationTime(0);

            if (time > 0 && time < .3f)
            {
                PCollider.height = .15f;
            }

            if (time > .6f)
            {
                if (isPassingOver)
                {
                    isPassingOver = false;
                }

                PCollider.height = oldColliderHeight;
                processCharRotation = true;
            }
        }
    }

    /// <summary>
    /// Records a pickup target passed in from outside; ignored for null and while a pickup clip
    /// runs, and the last accepted call wins.
    /// </summary>
    public void SetPickObject(TPSA_PickObject obj)
    {
        if (isPickingObject)
        {
            return;
        }

        if (obj != null)
        {
            objectToPickup = obj;
        }
    }

    /// <summary>
    /// Method for pick item, need the object configured in PickObject component
    /// </summary>
    private void PickObject()
    {
        if (!CanPickup)
        {
            return;
        }

        string type = "Down";

        if (objectToPickup != null)
        {
            // Pick plus the PickPosition enum name forms the Animator bool; WaitPickObject clears
            // PickDown, PickMiddle and PickUp.
            type = System.Enum.GetName(typeof(TPSA_PickPosition.Position), objectToPickup.PickPosition);

            if (!PAnimator.GetBool("Pick" + type))
            {
                PAnimator.SetBool("Pick" + type, true);
            }
        }
    }

    /// <summary>
    /// Method that waits for the pick object state set in animator and 
    /// make the correct continue and add or equip item in player inventory
    /// </summary>
    private void WaitPickObject()
    {
        // While the PickObject-tagged state is current, the trigger bools are cleared and
        // isPickingObject blocks interaction and new targets; it clears on the first frame after
        // that state.
        if (currentStateInfoTag(0) == PickObjectHashTag)
        {
            isPickingObject = true;
            PAnimator.SetBool("PickDown", false);
            PAnimator.SetBool("PickMiddle", false);
            PAnimator.SetBool("PickUp", false);
            PickUpEnd();
        }
        else if (isPickingObject)
        {
            isPickingObject = false;
        }
    }

    /// <summary>
    /// Method where the logic of pick object happens
    /// </summary>
    private void PickUpEnd()
    {
        // Acts once the clip passes 42%; because objectToPickup is cleared at the end, later
        // frames of the same clip do nothing.
        if (currentStateInfoTag(0) == PickObjectHashTag && currentAnimationTime(0) > .42f)
        {
            if (objectToPickup != null && objectToPickup.ShowPickupMessage)
            {
                TPSA_PlayerGUI.Instance.ShowPickupObject(objectToPickup.Texture, objectToPickup.Name);
            }

            // Weapons are equipped and added to the inventory. Bullet boxes are stored under the
            // id of the weapon matching their bullet type, which is the key ReloadWeapon looks
            // them up by, and are not stored when no weapon matches. Other items are stored under
            // their own id, and every picked object is destroyed.
            if (objectToPickup != null && objectToPickup.Type == TPSA_Object.Type.Weapon)
            {
                PWController.DeactivateAllWeapons();
                PWController.PickUpWeapon(objectToPickup.Id);
                PInventory.AddWeapon(objectToPickup.Id, objectToPickup.Description, objectToPickup.Texture);
                Destroy(objectToPickup.gameObject);
            }
            else if (objectToPickup != null)
            {
                if (objectToPickup.Type == TPSA_Object.Type.BulletBox)
                {
                    TPSA_WeaponConfig gun = PWController.SelectWeaponByType(objectToPickup.BulletType);

                    if (gun != null)
                    {
                        PInventory.AddItem(objectToPickup.Name, gun.WeaponId, TPSA_Object.Type.BulletBox, objectToPickup.Description, objectToPickup.Quantity, objectToPickup.Texture);
                        gun = null;
                    }
                }
                else
                {
                    PInventory.AddItem(objectToPickup.Name, objectToPickup.Id, objectToPickup.Type, objectToPickup.Description, objectToPickup.Quantity, objectToPickup.Texture);
                }

                Destroy(objectToPickup.gameObject);
            }

            CanPickup = false;
            objectToPickup = null;
        }
    }

    /// <summary>
    /// Method to put the player in heal state
    /// </summary>
    public void Heal()
    {
        // Starts healing only below MaxHealth, with no heal pending and at least one bandage
        // (looked up with id 0); IsHealing raises the Heal bool through HandleInput, and WaitHeal
        // uses the bandage later.
        if (Health >= MaxHealth)
        {
            return;
        }

        if (wasHealing)
        {
            return;
        }

        TPSA_InventoryItem item = PInventory.GetIInventoryItemByType(TPSA_Object.Type.Bandage, 0);

        if (item == null || item.Qtd <= 0)
        {
            return;
        }

        wasHealing = true;
        IsHealing = true;
    }

    /// <summary>
    /// Method that wait the heal animation state
    /// and started using heal at middle of animation
    /// </summary>
    private void WaitHeal()
    {
        // On layer 2, entering the Heal-tagged state clears the trigger; the bandage is used on
        // the first frame past 53% while wasHealing is still set, then wasHealing clears, so one
        // clip uses one bandage.
        if (currentStateInfoTag(2) == HealHashTag)
        {
            IsHealing = false;

            float time = currentAnimationTime(2);

            if (time > .53f)
            {
                if (wasHealing)
                {
                    UseBandage();
                }

                wasHealing = false;
            }
            else
            {
                wasHealing = true;
            }
        }
    }

    /// <summary>
    /// Method to use bandage, getting using the inventory component
    /// </summary>
    private void UseBandage()
    {
        // Restores half of MaxHealth, capped at MaxHealth: with MaxHealth 100, 30 becomes 80 and
        // 70 becomes 100. The bandage is consumed and the PlayerHealth component on the same
        // object is synced, with its bar fill set to Health / 100.
        TPSA_InventoryItem bandageItem = PInventory.GetIInventoryItemByType(TPSA_Object.Type.Bandage, 0);

        if (bandageItem == null || bandageItem.Qtd <= 0)
        {
            return;
        }

        Health += MaxHealth / 2;

        if (Health > MaxHealth)
        {
            Health = MaxHealth;
        }

        PInventory.UseItem(bandageItem.Name, bandageItem.Id, bandageItem.Type);
        GetComponent<PlayerHealth>().CurrentHealth = Health;
        GetComponent<PlayerHealth>().PlayerSlider.fillAmount = Health / 100;
    }

    /// <summary>
    /// Sets the Animator Weapon integer to 0, lowering the weapon, whenever interaction is blocked
    /// or during roll, slide, reload or push, and to WeaponId otherwise. IsHoldingWeapon, which
    /// drives the left-arm IK, needs a weapon out on layer 1, none of the busy states, and a weapon
    /// config with a LeftHandIK target.
    /// </summary>
    private void WeaponCheck()
    {
        if (!canInteract() || currentStateInfoTag(0) == RollHashTag || currentStateInfoTag(0) == SlideHashTag || IsReloading || IsPushing)
        {
            PAnimator.SetInteger("Weapon", 0);
        }
        else
        {
            if (PAnimator.GetInteger("Weapon") != WeaponId)
            {
                PAnimator.SetInteger("Weapon", WeaponId);
            }
        }

        if (WeaponId > 0 && currentStateInfoTag(1) != NoWeaponHashTag &&
            !isPickingObject && !isPassingOver && !wasFalling && !IsReloading && !IsPushing &&
            IsGrounded && !wasHealing && currentStateInfoTag(2) != HealHashTag && !RollingStarted && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(0) != SlideHashTag)
        {
            if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.LeftHandIK != null)
            {
                GM.Aim.SetActive(true);
                IsHoldingWeapon = true;
            }
            else
            {
                GM.Aim.SetActive(false);
                IsHoldingWeapon = false;
            }
        }
        else
        {
            IsHoldingWeapon = false;
            GM.Aim.SetActive(false);
        }

        // CantAim mirrors the weapon controller's ReachMinimumDistance, which also blocks shooting
        // in HandleInput.
        if (PAnimator.GetBool("CantAim") != PWController.ReachMinimumDistance)
        {
            PAnimator.SetBool("CantAim", PWController.ReachMinimumDistance);
        }
    }

    /// <summary>
    /// Another Method to reduce the amount of checking in many places of the script
    /// try to interact using each condition may be better to pass
    /// some parameters but this script is intended to be simple for new coders
    /// so i keept it simple that way
    /// </summary>
    /// <returns></returns>
    private bool canInteract()
    {
        if (IsDead)
        {
            return false;
        }

        // Any pending pickup, step-over, fall, heal, slide or reload, or being airborne, blocks
        // interaction; the state-tag checks below cover frames where those flags are already
        // cleared but the clip still plays.
        if (isPickingObject || isPassingOver || wasFalling || !IsGrounded || wasHealing || IsHealing || isSliding ||IsReloading)
        {
            return false;
        }

        if (currentStateInfoTag(0) == PickObjectHashTag || currentStateInfoTag(2) == HealHashTag)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Helper method to remove a lot of copy and pasting
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    private int currentStateInfoTag(int layer)
    {
        // tagHash is the hash of the current state's tag on the given layer and is compared with
        // the cached hash fields.
        return PAnimator.GetCurrentAnimatorStateInfo(layer).tagHash;
    }

    /// <summary>
    /// Helper method to remove a lot of copy and pasting
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    private float currentAnimationTime(int layer)
    {
        // normalizedTime is 0 at the start of a clip and 1 at its end, and keeps growing past 1
        // while a state loops; the thresholds in this class read it as a fraction of the clip.
        return PAnimator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
    }

    /// <summary>
    /// If the event of attacking happens in the attack state, meaning that the player is actually using the melee weapon
    /// the controller will send the information to weapon controller identifyng if has collided with an enemy
    /// </summary>
    /// <param name="gm"></param>
    /// <param name="hit"></param>
    public void HitEnemyWithMelee(GameObject gm, RaycastHit hit)
    {
        // Accepted while the attack flag is set, or while the Attack-tagged state is fully entered
        // and not mid-transition.
        if (IsAttacking || (currentStateInfoTag(0) == AttackHashTag && !PAnimator.IsInTransition(0)))
        {
            PWController.MeleeAttack(gm, hit);
        }
    }

    /// <summary>
    /// Method to receive damage from a bullet and act in a health
    /// to set state of getting hit and death
    /// </summary>
    /// <param name="dmg"></param>
    public void ReceiveDamage(TPSA_Damage dmg)
    {
        if (IsDead)
        {
            return;
        }

        // Damage that arrives while the Hit-tagged state plays is ignored.
        if (currentStateInfoTag(0) == HitHashTag)
        {
            return;
        }   

        if (Health > 0)
        {
            Health -= dmg.Damage;
            // The side comes from the reversed shot ray in local space, jittered by up to 0.2 and
            // flattened: positive Z (a hit from the front) gives 1, negative gives -1, and exactly
            // 0 keeps 1.
            Vector3 hitDirection = -dmg.ray.direction;
            hitDirection = PTransform.InverseTransformDirection(hitDirection);
            hitDirection = hitDirection + Random.insideUnitSphere * .2f;
            hitDirection.y = 0;
            hitDirection.Normalize();
            float side = hitDirection.z;
            int hitSide = 1;

            if (side > 0)
            {
                hitSide = 1;
            }

            if (side < 0)
            {
                hitSide = -1;
            }

            if (!PAnimator.GetBool("GetHit") && currentStateInfoTag(0) != HitHashTag)
            {
                PAnimator.SetInteger("HitSide", hitSide);
                PAnimator.SetBool("GetHit", true);
            }

            if (Health <= 0)
            {
                Die();
            }
        }
        else
        {
            // Health already at 0 or below without being dead also leads to Die.
            Die();
        }
    }

    /// <summary>
    /// Method to check the state of the hit and prevet some others states from happening with it
    /// making the player focufs on only hit action and do not make another actions
    /// </summary>
    private void WaitHit()
    {
        // While the Hit-tagged state plays, aiming, the grenade, a pending heal, uncovering, cover
        // and push are all cancelled and their Animator bools cleared, GetHit included, so the hit
        // reaction overrides every other action.
        if (currentStateInfoTag(0) == HitHashTag)
        {
            IsHoldingGrenade = false;
            IsAimed = false;
            wasHealing = false;
            wasUncovering = false;
            StartCoroutine(SetFalseIsAttack());
            IsInCover = false;
            IsPushing = false;
            processCharRotation = true;
            PAnimator.SetBool("Grenade", false);
            PAnimator.SetBool("StartCover", false);
            PAnimator.SetBool("InCover", false);
            PAnimator.SetBool("GetHit", false);
        }
    }

    /// <summary>
    /// Method to control die and make the player controller stop
    /// and set death true in animator
    /// </summary>
    public void Die()
    {
        // Marks death once; after that Update only keeps the camera locked, and checkdie makes the
        // aim, melee and HeroDead parameters be sent just once.
        if (!IsDead)
        {
            IsDead = true;
            print("In die function");
            PTransform.GetComponent<TPSA_PlayerController>().CanControll=false;
            GM.HERO[0].GetComponent<TPSA_PlayerCamera>().CanControll = false;
            if (checkdie) {
                checkdie = false;
                PAnimator.SetBool("Aim", false);
                PAnimator.SetBool("UseMelee", false);
                PAnimator.SetBool("HeroDead", true);
            }
        }
    }
}
