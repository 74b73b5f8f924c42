/*
 * Turns Input touches into at most one swipe or tap event per finger. Each frame it updates one
 * CustomFinger per fingerId, then decides the fingers that have not yet fired. Moving at least
 * MoveDistance inches (pixel distance divided by Screen.dpi) fires SwapeEventDispatcher. A finger
 * that stays still past WaitTime, or lifts before it is decided, fires DownEventDispatcher.
 * isDispatch marks a finger as decided, and fingers that have ended or been cancelled are removed
 * at the end of the frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自定义地多点触控系统
/// 此依赖基于 Input.touches 实现，如果各平台有差异请使用 GetTouch 函数处理，滑动方向请使用 GetTouchMoveDir 函数获取
/// </summary>
public class CustomTouch : MonoBehaviour
{
    /// <summary>
    /// 用户滑动触发的事件
    /// </summary>
    public EventDispatcher SwapeEventDispatcher;
    /// <summary>
    /// 用户点击触发的事件
    /// </summary>
    public EventDispatcher DownEventDispatcher;
    public Image image;
    /// <summary>
    /// 事件委托的定义
    /// </summary>
    /// <param name="finger"></param>
    public delegate void EventDispatcher(CustomFinger finger);
    /// <summary>
    /// 手指的数组
    /// </summary>
    private List<CustomFinger> customFingers = new List<CustomFinger>();
    /// <summary>
    /// 移动的距离, 如果超过改距离，认场用户执行了滑动，否则认为是点击
    /// </summary>
    private float MoveDistance = 0.040f;
    /// <summary>
    /// 等待的时间，低于该时间如果该手指没有超过移动阈值则该手指的触发事件确定为点击
    /// </summary>
    private float WaitTime = 0.035f;

    private void Start()
    {
        Input.multiTouchEnabled = true;//表示开启多点触控
    }

    /// <summary>
    /// 游戏主循环，制作成移动端 API 操作
    /// 手指的触发事件包括：
    ///     点击(任何状态变成 ENDED:TouchPhase.Ended|TouchPhase.Canceled 均为点击),
    ///     移动(或由开始的 TouchPhase.Began 状态跳变为 TouchPhase.Moved 状态)
    /// </summary>
    void Update()
    {
        // With no touches on screen, every remaining finger is marked Ended, so the loop below
        // fires any pending tap and removes it in this same frame.
        if(Input.touchCount == 0)
        {
            for (int i = customFingers.Count - 1; i >= 0; i--)
            {
                CustomFinger finger = customFingers[i];
                finger.touchPhase = TouchPhase.Ended;
                finger.deltaTime += Time.deltaTime;
            }
        }
        else
        {
            //每一帧去检测手指
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Debug.Log("touch.fingerId " + touch.fingerId + " touch.pos  " + touch.position);
                CustomFinger finger = GetFingerWithId(touch.fingerId);
                if (touch.phase == TouchPhase.Began)
                {
                    //手指按下
                    if (finger != null)
                    {
                        // A new Began for an id that is still tracked means the old touch was
                        // never seen ending, so it gets its pending tap before it is replaced.
                        if (finger.isDispatch == false && DownEventDispatcher != null)
                        {
                            DownEventDispatcher.Invoke(finger);
                            Debug.Log("Down C now - " + finger.id);
                        }
                        Debug.Log("移除手指 A - " + finger.id);
                        RemoveFingerWithId(touch.fingerId);
                    }
                    finger = new CustomFinger();
                    finger.id = touch.fingerId;
                    // Backing off deltaPosition puts the start at the previous frame's position,
                    // so movement in the first reported frame counts toward the swipe distance.
                    finger.InitPosition = touch.position - touch.deltaPosition;
                    finger.CurrentPosition = touch.position;
                    finger.touchPhase = touch.phase;
                    // The time counter starts from the touch's own deltaTime and then grows by
                    // Time.deltaTime on each frame the touch is seen.
                    finger.deltaTime = touch.deltaTime;
                    customFingers.Add(finger);
                    Debug.Log("A 添加新的手指 deltaTime " + touch.deltaTime + ", deltaPosition " + touch.deltaPosition);
                }
                else
                {
                    //手指移动中
                    Debug.Log(" 移动中 finger 是否存在 " + (finger == null) + " Time.deltaTime " + Time.deltaTime + " CurrentPosition " + touch.position);
                    if (finger != null)
                    {
                        finger.CurrentPosition = touch.position;
                        finger.touchPhase = touch.phase;
                        // WaitTime is compared against this counter. For example, starting at 0
                        // with 0.02 s frames it reads 0, 0.02 and then 0.04, so the finger is
                        // decided on its third update.
                        finger.deltaTime += Time.deltaTime;
                        Debug.Log("更新手指 " + finger.touchPhase);
                    }
                    else
                    {
                        //有可能会出现第一次就提取到 Moved phase 的情况
                        finger = new CustomFinger();
                        finger.id = touch.fingerId;
                        finger.InitPosition = touch.position - touch.deltaPosition;
                        finger.CurrentPosition = touch.position;
                        finger.touchPhase = touch.phase;
                        finger.deltaTime = touch.deltaTime;
                        customFingers.Add(finger);
                        Debug.Log("B 添加新的手指 deltaTime " + touch.deltaTime + ", deltaPosition " + touch.deltaPosition);
                    }
                }              
            }
        }
        // Walking backwards lets RemoveAt drop the current finger without skipping the next one.
        for (int i = customFingers.Count - 1; i >= 0; i--)
        {
            CustomFinger finger = customFingers[i];
            // Dividing pixels by dots per inch gives inches. At 320 dpi a 16 px move gives 0.05
            // and counts as a swipe, while 10 px gives about 0.031 and does not.
            float _dis = Mathf.Abs(finger.GetMoveDistance() / Screen.dpi);
            Debug.Log("GetMoveDistance  " + finger.GetMoveDistance() + " initpos " + finger.InitPosition +
                      " curpos " + finger.CurrentPosition + " screen api " + Screen.dpi + 
                      " _dis " + _dis + " finger.isDispatch " + finger.isDispatch +" deltaTime " + finger.deltaTime +
                      " eventDispatcher " + (SwapeEventDispatcher != null) + " MoveDistance " + MoveDistance);
            if (finger.isDispatch == false)
            {
                // Inside the waiting window only a swipe can be decided; a still finger stays
                // undecided until the window passes or the finger lifts.
                if (finger.deltaTime < WaitTime)
                {
                    if (_dis >= MoveDistance)
                    {
                        finger.isDispatch = true;
                        if (SwapeEventDispatcher != null)
                        {
                            SwapeEventDispatcher.Invoke(finger);
                            Debug.Log("Swape A now - " + finger.id);
                        }
                    }
                }
                else
                {
                    // Past the window the finger is always marked decided here: it fires a swipe
                    // if it travelled far enough and a tap otherwise. The flag is set even when
                    // the matching dispatcher is null.
                    finger.isDispatch = true;
                    if (_dis >= MoveDistance)
                    {
                        if (SwapeEventDispatcher != null)
                        {
                            SwapeEventDispatcher.Invoke(finger);
                            Debug.Log("Swape B now - " + finger.id);
                        }
                    }
                    else if (DownEventDispatcher != null)
                    {
                        DownEventDispatcher.Invoke(finger);
                        Debug.Log("Down A now - " + finger.id);
                    }
                }
            }                                      
            // This check runs after classification in the same pass, so a finger that lifts inside
            // the window without travelling far enough is reported as a tap here.
            if (finger.touchPhase == TouchPhase.Ended || finger.touchPhase == TouchPhase.Canceled)
            {
                if (finger.isDispatch == false && DownEventDispatcher != null)
                {
                    DownEventDispatcher.Invoke(finger);
                    Debug.Log("Down B now - " + finger.id);
                }
                customFingers.RemoveAt(i);
                Debug.Log("移除手指 B - " + finger.id);
            }
        }                    
    }

    /// <summary>
    /// 根据手指id移除特定手指
    /// </summary>
    /// <param name="fingerId">手指的id</param>
    private void RemoveFingerWithId(int fingerId)
    {
        Debug.Log("移除手指");
        // Removes only the first match found from the end, then stops.
        for (int i = customFingers.Count - 1; i >= 0; i--)
        {
            if (customFingers[i].id == fingerId)
            {
                customFingers.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 根据 id 获取手指
    /// </summary>
    /// <param name="fingerId">手指的 id</param>
    /// <returns>上述需要返回的手指）</returns>
    private CustomFinger GetFingerWithId(int fingerId)
    {
        // Linear search that returns null for an untracked id, which Update treats as a new
        // finger.
        for (int i = 0; i < customFingers.Count; i++)
        {
            if (customFingers[i].id == fingerId)
            {
                return customFingers[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 组件激活时，清空数据
    /// </summary>
    private void OnEnable()
    {
        // Clearing on enable drops fingers left over from before the component was disabled, so
        // they are never fired later.
        customFingers.Clear();
    }
}
