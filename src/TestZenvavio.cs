/*
 * Animates a count or a fraction on a UI panel with OutExpo tweens and draws it into named child
 * Text fields. The count is split into parts of a hundred million and of ten thousand, each with
 * its own label; the fraction is shown as a percentage. NumberAnim passes each update's value to
 * TextProcessorHelper.NumberProcessor, while PercentageAnim uses this class's own percentage
 * renderer. tesjff logs the anchored position of TestPanel2.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TestZenvavio : MonoBehaviour
{
    void Start()
    {
        
    }

    public void tesjff()
    {
        Debug.Log(TestPanel2.GetComponent<RectTransform>().anchoredPosition);
    }

    /// <summary>
    /// Read by tesjff, which needs a RectTransform on this object.
    /// </summary>
    public GameObject TestPanel2;
    public GameObject TestPanel;





    /// <summary>
    /// The long bounds are tweened as a float and cast back to long on every update. OutExpo makes
    /// the count climb quickly and slow near the target. With auto-kill off, the sequence is kept
    /// after it finishes.
    /// </summary>
    void NumberAnim(GameObject mPanel, long mStartValue, long mTargetValue, float mSpeed, bool IsPunchScale)
    {
        Sequence mSequence = DOTween.Sequence();
        mSequence.SetAutoKill(false);
        mSequence.Append(DOTween.To(value =>
        {
            Debug.Log("1");
            // The sign is hidden here, so any value at or below zero is drawn as a plain 0.
            TextProcessorHelper.NumberProcessor((long)value, mPanel, false);
        }, mStartValue, mTargetValue, mSpeed).SetEase(Ease.OutExpo).OnComplete(
            delegate
            {
                // The float count rounds totals above 2^24, so the exact one is drawn at the end.
                TextProcessorHelper.NumberProcessor(mTargetValue, mPanel, false);
                if (IsPunchScale)
                {
                    // One half-second punch of 10% on x and y marks the final value; z is left
                    // unscaled.
                    mPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1f);
                }
            }));
    }

    /// <summary>
    /// Tweens the same way as NumberAnim but on floats, and nothing redraws the value separately on
    /// completion.
    /// </summary>
    void PercentageAnim(GameObject mPanel, float mStartValue, float mTargetValue, float mSpeed, bool IsPunchScale)
    {
        Sequence mSequence = DOTween.Sequence();
        mSequence.SetAutoKill(false);
        mSequence.Append(DOTween.To(value =>
        {
            PercentageProcessor_ForAnim(value, mPanel, false);
        }, mStartValue, mTargetValue, mSpeed).SetEase(Ease.OutExpo).OnComplete(
            delegate
            {
                if (IsPunchScale)
                {
                    mPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1f);
                }
            }));
    }

    /// <summary>
    /// Splits a value into units of 10^8, units of 10^4 and a remainder, each in its own Text
    /// child. For example, 1,234,567,890 shows 12, 3456 and 7890. The panel needs children named
    /// Text_BillionValue, Text_BillionText, Text_MillionValue, Text_MillionText, Text_OtherValue
    /// and Text_NegativeText.
    /// </summary>
    void NumberProcessor_ForAnim(long mValue, GameObject mPanel, bool mIsShowNegativeText)
    {
        bool mIsNegative = false;
        // With the sign hidden, every non-positive value collapses to 0. With the sign shown, a
        // negative value is flipped positive and flagged.
        if (mValue >= 0 || !mIsShowNegativeText)
        {
            // Turns off both unit pairs and the sign so that parts left from an earlier, larger
            // value don't remain on screen.
            if (!mIsShowNegativeText && mValue <= 0)
            {
                mPanel.transform.Find("Text_BillionValue").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_BillionText").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_MillionValue").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_MillionText").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_OtherValue").gameObject.GetComponent<Text>().enabled = true;
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_OtherValue").gameObject.GetComponent<Text>().text = 0.ToString();
                return;
            }
        }
        else
        {
            mValue *= -1;
            mIsNegative = true;
        }
        // This is taken before the splits, because the remainders can reach 0 for nonzero inputs
        // such as 100,000,000.
        bool mIsZero = mValue == 0;
        if (mValue >= 100000000)
        {
            mPanel.transform.Find("Text_BillionValue").gameObject.GetComponent<Text>().text = (mValue / 100000000).ToString();
            mPanel.transform.Find("Text_BillionValue").gameObject.GetComponent<Text>().enabled = true;
            mPanel.transform.Find("Text_BillionText").gameObject.GetComponent<Text>().enabled = true;
            mValue %= 100000000;
        }
        else
        {
            mPanel.transform.Find("Text_BillionValue").gameObject.GetComponent<Text>().enabled = false;
            mPanel.transform.Find("Text_BillionText").gameObject.GetComponent<Text>().enabled = false;
        }
        // This works on what the hundred-million step left over, so it shows at most 9999.
        if (mValue >= 10000)
        {
            mPanel.transform.Find("Text_MillionValue").gameObject.GetComponent<Text>().text = (mValue / 10000).ToString();
            mPanel.transform.Find("Text_MillionValue").gameObject.GetComponent<Text>().enabled = true;
            mPanel.transform.Find("Text_MillionText").gameObject.GetComponent<Text>().enabled = true;
            mValue %= 10000;
        }
        else
        {
            mPanel.transform.Find("Text_MillionValue").gameObject.GetComponent<Text>().enabled = false;
            mPanel.transform.Find("Text_MillionText").gameObject.GetComponent<Text>().enabled = false;
        }
        // A remainder of zero hides this field, so 20000 shows only the ten-thousand part; a
        // whole value of zero still shows its 0.
        if (mValue > 0 || mIsZero)
        {
            mPanel.transform.Find("Text_OtherValue").gameObject.GetComponent<Text>().text = mValue.ToString();
            mPanel.transform.Find("Text_OtherValue").gameObject.GetComponent<Text>().enabled = true;
        }
        else
        {
            mPanel.transform.Find("Text_OtherValue").gameObject.GetComponent<Text>().enabled = false;
        }

        if (mIsNegative)
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = true;
        }
        else
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = false;
        }
        // A requested sign overrides the step above: the field is turned on and reads + for zero
        // or positive values and - for negative ones.
        if (mIsShowNegativeText)
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = true;
            if (mIsNegative)
            {
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().text = "-";
            }
            else
            {
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().text = "+";
            }
        }
    }

    /// <summary>
    /// Treats mValue as a fraction and writes it times 100 into Text_Value, with no percent sign
    /// added. Values above 1% keep two decimals and smaller ones keep three, so 0.25 shows 25 and
    /// 0.004567 shows 0.457.
    /// </summary>
    void PercentageProcessor_ForAnim(float mValue, GameObject mPanel, bool mIsShowNegativeText)
    {
        bool mIsNegative = false;
        if (mValue >= 0 || !mIsShowNegativeText)
        {
            if (!mIsShowNegativeText && mValue <= 0)
            {
                mPanel.transform.Find("Text_Value").gameObject.GetComponent<Text>().enabled = true;
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = false;
                mPanel.transform.Find("Text_Value").gameObject.GetComponent<Text>().text = 0.ToString();
                return;
            }
        }
        else
        {
            mValue *= -1;
            mIsNegative = true;
        }

        string Value = "";
        // The test compares the percentage, not the fraction, and is strict, so a product of
        // exactly 1 takes the three-decimal branch.
        if (mValue * 100 > 1)
        {
            Value = System.Math.Round(mValue * 100, 2).ToString();
        }
        else
        {
            Value = System.Math.Round(mValue * 100, 3).ToString();
        }
        mPanel.transform.Find("Text_Value").gameObject.GetComponent<Text>().text = Value;

        if (mIsNegative)
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = true;
        }
        else
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = false;
        }
        if (mIsShowNegativeText)
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = true;
            if (mIsNegative)
            {
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().text = "-";
            }
            else
            {
                mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().text = "+";
            }
        }
    }
}
