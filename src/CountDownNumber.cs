/*
 * Shows a 3-2-1 countdown on Resume_text and times it with unscaled time, so it keeps running
 * while Time.timeScale is 0. Each second it lowers the digit, replays the countdown sound and
 * resets the text to scale 1.5, and the text then shrinks toward zero. When the count reaches zero
 * it invokes action, hides its own GameObject and sets Time.timeScale back to 1. OnEnable and
 * OnDisable both reset the counters, so each activation starts again from 3. The count stalls
 * while GameController.HasFocus is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownNumber : MonoBehaviour
{
    private int CurrentTime = 3;
    private float _TemDeltaTime = 0f;
    private float _scale = 1.5f;

    /// <summary>
    /// Invoked once when the count reaches zero, with no null check, so it must be assigned before
    /// the countdown finishes.
    /// </summary>
    public Action action;
    public Text Resume_text;
    private float waitTime = 0;
    public GameController gameController;

    void Start() {
        gameController.PlayAudio("CountDownMusic");
    }

    void OnEnable()
    {
        if (gameController != null)
        {
            gameController.PlayAudio("CountDownMusic");
        }
        CurrentTime = 3;
        _TemDeltaTime = 0f;
        Resume_text.text = CurrentTime.ToString();
        _scale = 1.5f;
        Resume_text.transform.localScale = new Vector3(_scale, _scale, _scale);
        waitTime = 0;
        Debug.Log("countdown OnEnable CurrentTime" + CurrentTime);
    }
    void OnDisable()
    {
        CurrentTime = 3;
        _TemDeltaTime = 0f;
        Resume_text.text = CurrentTime.ToString();
        _scale = 1.5f;
        Resume_text.transform.localScale = new Vector3(_scale, _scale, _scale);
        waitTime = 0;
        Debug.Log("countdown OnDisable CurrentTime" + CurrentTime);
    }
    
    void Update()
    {
        if(GameController.HasFocus == false){
            return;
        }
        // Time.unscaledDeltaTime is not scaled by Time.timeScale, so the count keeps running while
        // time is paused at 0, and one digit lasts a second at any frame rate.
        _TemDeltaTime += Time.unscaledDeltaTime;
        if (_TemDeltaTime >= 1.0f)
        {
            //表示经过了一秒
            _TemDeltaTime -= 1.0f;
            CurrentTime -= 1;
            Resume_text.text = CurrentTime.ToString();
            Debug.Log("CurrentTime " + CurrentTime);
            // Starting from 3, the third elapsed second sets CurrentTime to 0 and ends the
            // countdown. The "0" written just above is replaced by "3" when SetActive(false) runs
            // OnDisable.
            if (CurrentTime <= 0)
            {
                CurrentTime = 3;//倒计时结束
                _TemDeltaTime = 0f;
                _scale = 1.5f;
                waitTime = 0;
                Resume_text.transform.localScale = new Vector3(_scale, _scale, _scale);
                // action runs before the object is hidden and before timeScale returns to 1, so
                // the callback still sees the paused time scale.
                action();
                gameObject.SetActive(false);
                Time.timeScale = 1f;
                Debug.Log("倒计时结束");
            }
            else
            {
                //倒计时
                gameController.PlayAudio("CountDownMusic");
                _scale = 1.5f;
                Resume_text.rectTransform.localScale = new Vector3(_scale, _scale, _scale);
                waitTime = 0;
            } 
        }
        waitTime += Time.unscaledDeltaTime;
        // Each digit holds full size for 0.3 s, then loses 10% per frame at 0.02 s a frame
        // (0.02 × 5). From 1.5 it passes 0.2 after 20 such frames and snaps to 0.
        if(waitTime >= 0.3f){
                _scale = Mathf.Lerp(_scale, 0.0f, Time.unscaledDeltaTime * 5);
            if(_scale <= 0.2f){
                _scale = 0.0f;
            }
            Debug.Log("_scale  " + _scale);
            Resume_text.rectTransform.localScale = new Vector3(_scale, _scale, _scale);
        }
    }
}
