using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's eight beat markers: each enlarges on its beat and shows which side lands there.
/// </summary>
public class ImageEffect : MonoBehaviour
{
    public GameObject[] MyAniamtion = new GameObject[8];

    public Sprite normalSprite;
    public Sprite leftSprite;
    public Sprite rightSprite;
    public Sprite leftAndRightSprite;

    public void EnlargeEffectFunc(int index)
    {
        MyAniamtion[index].GetComponent<Animation>().Play("Enlarge");
    }

    /// <summary>
    /// state is "left", "Right", "leftAndRight" or "_null"; a marker that is not hit stays normal.
    /// </summary>
    public void SetNoviceColor(int index, bool isHit, string state)
    {
        Sprite sprite = normalSprite;
        if (isHit && state == "left")
        {
            sprite = leftSprite;
        }
        else if (isHit && state == "Right")
        {
            sprite = rightSprite;
        }
        else if (isHit && state == "leftAndRight")
        {
            sprite = leftAndRightSprite;
        }
        MyAniamtion[index].GetComponent<Image>().sprite = sprite;
    }

    public void setspritenormal()
    {
        foreach (GameObject marker in MyAniamtion)
        {
            marker.GetComponent<Image>().sprite = normalSprite;
        }
    }
}
