/*
 * Swaps an Image's sprite to one picked by index from a serialized sprite list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageChange : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite[] spriteList;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void changeImage(int index)
    {
        // Out-of-range indices and a missing Image are ignored, leaving the sprite unchanged.
        if (index < 0 || index >= spriteList.Length)
        {
            return;
        }
        if (image == null)
        {
            return;
        }
        image.sprite = spriteList[index];
    }
}
