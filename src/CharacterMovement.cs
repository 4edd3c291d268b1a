/*
 * Reads each player's own input axes every frame and turns them into CharacterController movement,
 * camera pitch, body yaw and a delayed sneeze with a cooldown. The axis names are built by
 * UpdateNumPlayer, so it must run before Update reads input. Sneeze starts a coroutine chain that
 * raises CallbackSoundFire, waits, raises CallbackFire (which Character subscribes to), then waits
 * out the cooldown before canSneeze is set again. Every move or look call sets the Animator "Walk"
 * flag to true.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{

    /// <summary>
    /// Accumulated camera pitch in degrees, kept between frames and clamped to [minimumY,
    /// maximumY].
    /// </summary>
    float rotationY = 0;
    Character character;
    GameObject camGameObject;
    CharacterController moveController;

    /// <summary>
    /// Raised after the sound delay; Character.Sneeze is subscribed to it. CallbackSoundFire is
    /// raised at once when a sneeze starts.
    /// </summary>
    public System.Action CallbackFire;
    public System.Action CallbackSoundFire;

    Vector3 moveDirection = Vector3.zero;

    [SerializeField] float sensitivityX = 6f;
    [SerializeField] float sensitivityY = 6f;
    [SerializeField] float minimumY = -50f;
    [SerializeField] float maximumY = 50f;

	public float cooldownSneeze = 1f;
    [SerializeField] float waitforSound = 0.5f;
    public int numPlayerInput = 1;
    public bool isControllerKeyboard;

    public bool canSneeze = true;

    /// <summary>
    /// Base names that get the player number appended; player 2 gives "Horizontal_Keyboard_p2".
    /// Each built name must exist as an axis in Unity's Input Manager, or Input.GetAxis throws.
    /// </summary>
    string OriginalHorizontalInputKeyboard = "Horizontal_Keyboard_p";
    string OriginalVerticalInputKeyboard = "Vertical_Keyboard_p";
    string OriginalMouseXInputKeyboard = "MouseX_Keyboard_p";
    string OriginalMouseYInputKeyboard = "MouseY_Keyboard_p";
    string OriginalFireInputKeyboard = "Fire_Keyboard_p";

    string OriginalHorizontalInputGamePad = "Horizontal_GamePad_p";
    string OriginalVerticalInputGamePad = "Vertical_GamePad_p";
    string OriginalMouseXInputGamePad = "MouseX_GamePad_p";
    string OriginalMouseYInputGamePad = "MouseY_GamePad_p";
    string OriginalFireInputGamePad = "Fire_GamePad_p";

    /// <summary>
    /// Null until UpdateNumPlayer has run.
    /// </summary>
    string HorizontalInputKeyboard;
    string VerticalInputKeyboard;
    string MouseXInputKeyboard;
    string MouseYInputKeyboard;

    string HorizontalInputGamePad;
    string VerticalInputGamePad;
    string MouseXInputGamePad;
    string MouseYInputGamePad;

    string FireInputKeyboard;
    string FireInputGamePad;

	Transform curTrans;

    void Start()
    {
		if (GetComponent<Character>()) character = GetComponent<Character>();

		// Needs a direct child named "Cam"; otherwise Find returns null and reading .gameObject
		// throws.
		camGameObject = transform.Find("Cam").gameObject;
		moveController = GetComponent<CharacterController>();
    }

	void Update ()
	{
		curTrans = transform;

		if (isControllerKeyboard)
		{
			// Keyboard movement is gated on the button being held, while gamepad movement is gated
			// on a nonzero axis.
			if (Input.GetButton(HorizontalInputKeyboard))
			{
				MoveHorizontal(Input.GetAxis(HorizontalInputKeyboard));
			}

			if (Input.GetButton(VerticalInputKeyboard))
			{
				MoveVertical(Input.GetAxis(VerticalInputKeyboard));
			}

			if (Input.GetAxis(MouseYInputKeyboard) != 0)
			{
				MoveCamVertical(Input.GetAxis(MouseYInputKeyboard));
			}

			if (Input.GetAxis(MouseXInputKeyboard) != 0)
			{
				MoveCamHorizontal(Input.GetAxis(MouseXInputKeyboard));
			}

			if (Input.GetButtonDown(FireInputKeyboard))
			{
				Sneeze();
			}
		}
		else
		{
			if (Input.GetAxis(HorizontalInputGamePad) != 0)
			{
				MoveHorizontal(Input.GetAxis(HorizontalInputGamePad));
			}

			if (Input.GetAxis(VerticalInputGamePad) != 0)
			{
				MoveVertical(Input.GetAxis(VerticalInputGamePad));
			}

			if (Input.GetAxis(MouseYInputGamePad) != 0)
			{
				MoveCamVertical(Input.GetAxis(MouseYInputGamePad));
			}

			if (Input.GetAxis(MouseXInputGamePad) != 0)
			{
				MoveCamHorizontal(Input.GetAxis(MouseXInputGamePad));
			}

			if (Input.GetButtonDown(FireInputGamePad))
			{
				Sneeze();
			}
		}

        // Gravity is a fixed displacement each frame, not an accumulated velocity: at 60 fps, 20 /
        // 60 gives about 0.33 units down per frame.
        moveDirection = Vector3.zero;
        moveDirection.y -= gravity * Time.deltaTime;

        moveController.Move(moveDirection);
	}

	private void LateUpdate()
	{
		if (transform == curTrans) GetComponent<Animator>().SetBool("Walk", false);
	}

	public float gravity = 20.0f;

    public void SetIsControllerKeyboard(bool newSet)
    {
        isControllerKeyboard = newSet;
    }
    /// <summary>
    /// Rebuilds all ten input names from the new player number.
    /// </summary>
    public void UpdateNumPlayer(int newNum)
    {
        numPlayerInput = newNum;
        HorizontalInputKeyboard = OriginalHorizontalInputKeyboard + numPlayerInput;
        VerticalInputKeyboard = OriginalVerticalInputKeyboard + numPlayerInput;
        MouseXInputKeyboard = OriginalMouseXInputKeyboard + numPlayerInput;
        MouseYInputKeyboard = OriginalMouseYInputKeyboard + numPlayerInput;

        MouseXInputGamePad = OriginalMouseXInputGamePad + numPlayerInput;
        MouseYInputGamePad = OriginalMouseYInputGamePad + numPlayerInput;
        HorizontalInputGamePad = OriginalHorizontalInputGamePad + numPlayerInput;
        VerticalInputGamePad = OriginalVerticalInputGamePad + numPlayerInput;
        FireInputGamePad = OriginalFireInputGamePad + numPlayerInput;

        FireInputKeyboard = OriginalFireInputKeyboard + numPlayerInput;
    }

    public void MoveCamVertical(float axis)
    {
		GetComponent<Animator>().SetBool("Walk", true);
		rotationY += axis * sensitivityY;

		// With rotationY at 48, axis 1 and sensitivity 6, the sum is 54 and is clamped to 50. The
		// value is negated because a negative X angle tilts the camera upward.
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
		camGameObject.transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
    }

	public void MoveCamHorizontal(float axis)
	{
		GetComponent<Animator>().SetBool("Walk", true);
		// Adds yaw to the character's current Y angle and zeroes X and Z, so the body itself only
		// turns around the vertical axis.
		float rotationX = character.transform.localEulerAngles.y + axis * sensitivityX;
		character.transform.localEulerAngles = new Vector3(0, rotationX, 0);
	}

	public void MoveHorizontal(float axis)
    {
		GetComponent<Animator>().SetBool("Walk", true);
		// Axis input is turned into world space and scaled by speed and deltaTime: with axis 1,
		// speed 5 and 60 fps, the character moves about 0.083 units. Each move method calls Move
		// separately.
		moveDirection = new Vector3(axis, 0, 0);
        moveDirection = transform.TransformDirection(moveDirection);
        moveController.Move(moveDirection * character.speed * Time.deltaTime);
    }

    public void MoveVertical(float axis)
    {
		GetComponent<Animator>().SetBool("Walk", true);
		moveDirection = new Vector3(0, 0, axis);
        moveDirection = transform.TransformDirection(moveDirection);
        moveController.Move(moveDirection * character.speed * Time.deltaTime);
    }

    /// <summary>
    /// Presses during the sound delay or the cooldown are ignored. By default the lockout lasts 0.5
    /// + 1 = 1.5 seconds.
    /// </summary>
    public void Sneeze()
    {
		if (canSneeze)
		{
            StartCoroutine(WaitForSoundCoroutine());
        }
	}

    System.Collections.IEnumerator WaitForSoundCoroutine()
    {
        canSneeze = false;
        if (CallbackSoundFire != null)
        {
            CallbackSoundFire.Invoke();
        }
        yield return new WaitForSeconds(waitforSound);
        if (CallbackFire != null)
        {
            CallbackFire.Invoke();
        }
        // The cooldown starts only after CallbackFire has run.
        StartCoroutine(CooldownSneeze());
    }

    System.Collections.IEnumerator CooldownSneeze()
	{
		yield return new WaitForSeconds(cooldownSneeze);
        canSneeze = true;
    }
}
