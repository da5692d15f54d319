using System;
using UnityEngine;

public class WWWRequestTask : ITask
{
    private WWW _www;

    private readonly string _url;
    private readonly WWWForm _form;
    private readonly string _data;
    private readonly Action<string> _onComplete;

    public WWWRequestTask(string url, WWWForm form, Action<string> onComplete = null)
    {
        Debug.Log("WWW request to url : " + url);

        _url = url;
        _form = form;
        _onComplete = onComplete;
    }

    public WWWRequestTask(string url, string data, Action<string> onComplete = null)
    {
        Debug.Log("WWW request to url : " + url);

        _url = url;
        _data = data;
        _onComplete = onComplete;
    }

    public void Start()
    {
        // A form takes precedence over raw data; with neither, a plain GET is made.
        if (_form != null)
        {
            _www = new WWW(_url, _form);
        }
        else if (_data != null)
        {
            _www = new WWW(_url, GetBytes(_data));
        }
        else
        {
            _www = new WWW(_url);
        }
    }

    private static byte[] GetBytes(string str)
    {
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    public void Finished()
    {
        if (_onComplete != null)
        {
            // The error string is passed when present, otherwise the response text, so the
            // callback gets a single string either way.
            _onComplete(_www.error ?? _www.text);
        }
    }

    public void Update()
    {
        
    }

    /// <summary>
    /// Stays false until Start has created the request.
    /// </summary>
    public bool IsDone { get { return _www != null && _www.isDone; } }
}
