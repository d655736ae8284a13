/*
 * Each time the banner is enabled, this clamps its current size to between 350 and 1200 wide and
 * between 50 and 628 high, then applies that size. It then moves the banner so its centre sits
 * half that height from the top or bottom of the screen.
 */
using UnityEngine;

namespace ZALDATO
{
    public class ResizeBanner : MonoBehaviour
    {


        void OnEnable()
        {

            int x = (int)GetComponent<RectTransform>().rect.width;
            int y = (int)GetComponent<RectTransform>().rect.height;
            int width = 0;
            int height = 0;
            // For example, a 1500 by 30 rect becomes 1200 by 50, and a 600 by 90 rect is kept as
            // it is.
            if (x > 350 && x < 1200)
            {
                width = x;
            }
            else
            {
                if (x >= 1200)
                {
                    width = 1200;
                }
                else
                {
                    if (x <= 350)
                    {
                        width = 350;
                    }
                }
            }

            if (y < 628 && y > 50)
            {
                height = y;
            }
            else
            {
                if (y >= 625)
                {
                    height = 628;
                }
                else
                {
                    if (y <= 50)
                    {
                        height = 50;
                    }
                }
            }

            // Width and height were cast from the rect size, so fractions are dropped before
            // clamping.
            GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            if (!ZALDATOData.isShowBannerBottom)
            {
                // Half of the clamped height sets the offset from the edge.
                GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, Screen.height - height / 2, GetComponent<RectTransform>().position.z);
            }
            else
            {
                // height / 2 is integer division, so a height of 51 puts the centre 25 units up.
                GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, height / 2, GetComponent<RectTransform>().position.z);
            }
        }
    }
}
