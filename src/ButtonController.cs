/*
 * Turns six on-screen hold buttons into the local player's sync flags. Start finds the child
 * buttons and binds press and release listeners. Each handler sets or clears one bool on the
 * shared localSyncParam, and SetButtonParamState then asks PlayerParameter to send, so one press
 * and release produce two sends.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    private PlayerParameter playerParameter;

    private void Start()
    {
        // Without a GameManager nothing is bound, the buttons do nothing and playerParameter stays
        // null.
        if (MonoSingleton<GameManager>.Instance != null)
        {
            playerParameter = MonoSingleton<GameManager>.Instance.playerParameter;

            // Children are found by exact name, LefPullBack included. If a child is renamed, Find
            // returns null and the .gameObject access throws.
            GameObject leftBrake = transform.Find("LeftBrake").gameObject;
            GameObject leftKickOut = transform.Find("LeftKickOut").gameObject;
            GameObject leftPullBack = transform.Find("LefPullBack").gameObject;
            GameObject rightBrake = transform.Find("RightBrake").gameObject;
            GameObject rightKickOut = transform.Find("RightKickOut").gameObject;
            GameObject rightPullBack = transform.Find("RightPullBack").gameObject;
            // Each button gets a pair: down sets its flag true and up sets it false, so a flag is
            // true only while the button is held.
            EventTriggerListener.Get(leftBrake).onDown = OnLeftBrakeDown;
            EventTriggerListener.Get(leftBrake).onUp = OnLeftBrakeUp;
            EventTriggerListener.Get(rightBrake).onDown = OnRightBrakeDown;
            EventTriggerListener.Get(rightBrake).onUp = OnRightBrakeUp;
            EventTriggerListener.Get(leftKickOut).onDown = OnLeftKickOutDown;
            EventTriggerListener.Get(leftKickOut).onUp = OnLeftKickOutUp;
            EventTriggerListener.Get(rightKickOut).onDown = OnRightKickOutDown;
            EventTriggerListener.Get(rightKickOut).onUp = OnRightKickOutUp;
            EventTriggerListener.Get(leftPullBack).onDown = OnLeftPullBackDown;
            EventTriggerListener.Get(leftPullBack).onUp = OnLeftPullBackUp;
            EventTriggerListener.Get(rightPullBack).onDown = OnRightPullBackDown;
            EventTriggerListener.Get(rightPullBack).onUp = OnRightPullBackUp;
        }
    }

    /// <summary>
    /// All twelve handlers follow this shape; the go argument is not read.
    /// </summary>
    private void OnLeftBrakeDown(GameObject go)
    {
        playerParameter.localSyncParam.leftBrake = true;
        SetButtonParamState();
    }

    private void OnLeftBrakeUp(GameObject go)
    {
        playerParameter.localSyncParam.leftBrake = false;
        SetButtonParamState();
    }

    private void OnRightBrakeDown(GameObject go)
    {
        playerParameter.localSyncParam.rightBrake = true;
        SetButtonParamState();
    }

    private void OnRightBrakeUp(GameObject go)
    {
        playerParameter.localSyncParam.rightBrake = false;
        SetButtonParamState();
    }

    private void OnLeftKickOutDown(GameObject go)
    {
        playerParameter.localSyncParam.leftKickOut = true;
        SetButtonParamState();
    }

    private void OnLeftKickOutUp(GameObject go)
    {
        playerParameter.localSyncParam.leftKickOut = false;
        SetButtonParamState();
    }

    private void OnRightKickOutDown(GameObject go)
    {
        playerParameter.localSyncParam.rightKickOut = true;
        SetButtonParamState();
    }

    private void OnRightKickOutUp(GameObject go)
    {
        playerParameter.localSyncParam.rightKickOut = false;
        SetButtonParamState();
    }

    private void OnLeftPullBackDown(GameObject go)
    {
        playerParameter.localSyncParam.leftPullBack = true;
        SetButtonParamState();
    }

    private void OnLeftPullBackUp(GameObject go)
    {
        playerParameter.localSyncParam.leftPullBack = false;
        SetButtonParamState();
    }

    private void OnRightPullBackDown(GameObject go)
    {
        playerParameter.localSyncParam.rightPullBack = true;
        SetButtonParamState();
    }

    private void OnRightPullBackUp(GameObject go)
    {
        playerParameter.localSyncParam.rightPullBack = false;
        SetButtonParamState();
    }

    /// <summary>
    /// Called after the flag is written, so the send sees the new value.
    /// </summary>
    private void SetButtonParamState()
    {
        if (playerParameter != null)
        {
            playerParameter.SendParam();
        }
    }
}
