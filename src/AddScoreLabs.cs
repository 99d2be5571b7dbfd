/*
 * Counts the Text on this object from mOldScore up to newScore over ten seconds with a linear
 * DOTween tween that Start builds and runs. Change is a coroutine that steps the same label from
 * min to max instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AddScoreLabs : MonoBehaviour
{
    public int change_speed = 5;
    public int max = 0;
    public int min = 0;
    private int result = 0;
    private float newScore =50;
    Sequence mScoreSequence = null;
    private float mOldScore = 0;
    void Start()
    {
        // Auto-kill is off, so the sequence is not released when it finishes and further tweens
        // can still be appended to it.
        mScoreSequence = DOTween.Sequence();
        mScoreSequence.SetAutoKill(false);
        ChangeDotween();
    }
    void ChangeDotween()
    {

        mScoreSequence.Append(DOTween.To(value =>
            {
                // Flooring keeps the label to whole numbers, so a tweened 49.7 shows as 49.
                double floorValue = System.Math.Floor(value);
                GetComponent<Text>().text = floorValue + "";
            }, mOldScore, newScore, 10).SetEase(Ease.Linear));
            mOldScore = newScore;


    }

    IEnumerator Change()
    {
        // Integer division: with max 23, min 0 and change_speed 5, delta is 4. The steps show 4,
        // 8, 12, 16 and 20, and the last line snaps the label to 23. A change_speed of 0 throws a
        // divide-by-zero exception.
        int delta = (max - min) / change_speed;

        result = min;
        for (int i = 0; i < change_speed; i++)
        {
            result += delta;
            GetComponent<Text>().text
                = result.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        GetComponent<Text>().text = max.ToString();
        StopCoroutine(Change());
    }
}
