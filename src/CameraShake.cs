using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // Amplitude of the shake. A larger value shakes the camera harder.
    [Tooltip("Amplitude of the shake. A larger value shakes the camera harder.")]
    private float shakeAmount = 0.4f;

    // The time it should take for the Camera to shake.
    [Tooltip("The time it should take for the Camera to shake.")]
    private float shake = 0f;
   
    // Where the Camera sits in world-space
    private Vector3 cameraOrgPosition;

    /// <summary>
    /// The rest position is taken on enable, so moving the camera while a shake runs is undone when
    /// it ends.
    /// </summary>
    void OnEnable()
    {
        // Record the Camera's starting position
        cameraOrgPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (shake > 0)
        {
            // attach position to random Insphere on a unitsphere.
            // The random point is multiplied by the shakeAmount to change the Amplitute of the shake.
            Vector3 shakePos = Random.insideUnitSphere * shakeAmount;
            // clamp z movement
            shakePos.z = 0f;

            // Set the position around the original position.
            transform.position = (cameraOrgPosition + shakePos);

            // Reduce the shaketime by the amount of time since Update was last called.
            shake -= Time.deltaTime;
        }
        else
        {
            shake = 0f;

            // Return the Camera to it's default position and turn off the script.
            transform.position = cameraOrgPosition;
            // The script disables itself when idle, so Update costs nothing until startShake turns
            // it back on.
            enabled = false;
        }
    }

    // Activate the Shake effect
    public void startShake(float shake = 0.05f)
    {
        // enable the script.
        enabled = true;
        // reset the time.
        this.shake = shake;
    }
}
