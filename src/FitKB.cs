/*
 * Lifts an input field above the Android soft keyboard and puts it back when the keyboard goes
 * away. Start gets the Unity player's current activity and reads the screen height from it.
 * OnSelect waits 0.3 seconds and moves the input up. FixedUpdate polls both values on every
 * physics step and, once the keyboard value returns to the screen height, restores the input and
 * the selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class FitKB : MonoBehaviour
{
    [SerializeField]
    private GameObject m_other;

    [SerializeField]
    private GameObject m_input;

    private int m_noZero;
    private bool m_isFit;
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    Vector3 m_oldPos;
    float m_screenHeight;
    float m_iTemp;
    /// <summary>
    /// Starts above any value the activity is likely to report, so FixedUpdate soon replaces it
    /// with the smallest keyboard value seen; ToUp moves the input only when its reading equals
    /// this minimum.
    /// </summary>
    float m_iHeight = 2000f;
    bool m_isToBottom = true;



    void Start()
    {
        string curActiveityName = "com.unity3d.player.UnityPlayer";

        jc = new AndroidJavaClass(curActiveityName);
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        m_oldPos = new Vector3(60f, 0f, 0f);
        m_screenHeight = jo.Call<int>("GetScnHeight");
    }

    public void Close(bool isClose)
    {
        GetComponent<FitKB>().enabled = !isClose;
    }

    public void OnSelect()
    {
        StartCoroutine(ToUp());
    }

    IEnumerator ToUp()
    {
        yield return new WaitForSeconds(0.3f);
        float iTemp;

        iTemp = jo.Call<int>("GetKBHeight");
            
        m_iTemp = iTemp;
        GameObject go = GameObject.Find("UI_Root");
        if (m_isToBottom && iTemp == m_iHeight)
        {
            m_isToBottom = false;

            // Example: with a screen height of 1920 and a reading of 1200, the input rises by (720
            // / 1920) × 1136 = 426 units above m_oldPos.
            m_input.transform.localPosition = new Vector3(m_oldPos.x, m_oldPos.y + (m_screenHeight - iTemp) / m_screenHeight * 1136f, m_oldPos.z);
        }

    }

	void FixedUpdate()
	{
        int fTemp = jo.Call<int>("GetKBHeight");
        m_screenHeight = jo.Call<int>("GetScnHeight");
        Debug.Log("当前屏幕高度:" + fTemp);
        if (fTemp < m_iHeight)
        {
            m_iHeight = fTemp;
        }

        if (!m_isToBottom &&
            Mathf.Abs(fTemp - m_screenHeight) <= 1f)
        {
            m_isToBottom = true;
            m_input.transform.localPosition = new Vector3(m_oldPos.x, m_oldPos.y, m_oldPos.z);

            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_other);
        }
	}
}
