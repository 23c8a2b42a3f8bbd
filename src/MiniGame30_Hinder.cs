/*
 * Controls one barrier with a red and a green light in the car game. The barrier hides when the
 * cover object enters its trigger and shows again when the cover leaves. A car touching the shown
 * barrier is sent back through DoReset. Triggers work through the gravity-free Rigidbody2D added
 * in StartGame and removed in StopGame, and all of them are ignored while the game is not open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame30_Hinder : MonoBehaviour
{
    [SerializeField]
    private Image hinder;
    [SerializeField]
    private Image light_red;
    [SerializeField]
    private Image light_green;
    [SerializeField]
    private GameObject cover;
    [SerializeField]
    private GameObject car;
    [SerializeField] 
    private MiniGame30_3 _miniGame303;

    /// <summary>
    /// Set by Open and cleared by Close.
    /// </summary>
    [HideInInspector] 
    public bool show = true;
        
    private Sequence lightAnimSeq;
        
    private Rigidbody2D _rigidbody2D;

    public void StartGame()
    {
        _rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        _rigidbody2D.gravityScale = 0f;
    }
    
    public void StopGame()
    {
        if (_rigidbody2D != null)
        {
            Destroy(_rigidbody2D);
        }
    }

    public void Open()
    {
        // Alpha starts at 0 so the red light fades in over 0.35 s; killing the previous sequence
        // keeps only one light fade running at a time.
        UnityUtil.SetAlpha(light_red, 0);
        show = true;
        hinder.gameObject.SetActive(true);
        light_red.gameObject.SetActive(true);
        light_green.gameObject.SetActive(false);
        lightAnimSeq?.Kill(false);
        lightAnimSeq = DOTween.Sequence();
        lightAnimSeq.Append(light_red.DOFade(1f, 0.35f).SetEase(Ease.InSine));
    }

    public void Close()
    {
        UnityUtil.SetAlpha(light_green, 0);
        show = false;
        hinder.gameObject.SetActive(false);
        light_red.gameObject.SetActive(false);
        light_green.gameObject.SetActive(true);
        lightAnimSeq?.Kill(false);
        lightAnimSeq = DOTween.Sequence();
        lightAnimSeq.Append(light_green.DOFade(1f, 0.35f).SetEase(Ease.InSine));
    }
    
    /// <summary>
    /// A car hit resets the car only while the barrier shows.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {   
        if (!_miniGame303.Open) return;
        
        if (other.gameObject == cover)
        {
            Close();
        }

        if (other.gameObject == car && show)
        {
            _miniGame303.DoReset();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!_miniGame303.Open) return;
        
        if (other.gameObject == cover)
        {
            Open();
        }
    }

}
