using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of a player's chair. Each fixed step the latest SyncParam drives the chair through one foot
/// per side: KickOut pushes it forward, PullBack pulls it back, Brake slows it, and a foot working
/// alone also turns it. With no SyncParam yet the chair stands.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Rigidbody PlayerRigidbody;
    public Text usernameText;
    [HideInInspector]
    public SyncParam syncParam;

    public float kickForce = 6f;
    public float brakeRate = 3f;
    public float turnSpeed = 60f;

    private Foot leftFoot = new Foot { footType = FootTypes.Left };
    private Foot rightFoot = new Foot { footType = FootTypes.Right };

    private void FixedUpdate()
    {
        if (syncParam == null)
        {
            return;
        }
        SetFoot(leftFoot, syncParam.leftKickOut, syncParam.leftPullBack, syncParam.leftBrake);
        SetFoot(rightFoot, syncParam.rightKickOut, syncParam.rightPullBack, syncParam.rightBrake);
        Drive(leftFoot, rightFoot);
        Drive(rightFoot, leftFoot);
    }

    private void SetFoot(Foot foot, bool kickOut, bool pullBack, bool brake)
    {
        foot.footState = kickOut || pullBack || brake;
        foot.footAction = kickOut ? FootAction.KickOut : pullBack ? FootAction.PullBack : FootAction.Brake;
    }

    private void Drive(Foot foot, Foot otherFoot)
    {
        if (!foot.footState)
        {
            return;
        }
        Transform chair = PlayerRigidbody.transform;
        switch (foot.footAction)
        {
            case FootAction.KickOut:
                PlayerRigidbody.velocity += chair.forward * kickForce * Time.deltaTime;
                break;
            case FootAction.PullBack:
                PlayerRigidbody.velocity -= chair.forward * kickForce * Time.deltaTime;
                break;
            case FootAction.Brake:
                PlayerRigidbody.velocity = PlayerRigidbody.velocity * Mathf.Clamp01(1 - brakeRate * Time.deltaTime);
                break;
        }
        if (!otherFoot.footState)
        {
            // A left foot alone swings the chair to the right, a right foot to the left.
            float turn = foot.footType == FootTypes.Left ? turnSpeed : -turnSpeed;
            chair.rotation = Quaternion.Euler(chair.rotation.eulerAngles + new Vector3(0, turn * Time.deltaTime, 0));
        }
    }
}
