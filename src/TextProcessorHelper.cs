/*
 * Draws numbers and fractions into named Text children of a panel. NumberProcessor splits a long
 * into a hundred-million part, a ten-thousand part and a remainder, and PercentageProcessor writes
 * a fraction as a rounded percentage. Both can show a + or - sign field. The two static methods
 * can be called from other classes. NumberAnim and PercentageAnim drive them from an OutExpo
 * DOTween count and can punch-scale the panel when the count ends. Every call finds the children
 * by name on each update, so the panel's child names must match.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextProcessorHelper : MonoBehaviour
{
    void Start()
    {
        
    }

    /// <summary>
    /// The tween runs on float, so both bounds are converted, and each update's value is cast back
    /// to long, which drops any fraction.
    /// </summary>
    void NumberAnim(GameObject mPanel, long mStartValue, long mTargetValue, float mSpeed, bool IsPunchScale)
    {
        Sequence mSequence = DOTween.Sequence();
        // Without auto-kill, the finished sequence is not released automatically.
        mSequence.SetAutoKill(false);
        mSequence.Append(DOTween.To(value =>
            {
                NumberProcessor((long)value, mPanel, false);
            }, mStartValue, mTargetValue, mSpeed).SetEase(Ease.OutExpo).OnComplete(
            delegate
            {
                // The float count rounds totals above 2^24, so the exact one is drawn at the end.
                NumberProcessor(mTargetValue, mPanel, false);
                if (IsPunchScale)
                {
                    // Punches x and y only, with one vibration, over half a second.
                    mPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1f);
                }
            }));
    }

    /// <summary>
    /// Counts a fraction from mStartValue to mTargetValue and redraws it as a percentage on each
    /// update. The sign stays hidden, so values at or below zero show 0.
    /// </summary>
    void PercentageAnim(GameObject mPanel, float mStartValue, float mTargetValue, float mSpeed, bool IsPunchScale)
    {
        Sequence mSequence = DOTween.Sequence();
        mSequence.SetAutoKill(false);
        mSequence.Append(DOTween.To(value =>
        {
                PercentageProcessor(value, mPanel, false);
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
    /// Example with the sign shown: -150,000,000 puts 1 in Text_BillionValue and 5000 in
    /// Text_MillionValue, hides Text_OtherValue because the remainder is 0, and writes - into
    /// Text_NegativeText.
    /// </summary>
    public static void NumberProcessor(long mValue, GameObject mPanel, bool mIsShowNegativeText = false)
    {
        bool mIsNegative = false;
        // By default the sign is hidden, and then any value at or below zero takes the early
        // return, so a negative shows as 0 rather than its magnitude.
        if (mValue >= 0 || !mIsShowNegativeText)
        {
            // Every field is reset here so that unit parts left from a previous larger value don't
            // stay visible.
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
        bool mIsZero = mValue == 0;
        // At the 10^8 boundary, 99,999,999 skips this branch and shows 9999 in the ten-thousand
        // field and 9999 in the remainder.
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
        // Hiding the pair when its part is 0 means 100,000,005 shows 1 and 5 with no empty middle
        // field.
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

        // Sets the sign field's visibility from the sign alone. The next block overrides this when
        // a sign is requested.
        if (mIsNegative)
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = true;
        }
        else
        {
            mPanel.transform.Find("Text_NegativeText").gameObject.GetComponent<Text>().enabled = false;
        }
        // When a sign is requested, the field is forced on for every value, so zero shows a +
        // beside its 0.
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
    /// Multiplies the fraction by 100 and rounds it: to two decimals above 1% and to three at or
    /// below, so 0.5 reads 50 and 0.00123 reads 0.123. Only Text_Value and Text_NegativeText are
    /// used.
    /// </summary>
    public static void PercentageProcessor(float mValue, GameObject mPanel, bool mIsShowNegativeText = false)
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
        // The threshold compares the percentage, so a fraction of 0.01 stands for 1%.
        if (mValue * 100 > 1)
        {
            Value = Math.Round(mValue * 100, 2).ToString();
        }
        else
        {
            Value = Math.Round(mValue * 100, 3).ToString();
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
        // With the sign requested, zero passes the early check and shows 0 with a +.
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
