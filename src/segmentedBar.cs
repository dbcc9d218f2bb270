/*
 * Counts upgrades and shows images[level - 1]; past level 4 the count keeps rising but the sprite
 * stays the same.
 */
using UnityEngine;
using UnityEngine.UI;

public class segmentedBar : MonoBehaviour
{
    public int level;
    public Sprite[] images;

    public void upgrade()
    {
        level += 1;
        if (level <= 4)
        {
            GetComponent<Image>().sprite = images[level - 1];

        }
    }
}
