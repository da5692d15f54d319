/*
 * Rotates the object around z toward a target angle with SmoothDampAngle. Once within a degree of
 * the target, it snaps to it and raises OnRotated.
 */
using System;
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    [SerializeField] private float _rotationPerSecond;

    private float _targetAngle;
    private bool _isActive;
    private float _currentVelocity;
    private float _smoothTime = 0.1f;

    public event Action OnRotated;
    
    void Start()
    {
    }

    public void RotateToAngle(float targetAngle)
    {
        Debug.Log("rotate to "+targetAngle);
        _isActive = true;
        _targetAngle = targetAngle;
        // Takes the shortest way round: z 350 and target 10 differ by 340, which becomes 20.
        // _rotationPerSecond must be non-zero.
        float deltaAngle = Mathf.Abs(transform.eulerAngles.z-_targetAngle);
        if (deltaAngle > 180)
            deltaAngle = Mathf.Abs(360-deltaAngle);
        // The SmoothDampAngle smooth time is the distance divided by _rotationPerSecond. 90
        // degrees with a value of 180 gives 0.5.
        _smoothTime = deltaAngle/_rotationPerSecond;
    }
	
	public void Update ()
	{
	    if (!_isActive)
	        return;

	    // Recomputed each frame so the stopping test also uses the shortest distance.
	    float deltaAngle = Mathf.Abs(transform.eulerAngles.z-_targetAngle);
	    if (deltaAngle > 180)
	        deltaAngle = Mathf.Abs(360-deltaAngle);
        // _currentVelocity carries over between frames and between calls to RotateToAngle.
        if (deltaAngle > 1)
	        transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, _targetAngle, ref _currentVelocity, _smoothTime));
	    else
	    {
	        // Snapping ends the slow tail of the damping. _isActive is cleared before OnRotated,
	        // so a handler can start a new rotation.
	        transform.eulerAngles = new Vector3(0, 0, _targetAngle);
            _isActive = false;
	        if (OnRotated != null)
	            OnRotated();
	    }
	}
}
