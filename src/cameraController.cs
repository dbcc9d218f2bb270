using UnityEngine;
using Cinemachine;

public class cameraController : MonoBehaviour
{
    public CinemachineVirtualCamera cam;
    public float minFOV;
    public float maxFOV;
    public float FOV;

    // Update is called once per frame
    void Update()
    {
        // Only FOV is applied each frame; minFOV and maxFOV are not used here.
        cam.m_Lens.FieldOfView = FOV;
    }
}
