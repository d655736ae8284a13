/*
 * On each activation, the object's tag decides which animation plays and what the label shows. A
 * ComboShow object shows "Combo X" with the grid's combo number. The four ScoreShow tags all show
 * GameController.gc.scoreShow, and any other tag does nothing. AddScore activates these pooled
 * objects only after setting scoreShow, so the label shows the points just added.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScoreShow : MonoBehaviour {
    public Animator anim;
    public Text txtScoreShow;
    // Use this for initialization
    void Start () {
		
	}
    private void OnEnable()
    {
        switch (this.gameObject.tag)
        {
            case "ComboShow":
                {
                    anim.Play("ComboShow");
                    // For example, a comboNumber of 3 reads "Combo X3".
                    txtScoreShow.text = "Combo X" + Managers.Grid.comboNumber;
                    break;
                }
            // The four score tags behave identically and differ only as separate pool tags.
            case "ScoreShow (1)":
                {
                    anim.Play("ScoreShow");
                    txtScoreShow.text = "" + GameController.gc.scoreShow;
                    break;
                }
            case "ScoreShow (2)":
                {
                    anim.Play("ScoreShow");
                    txtScoreShow.text = "" + GameController.gc.scoreShow;
                    break;
                }
            case "ScoreShow (3)":
                {
                    anim.Play("ScoreShow");
                    txtScoreShow.text = "" + GameController.gc.scoreShow;
                    break;
                }
            case "ScoreShow (4)":
                {
                    anim.Play("ScoreShow");
                    txtScoreShow.text = "" + GameController.gc.scoreShow;
                    break;
                }
            default: break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
