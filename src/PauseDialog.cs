/*
 * Pause menu dialog whose buttons close it, go home, restart the game, open the level list, or
 * toggle background music and button sound. Initialize attaches one click handler per button and
 * sets the toggle icons from GameOptions. WillClose removes those handlers again. The two toggle
 * handlers flip the shared GameOptions flags and redraw the icons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : DialogBase
{
    //背景
    [SerializeField] private Image bg;
    //按钮
    [SerializeField] private Button closeButton;//关闭
    [SerializeField] private Button goHomeButton;//主界面
    [SerializeField] private Button restartButton;//重新开始
    [SerializeField] private Button levelListButton;//关卡选择
    [SerializeField] private Button musicButton;//音乐
    [SerializeField] private Button soundButton;//音效
    /// <summary>
    /// Only closeMusic and closeSound are switched on and off by UpdateSwitcherState; openMusic and
    /// openSound are left as they are.
    /// </summary>
    [SerializeField] private Image openMusic;
    [SerializeField] private Image closeMusic;
    [SerializeField] private Image openSound;
    [SerializeField] private Image closeSound;

    public override DialogType DialogType => DialogType.PauseDialog;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        closeButton.onClick.AddListener(OnCloseClicked);
        goHomeButton.onClick.AddListener(OnGoHomeClicked);
        restartButton.onClick.AddListener(OnRestartClicked);
        levelListButton.onClick.AddListener(OnLevelListClicked);
        musicButton.onClick.AddListener(OnMusicClicked);
        soundButton.onClick.AddListener(OnSoundClicked);
        // Sync the icons with the stored options each time the dialog opens.
        UpdateSwitcherState();

    }

    protected override void WillClose()
    {
        base.WillClose();
        // Mirrors the AddListener calls in Initialize; without this, a second Initialize would
        // register each handler twice.
        closeButton.onClick.RemoveAllListeners();
        goHomeButton.onClick.RemoveAllListeners();
        restartButton.onClick.RemoveAllListeners();
        levelListButton.onClick.RemoveAllListeners();
        musicButton.onClick.RemoveAllListeners();
        soundButton.onClick.RemoveAllListeners();
    }


    private void UpdateSwitcherState()
    {
        // The close icon is visible exactly when the option is off.
        closeMusic.gameObject.SetActive(!GameOptions.Instance.IsBgMusicOn);
        closeSound.gameObject.SetActive(!GameOptions.Instance.IsBtnSoundOn);

    }
    private void OnCloseClicked()
    {
        SoundHelper.PlaySound("button_click");
        OnClose();
    }

    private void OnGoHomeClicked()
    {
        SceneNavigator.GoHome(TransitionType.Flash);
    }
    private void OnRestartClicked()
    {
        SoundHelper.PlaySound("button_click");
        SceneNavigator.GoGame(TransitionType.Flash);
    }

    private void OnLevelListClicked()
    {
        ChapterVO vo = GameData.GetChapterVoByLevel(GameData.GetCurrentLevel());
 
        // Stacked level list opens on the chapter containing the current level, then this dialog
        // closes.
        DialogManager.ShowDialog(DialogType.LevelListDialog, new LevelListDialogContext(vo, DialogType.Null, GameData.GetCurrentLevel()), DialogShowOption.STACK);
        Close();
    }
    private void OnMusicClicked()
    {

        SoundHelper.PlaySound("button_click");
        // Mute is chosen from the old flag before it is flipped: if music is on, mute(true) runs,
        // the flag becomes false, and closeMusic is shown.
        if (GameOptions.Instance.IsBgMusicOn)
        {
            MonoSingleton<AudioController>.Instance.MuteBackgroundMusic(true);
         
        }
        else
        {
            MonoSingleton<AudioController>.Instance.MuteBackgroundMusic(false);
        }
        GameOptions.Instance.IsBgMusicOn = !GameOptions.Instance.IsBgMusicOn;
        UpdateSwitcherState();
    }
    private void OnSoundClicked()
    {
       
        
        // Here the flag is flipped before the click sound plays, the reverse of OnMusicClicked.
        GameOptions.Instance.IsBtnSoundOn= !GameOptions.Instance.IsBtnSoundOn;
        UpdateSwitcherState();
        SoundHelper.PlaySound("button_click");
    }

}
