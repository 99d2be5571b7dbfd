/*
 * Shows a short floating feedback icon. The sprite renderer picks one of six sprites by EmojiType
 * and stays hidden briefly. It then fades in with a punch, drifts up while fading out, and
 * destroys its own GameObject when done.
 */
using UnityEngine;
using DG.Tweening;

public class FeedbackEmojiController : MonoBehaviour
{
    public FeedbackEmojiType EmojiType;

    public Sprite SupporterPositive;
    public Sprite SupporterNegative;
    public Sprite FundsPositive;
    public Sprite FundsNegative;
    public Sprite VoteratePositive;
    public Sprite VoterateNegative;

    // Start is called before the first frame update
    void Start()
    {
        var mSR = GetComponent<SpriteRenderer>();

        // Hidden at once so nothing shows before the sequence starts. With no matching EmojiType,
        // the renderer keeps its existing sprite.
        mSR.DOFade(0, 0.0f);
        mSR.enabled = false;

        switch (EmojiType)
        {
            case FeedbackEmojiType.SupporterPositive:

                mSR.sprite = SupporterPositive;

                break;
            case FeedbackEmojiType.SupporterNegative:

                mSR.sprite = SupporterNegative;

                break;
            case FeedbackEmojiType.FundsPositive:

                mSR.sprite = FundsPositive;

                break;
            case FeedbackEmojiType.FundsNegative:

                mSR.sprite = FundsNegative;

                break;
            case FeedbackEmojiType.VoteratePositive:

                mSR.sprite = VoteratePositive;

                break;
            case FeedbackEmojiType.VoterateNegative:

                mSR.sprite = VoterateNegative;

                break;
            default:

                break;
        }

        // The 0.1 second Z-scale tween serves as a wait before AnimInit.
        transform.DOScaleZ(1, 0.1f).OnComplete(() =>
        {
            AnimInit();
        });
    }

    void AnimInit()
    {
        var mSR = GetComponent<SpriteRenderer>();
        mSR.enabled = true;
        Sequence mSquence = DOTween.Sequence();
        mSquence.SetAutoKill(false);
        // After a random 0.5 to 1.5 s delay, the icon fades in over 0.5 s, then rises for 1.5 s.
        // The fade-out starts 0.5 s into the rise and lasts 1.0 s, so both end together.
        mSquence.SetDelay(Random.Range(0.5f, 1.5f));
        mSquence.Append(mSR.DOFade(1, 0.5f));
        mSquence.Join(transform.DOPunchScale(new Vector3(0.1f, 0.1f),0.5f,1,1));
        mSquence.Append(transform.DOMoveY(transform.position.y + 1,1.5f));
        mSquence.Join(mSR.DOFade(0, 1.0f).SetDelay(0.5f)).OnComplete(()=>{
        
            Destroy(gameObject);
        });
        
    }
   
}
