/*
 * Marks a candidate item as chosen: Init compares ID with the saved selected candidate ID, shows
 * and animates the selection image only on a match, and sets the background sprite in either case.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirstChoiceItemReceiver : MonoBehaviour
{
    [Header("Resource")]
    public int ID;
    [HideInInspector] public Sprite CandidatetBackgroundImage;

    [Header("Object")]
    public GameObject ImageSelect;
    public Image BackgroundImage;

    public void Init ()
    {
        int SelectID = PlayerPrefsHelper.LoadSelectedCandidateID();

        if(ID == SelectID){
            ImageSelect.SetActive(true);
            AnimSelected();
        }
        else
            ImageSelect.SetActive(false);
        
        BackgroundImage.sprite = CandidatetBackgroundImage;
    }

    public void AnimSelected()
    {
        Tweener fade = ImageSelect.GetComponent<Image>().DOFade(1f,0.5f).From(0);
        // The fade from 0 and the shrink from 1.5 times size run together for 0.5 s; auto-kill is
        // off, so the sequence survives completion.
        Tweener move = ImageSelect.gameObject.transform.DOScale(new Vector3(1,1,1),0.5f).From(new Vector3(1.5f,1.5f)).SetEase(Ease.InExpo);
        Sequence mSq = DOTween.Sequence();
        mSq.SetAutoKill(false);
        mSq.Append(fade);
        mSq.Join(move);
    }
}
