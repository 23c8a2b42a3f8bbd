/*
 * Runs a four-slot combination lock. Each button cycles its slot through the sprites and shows the
 * matching one, and after every click all four slots are compared with the digits of answer. When
 * all four match, the lock destroys openBtn, shows openPass and closes, with no confirm step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame30_2 : MiniGame
{
    [SerializeField]
    private List<Button> passwordButtons;
    [SerializeField] 
    private List<Image> passwordImages;
    [SerializeField] 
    private List<Sprite> passwordSprite;
    [SerializeField] 
    private GameObject openPass;
    [SerializeField] 
    private string answer;

    private Dictionary<int, int> answerDic;
    private Dictionary<int, int> currentAnswer;

    public override void Init()
    {
        base.Init();
        currentAnswer = new Dictionary<int, int>();
        // Every slot starts at value 0.
        currentAnswer.Add(0, 0);
        currentAnswer.Add(1, 0);
        currentAnswer.Add(2, 0);
        currentAnswer.Add(3, 0);
        
        answerDic = new Dictionary<int, int>();
        // answer must hold at least four digit characters; a digit not below passwordSprite.Count
        // can never be reached.
        answerDic.Add(0, int.Parse(answer[0].ToString()));
        answerDic.Add(1, int.Parse(answer[1].ToString()));
        answerDic.Add(2, int.Parse(answer[2].ToString()));
        answerDic.Add(3, int.Parse(answer[3].ToString()));
    }

    protected override void AddGameEvents()
    {
        base.AddGameEvents();
        for (int i = 0; i < passwordButtons.Count; i++)
        {
            var btn = passwordButtons[i];
            btn.onClick.AddListener(() =>
            {
                // The button's position in the list, looked up at click time, selects the slot it
                // changes.
                OnClickPasswordBtn(passwordButtons.IndexOf(btn));
            });
        }
    }

    private void OnClickPasswordBtn(int i)
    {
        SoundHelper.PlaySound("item_click_hard");
        // Values wrap modulo the sprite count, e.g. with three sprites a slot goes 0, 1, 2, 0.
        currentAnswer[i] = (currentAnswer[i] + 1) % passwordSprite.Count;
        passwordImages[i].sprite = passwordSprite[currentAnswer[i]];
        CheckAnswer();
    }

    private void CheckAnswer()
    {
        for (int i = 0; i < 4; i++)
        {
            if (currentAnswer[i] != answerDic[i])
            {
                return;
            }
        }
        Win();
    }

    private void Win()
    {
        Destroy(openBtn);
        openPass.gameObject.SetActive(true);
        Close();
    }
}
