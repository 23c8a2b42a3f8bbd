/*
 * Runs a tap-to-move car game. While open, each left mouse press is converted into the parent's
 * local space and, depending on which rectangle it lands in, either tweens the mask to that point
 * or slides the car horizontally to that x. Opening starts the hinders and the flag so their
 * triggers react, and closing stops them. The Open property lets those objects ignore contacts
 * while the game is not running, and a hinder calls DoReset to send the car back to its start.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame30_3 : MiniGame
{
    [SerializeField] 
    private Image mask;
    [SerializeField]
    private Image car;

    [SerializeField] 
    private RectTransform maskArea;
    [SerializeField]
    private RectTransform carArea;

    [SerializeField]
    private List<MiniGame30_Hinder> hinders;

    [SerializeField] private MiniGame30_Flag flag;

    [SerializeField] 
    private Canvas canvas;
    
    private Area MaskArea;
    private Area CarArea;

    private Vector3 posDeviation;
    Sequence maskSequence;
    Sequence carSequence;

    private Vector2 carOriPos;

    private bool open;

    public bool Open
    {
        get { return open; }
    }

    public override void Init()
    {
        base.Init();
        // The canvas camera is needed to convert the mouse position in Update.
        canvas = GameObject.Find("GameController").GetComponent<Canvas>();
        posDeviation = new Vector2(Screen.width / 2, Screen.height / 2);

        // Bounds treat anchoredPosition as the rectangle's centre: anchoredPosition (100, 0) with
        // size (200, 50) gives x 0..200 and y -25..25.
        MaskArea.min_x = maskArea.anchoredPosition.x - maskArea.sizeDelta.x / 2f;
        MaskArea.max_x = maskArea.anchoredPosition.x + maskArea.sizeDelta.x / 2f;
        MaskArea.min_y = maskArea.anchoredPosition.y - maskArea.sizeDelta.y / 2f;
        MaskArea.max_y = maskArea.anchoredPosition.y + maskArea.sizeDelta.y / 2f;

        CarArea.min_x = carArea.anchoredPosition.x - carArea.sizeDelta.x / 2f;
        CarArea.max_x = carArea.anchoredPosition.x + carArea.sizeDelta.x / 2f;
        CarArea.min_y = carArea.anchoredPosition.y - carArea.sizeDelta.y / 2f;
        CarArea.max_y = carArea.anchoredPosition.y + carArea.sizeDelta.y / 2f;
        
        // Start position that DoReset restores.
        carOriPos = car.rectTransform.anchoredPosition;
    }

    protected override void AfterOpen()
    {
        base.AfterOpen();
        open = true;
        foreach (var hinder in hinders)
        {
            hinder.StartGame();
        }
        
        flag.StartGame();
    }

    public override void Close()
    {
        base.Close();
        open = false;
        foreach (var hinder in hinders)
        {
            hinder.StopGame();
        }
        flag.StopGame();
    }

    void Update()
    {   
        if (!open) return;
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos;
            // Converts the screen point into the parent RectTransform's local space, using the
            // canvas camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.GetComponent<RectTransform>(), Input.mousePosition, canvas.worldCamera, out mousePos);
            InputPos(mousePos);
        }
    }

    public void InputPos(Vector3 pos)
    {
        // The mask area is tested first, so a tap inside both rectangles moves only the mask.
        if (CheckInArea(pos, MaskArea))
        {
            DoMask(pos);
        }
        else if (CheckInArea(pos, CarArea))
        {
            DoCar(pos);
        }
    }

    private void DoMask(Vector3 pos)
    {
        maskSequence = ResetSequence(maskSequence);
        maskSequence.Append(mask.rectTransform.DOLocalMove(pos, 0.5f));
    }

    private void DoCar(Vector3 pos)
    {
        // Restores full opacity in case a DoReset blink was cut off mid-fade; only x is tweened,
        // so the car keeps its y.
        UnityUtil.SetAlpha(car, 1);
        
        carSequence = ResetSequence(carSequence);
        carSequence.Append(car.rectTransform.DOLocalMoveX(pos.x, 0.5f));
    }
    
    private bool CheckInArea(Vector3 pos, Area area)
    {
        return pos.x >= area.min_x && pos.x <= area.max_x && pos.y >= area.min_y && pos.y <= area.max_y;
    }

    public void DoReset()
    {
        car.rectTransform.anchoredPosition = carOriPos;
        UnityUtil.SetAlpha(car, 1);
        // Killing the car sequence also stops any move still in progress, so the car stays at its
        // start; each blink fades out and back in over 0.6 s, looped 3 times for 1.8 s.
        carSequence = ResetSequence(carSequence);
        carSequence.Append(car.DOFade(0, 0.3f));
        carSequence.Append(car.DOFade(1, 0.3f));
        carSequence.SetLoops(3);
    }

    private Sequence ResetSequence(Sequence sequence)
    {
        if (sequence != null)
        {
            // Kill(false) stops the old tween without jumping it to its end, so the next tween
            // starts from the current state.
            sequence.Kill(false);
        }

        sequence = DOTween.Sequence();
        return sequence;
    }
    
    private struct Area
    {
        public float min_x;
        public float max_x;
        public float min_y;
        public float max_y;
    }
}
