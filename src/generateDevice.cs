/*
 * Hides its own sprite and, when activated, spawns one random device prefab as a child at its
 * position.
 */
using UnityEngine;

public class generateDevice : MonoBehaviour
{
    public bool activated;
    public GameObject[] devices;
    SpriteRenderer SR;

    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        SR.color = Color.clear;
        if(activated){
            Spawn();
        }
    }

    public void Spawn(){
        int r = Random.Range(0,devices.Length);
        // Index 7 gets a random uniform scale from 2 to 5 set on the prefab itself, so the new
        // copy inherits that scale.
        if(r == 7){
            float scale = Random.Range(2f,5f);
            devices[r].transform.localScale = new Vector3(scale,scale,scale);
        }
            try{
            Instantiate(devices[r],transform.position,transform.rotation,transform);
            }catch{
            }
    }
}
