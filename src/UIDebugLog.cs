/*
 * Captures every Unity log message into a list and, while enabled, shows them in a UI Text inside
 * a log window. Messages are collected even while disabled. Each FixedUpdate trims the list to
 * maxLine entries, rebuilds the text and resizes its height to fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugLog : MonoBehaviour
{
    public List<string> log;

    [SerializeField]
    private bool _isEnabled;

    public Transform logWindow;
    public Text text;
    public int maxLine = 65535;

    public bool isEnabled
    {
        get { return _isEnabled; }
        set
        {
            _isEnabled = value;
            logWindow.gameObject.SetActive(_isEnabled);
        }
    }

    private void Awake()
    {
        Application.RegisterLogCallback(LogCallbackHandler);
    }

    private void LogCallbackHandler(string condition, string stackTrace, LogType type)
    {
        string str = string.Empty;

        // Only LogType.Error is wrapped in rich-text red; warnings, exceptions and other types
        // stay plain.
        if (type == LogType.Error)
        {
            str += "<color=red>";
            str += condition;
            str += "</color>";
            str += '\n';
        }
        else
        {
            str += condition;
            str += string.Empty;
            str += '\n';
        }
        log.Add(str);
    }

    public void LogClear()
    {
        log.Clear();
        text.text = string.Empty;
    }

    private void FixedUpdate()
    {
        if (isEnabled == false)
            return;

        DoSetLogText();
    }

    private void DoSetLogText()
    {
        // remove log...
        int removeCount = log.Count - maxLine;
        // Keeps the newest maxLine entries, e.g. 70 entries with maxLine 65 drop the oldest 5.
        if (removeCount > 0)
            log.RemoveRange(0, removeCount);

        // set text
        string logText = string.Empty;
        log.ForEach(l => { logText += l; });
        text.text = logText;

        DoSetSize();
    }

    private void DoSetSize()
    {
        Vector2 size = text.rectTransform.sizeDelta;
        // Height per entry is fontSize plus a quarter in integer math, e.g. 16 gives 20 and 14
        // gives 17, one line per entry.
        size.y = log.Count * (text.fontSize + text.fontSize / 4);
        text.rectTransform.sizeDelta = size;
    }
}
