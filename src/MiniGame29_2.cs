/*
 * Runs a six-position dial lock. The left and right buttons step a wheel image by 60 degrees, and
 * the confirm button tests the dial position against the next digit of answer. Each correct
 * confirm turns the next light green and records the position, while a wrong one changes nothing.
 * Once every digit is matched, the game hides openBtn and closes, and the confirm button is shown
 * only while the game is open.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame29_2 : MiniGame
{
    [SerializeField]
    private Button leftBtn;
    [SerializeField]
    private Button rightBtn;
    [SerializeField]
    private Image wheel;
    [SerializeField]
    private string answer;       // 答案
    [SerializeField]
    private List<Image> lights;
    [SerializeField]
    private Sprite redSprite;
    [SerializeField]
    private Sprite greenSprite;

    [SerializeField]
    private Button confirmBtn;

    private List<int> currentAnswers;
    /// <summary>
    /// Dial position, kept in 0..5; the wheel's target z angle is this value times 60, e.g. 4 gives
    /// 240 degrees.
    /// </summary>
    private int currentIndex;    // 目前的答案 

    Sequence sequence;

    public override void Init()
    {
        base.Init();
        currentAnswers = new List<int>();
        wheel.rectTransform.rotation = Quaternion.Euler(Vector3.forward);
        currentIndex = 0;
    }

    public override void Open()
    {
        base.Open();
        confirmBtn.gameObject.SetActive(true);
    }

    public override void Close()
    {
        base.Close();
        confirmBtn.gameObject.SetActive(false);
    }

    protected override void AddGameEvents()
    {
        base.AddGameEvents();
        confirmBtn.onClick.AddListener(CheckAnswer);
        leftBtn.onClick.AddListener(OnClickLeftBtn);
        rightBtn.onClick.AddListener(OnClickRightBtn);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        confirmBtn.onClick.RemoveAllListeners();
        leftBtn.onClick.RemoveAllListeners();
        rightBtn.onClick.RemoveAllListeners();
    }

    private void OnClickLeftBtn()
    {
        DoRotate(true);
    }

    private void OnClickRightBtn()
    {
        DoRotate(false);
    }

    private void DoRotate(bool clockwise)
    {
        if (clockwise)
        {
            currentIndex++;
        }
        else
        {
            currentIndex--;
        }

        // Wraps around six positions, e.g. 5 plus one step becomes 6 and then 0, and 0 minus one
        // step becomes 5.
        if (currentIndex < 0)
        {
            currentIndex += 6;
        }
        else if (currentIndex > 5) 
        {
            currentIndex -= 6;
        }
        // Killing the running tween first stops rapid clicks from stacking rotations; the new
        // tween starts from wherever the wheel currently is.
        sequence = ResetSequence(sequence);
        sequence.Append(wheel.rectTransform.DORotate(Vector3.forward * currentIndex * 60f, 0.3f, RotateMode.Fast));
    }

    private void CheckAnswer()
    {
        // currentAnswers.Count is the number of digits already matched, so it selects the next
        // digit; for answer "305" the dial must be confirmed at 3, then 0, then 5, and a digit
        // above 5 can never match.
        if (currentIndex == int.Parse(answer[currentAnswers.Count].ToString()))
        {
            lights[currentAnswers.Count].sprite = greenSprite;
            currentAnswers.Add(currentIndex);
        }

        if (currentAnswers.Count == answer.Length)
        {
            Win();
        }
    }

    private void Win()
    {
        openBtn.gameObject.SetActive(false);
        Close();
    }

    private Sequence ResetSequence(Sequence sequence)
    {
        if (sequence != null)
        {
            sequence.Kill(false);
        }
        sequence = DOTween.Sequence();
        return sequence;
    }
}
