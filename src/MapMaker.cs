/*
 * Builds a minimap on a UI background. It finds a square around every object whose tag matches one
 * of the prefabs, places that prefab's marker for each object under MapBG, and moves a player
 * marker every frame. Positions are scaled by the offset from the square's centre divided by its
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapMaker : MonoBehaviour
{
    Rect landArea;
    public GameObject MapBG;
    public GameObject[] prefabs;
    /// <summary>
    /// Matched to prefabs by index: objects tagged like prefabs[k] get the marker allMARKS[k].
    /// </summary>
    public GameObject[] allMARKS;
    public GameObject playerMark;
    public GameObject disabledText;
    GameObject player;
    public float mapscale;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(landArea.position, landArea.size);
    }
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("player");
        CreateMap();
    }

    public void CreateMap()
    {
        print("map created");

        float width = findMapWidth().Item1;
        landArea.size = new Vector2(width, width);
        landArea.position = findMapWidth().Item2;
        
        int i = 0;
        foreach (GameObject targetTag in prefabs)
        {
            foreach(GameObject device in GameObject.FindGameObjectsWithTag(targetTag.tag))
            {
                // Example: a device at x = 25 with centre 0, size 60 and mapscale 1 lands 25/60 ×
                // 1.32 = 0.55 from MapBG's position. The division goes through Vector2, so z is
                // dropped.
                Vector3 target = ((device.transform.position - findMapWidth().Item2) / landArea.size) * (mapscale + 0.32f);
                Instantiate(allMARKS[i], MapBG.transform.position + target, MapBG.transform.rotation, MapBG.transform);
            }
            i++;
        }
    }

    /// <summary>
    /// The extremes start at the origin, so the box always contains (0, 0). For x from -20 to 40
    /// and y from -10 to 15, this returns (70, (10, 2.5)): the larger span plus 10 as a margin, and
    /// the box midpoint.
    /// </summary>
    public (float, Vector3) findMapWidth()
    {
        float midpointf(float y1, float y2)
        {
            return (y1 + y2) / 2;
        }
        
        Vector3 minXvector = Vector3.zero;
        Vector3 maxXvector = Vector3.zero;
        Vector3 maxYvector = Vector3.zero;
        Vector3 minYvector = Vector3.zero;
        foreach(GameObject targetTag in prefabs)
        {
            foreach (GameObject device in GameObject.FindGameObjectsWithTag(targetTag.tag))
            {
                if(device.transform.position.x <= minXvector.x)
                {
                    minXvector = device.transform.position;
                }
                if (device.transform.position.x >= maxXvector.x)
                {
                    maxXvector = device.transform.position;
                }
                if (device.transform.position.y >= maxYvector.y)
                {
                    maxYvector = device.transform.position;
                }
                if (device.transform.position.y <= minYvector.y)
                {
                    minYvector = device.transform.position;
                }
            }
        }
        Vector3 midpointVector = new Vector3(midpointf(minXvector.x, maxXvector.x), midpointf(maxYvector.y, minYvector.y));

        if(maxXvector.x - minXvector.x >= maxYvector.y - minYvector.y) { return (maxXvector.x - minXvector.x + 10, midpointVector); }
        return (maxYvector.y - minYvector.y + 10, midpointVector);
    }

    void Update()
    {
        // Moving the marker to the last sibling draws it above the device markers.
        playerMark.transform.SetAsLastSibling();
        // The centre is recomputed every frame, while landArea.size stays as CreateMap set it.
        Vector3 target = ((player.transform.position - findMapWidth().Item2) / landArea.size) * (mapscale + 0.32f);
        playerMark.transform.position = MapBG.transform.position + target;
        playerMark.transform.rotation = player.transform.rotation;
    }
}
