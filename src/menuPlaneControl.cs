using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class menuPlaneControl : MonoBehaviour
{

    public Color priCol;
    public Color secCol;

    public GameObject menuplane_;
    public Material menuplane;

    float diff;
    float diffy;

    public float initRotation;
    public Volume postprocess;


    ChromaticAberration caberration;

    // Start is called before the first frame update
    void Start()
    {
        // The starting x rotation is stored so later motion can be measured against it.
        initRotation = menuplane_.transform.rotation.eulerAngles.x;
        // If the profile has no ChromaticAberration override, caberration stays null.
        postprocess.profile.TryGet<ChromaticAberration>(out caberration);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
