/*
 * A star-rating prompt in which the slider sets zero to five stars. FirstUpClick hands a five-star
 * rating to the submit dialog with the same context, and a rating of one to four reveals the
 * submit and no-thanks buttons. Submitting clears the preference flag named by the context key,
 * closes the dialog and opens the platform contact page.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Common;

public class RateUsDialogContext : DialogContext
{
    public string Key { get; private set; }
    
    /// <summary>
    /// Key names a bool preference; a null or empty key means submitting records nothing.
    /// </summary>
    public RateUsDialogContext(string key = null, string from = null):base(from)
    {
        Key = key;
    }
}

public class RateUsDialog : DialogBase<RateUsDialogContext> 
{
    [SerializeField]
    private GameObject[] imageStar;
    [SerializeField]
    private Slider starSlider;
    [SerializeField]
    private Button submitButton;
    [SerializeField]
    private Button noThanksButton;
    [SerializeField]
    private Button closeButton;

    private int index;
    private string key;
    
    public override DialogType DialogType {
        get { return DialogType.RateUsDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        // A null context leaves key null.
        key = dialogContext?.Key;
        UpdateRateStars();
        starSlider.onValueChanged.AddListener(OnStarSliderChangeValue);
        submitButton.onClick.AddListener(OnSubmitButtonClicked);
        noThanksButton.onClick.AddListener(OnNoThanksClicked);
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    protected override void WillClose() {
        starSlider.onValueChanged.RemoveAllListeners();
        submitButton.onClick.RemoveAllListeners();
        noThanksButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    private void OnStarSliderChangeValue(float value)
    {
        // The value is scaled to stars and rounded up, e.g. 0.5 gives 2.5, so 3 stars; only
        // exactly 0 gives 0 stars.
        var count = value * 5;
        index = Mathf.CeilToInt(count);
        UpdateRateStars();
    }

    public void FirstUpClick()
    {
        if (index == 5)
        {
            // The context is captured before closing so the submit dialog receives the same key.
            RateUsDialogContext context = dialogContext;
            CloseRateUsDialog();
            DialogManager.ShowDialog(DialogType.RateUsSubmitDialog, context, DialogShowOption.STACK);
        }
        else if (index < 5 && index > 0)
        {
            // Without a view transform the extra buttons are left hidden.
            if (viewRectTransform == null)
                return;
            noThanksButton.gameObject.SetActive(true);
            submitButton.gameObject.SetActive(true);
        }
    }
    
    void CloseRateUsDialog() {
        Close();
    }

    public void OnCloseClicked()
    {
            CloseRateUsDialog();
    }

    public void OnNoThanksClicked()
    { 
            CloseRateUsDialog();
    }

    public void OnSubmitButtonClicked()
    {
            RecordKey();
        Close();
            Core.Reg.PlatformAPI.ContactUs();
    }

    void UpdateRateStars() {

        if (imageStar == null)
            return;

        // Stars below index are shown and those from index to 4 are hidden, e.g. index 3 shows 0-2
        // and hides 3-4; the array needs five entries.
        for (var i = 0; i < index; i++){
            var star = imageStar[i];
            if (star != null) {
                star.SetActive(true);
            }
        }
        
        for (var i = 4; i >= index; i--)
        {
            var star = imageStar[i];
            if (star != null)
            {
                star.SetActive(false);
            }
        }
    }

    void RecordKey()
    {
        // Records only when a key was supplied, by setting that preference to false.
        if(!string.IsNullOrEmpty(key))
            CPlayerPrefs.SetBool(key,false);
    }
}
