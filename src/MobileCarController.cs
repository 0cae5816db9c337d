/*
 * Turns touch buttons and device tilt into the driving inputs that the base CarController reads
 * through GetInput. The set and unset methods store values in private fields, and GetInput
 * combines them according to the active Controllers mode: TILE reads the gyroscope, WHEEL passes
 * the left-steer value through, and any other mode maps the two steer buttons to -1, 0 or 1. A
 * nonzero throttle or brake starts the game if it has not started yet.
 */
using System;
using UnityEngine;

public class MobileCarController : CarController
{
    private float _throttleInput;
    private float _brakeInput;
    private float _steerLeftInput;
    private float _steerRightInput;
    private float _handbrakeInput;
    /// <summary>
    /// When false, setDirection puts the drivetrain in gear 0, and GetInput keeps gear 0 while gear
    /// shifting is on.
    /// </summary>
    private bool _direction = true;

    [Serializable]
    public class TouchButton
    {
        public GUITexture texture;
        public float alphaButtonDown = 0.2f;
        public float alphaButtonReleased = 0.3f;
    }

    // "Public" methods to set input
    public void setThrottle()
    {
        _throttleInput = 1.0f;
    }

    public void unsetThrottle()
    {
        _throttleInput = 0.0f;
    }

    public void setSteerLeft()
    {
        _steerLeftInput = 1.0f;
    }

    /// <summary>
    /// Lets an analog value drive steering; in WHEEL mode GetInput copies it to steerInput
    /// unchanged.
    /// </summary>
    public void setSteerLeft(float val)
    {
        _steerLeftInput = val;
    }

    public void unsetSteerLeft()
    {
        _steerLeftInput = 0.0f;
    }

    public void setSteerRight()
    {
        _steerRightInput = 1.0f;
    }

    public void unsetSteerRight()
    {
        _steerRightInput = 0.0f;
    }

    public void setHandBrake()
    {
        _handbrakeInput = 1.0f;
    }

    public void unsetHandBrake()
    {
        _handbrakeInput = 0.0f;
    }

    public void setDirection(bool dir)
    {
        _direction = dir;
        // With no drivetrain the direction is still stored, but no gear changes.
        if (drivetrain != null)
        {
            if (dir)
                drivetrain.gear = 2;
            else
                drivetrain.gear = 0;
        }
    }

    protected override void GetInput(out float throttleInput, out float brakeInput,
        out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput,
        out int targetGear)
    {
        
        // Don't use clutch
        clutchInput = 0.0f;
        // Don't use start engine
        startEngineInput = false;

        steerInput = 0.0f;
        switch (Controllers.activeController) {
            case Controllers.controllerTypes.TILE:
                Quaternion q = Controllers.ConvertRotation(Input.gyro.attitude) * Controllers.GetRotFix();

                Vector3 v = q * Vector3.up;

                // A dead zone of ±0.2 applies: v.z of 0.15 gives no steering, while 0.5 steers 0.5
                // unscaled.
                if (v.z > 0.2) {
                    steerInput = v.z;

                }
                else if (v.z < -0.2) {
                    steerInput = v.z;
                }
                else {
                    steerInput = 0; // don't steer
                }

                // In LandscapeRight the sign is inverted, so a v.z of 0.5 steers -0.5.
                if (Screen.orientation == ScreenOrientation.LandscapeRight) {
                    steerInput = steerInput * -1.0f;
                }
                break;
            case Controllers.controllerTypes.WHEEL:
                steerInput = _steerLeftInput;
                break;
            default:
                // Both buttons held cancel to zero. Only exact 1.0 values count, so
                // setSteerLeft(0.5) steers nothing in this mode.
                if (_steerLeftInput == 1.0f && _steerRightInput == 1.0f)
                {
                    steerInput = 0;
                }
                else
                {
                    if (_steerLeftInput == 1.0f)
                    {
                        steerInput = -1.0f;
                    }
                    if (_steerRightInput == 1.0f)
                    {
                        steerInput = 1.0f;
                    }
                }
                break;
        }
        
        
        throttleInput = _throttleInput;
        // The brake follows the handbrake button, and handbrakeInput is always 0.
        brakeInput = _handbrakeInput;

        handbrakeInput = 0; // unused

        if (throttleInput != 0 || brakeInput != 0 || handbrakeInput != 0)
        {
            if (!GameController.getInstance().gameStarted)
                GameController.getInstance().changeStatus(GameController.status.RUNNING);
        }
        if (Controllers.getGearShift())
        {
            if (_direction)
                targetGear = drivetrain.gear;
            else
                targetGear = 0;
        }
        else
            targetGear = drivetrain.gear;
    }
}
