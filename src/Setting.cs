/*
 * Handles the sound toggle buttons and a hidden ten-tap reward whose flag is saved in PlayerPrefs.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
    [SerializeField] private UIButton bgmOnBtn,bgmOffBtn;
    [SerializeField] private BoxCollider bgmOnBox,bgmOffBox;
    
    private bool topFlag;
    private int count;
    
    void Start () {
        topFlag = (PlayerPrefs.GetInt("PlayerPrefsTop10",0) == 1);
        bool BGMflag = GameManager.Instance.bgmFlag;
        // Only the button for the opposite state stays clickable: with BGM on, the On collider is
        // off and the Off collider on.
        bgmOnBox.enabled = !BGMflag;
        bgmOffBox.enabled = BGMflag;

        // Each button is refreshed after its collider changes.
        bgmOnBtn.OnEnabled();
        bgmOffBtn.OnEnabled();
    }
    
    public void soundON(){
        bgmOnBox.enabled = false;
        bgmOffBox.enabled = true;
        bgmOnBtn.OnEnabled();
        bgmOffBtn.OnEnabled();
        NGUITools.soundVolume = 1.0f;
        GameManager.Instance.BGM_ONOFF();
    }
    
    public void soundOFF(){
        bgmOnBox.enabled = true;
        bgmOffBox.enabled = false;
        bgmOnBtn.OnEnabled();
        bgmOffBtn.OnEnabled();
        NGUITools.soundVolume = 0.0f;
        GameManager.Instance.BGM_ONOFF();
    }
    
    public void tap(){
        // Once the reward flag is set, taps are ignored; count is not saved, so a new instance
        // starts again from zero.
        if(topFlag){
            return;
        }
        count ++;
        
        // On exactly the tenth tap the flag is stored, 3 consumable items are added and the dialog
        // is shown, once only.
        if(count == 10){
            topFlag = true;
            PlayerPrefs.SetInt("PlayerPrefsTop10",1);
            GameManager.Instance.addConsumeItem(3);
            GameManager.Instance.dManager.OnTopDialog();
        }
    }
}
