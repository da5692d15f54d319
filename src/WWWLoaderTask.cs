/*
 * An ITask whose Start opens a WWW request; TaskManager polls IsDone, false until Start, and
 * callers then read Text.
 */
using UnityEngine;

/// <summary>
/// Downloads a text file.
/// </summary>
public class WWWLoaderTask : ITask
{
	private readonly string _url;
	private WWW _www;

	public WWWLoaderTask(string url)
	{
		_url = url;
	}

	public string Text
	{
		get { return _www.text; }
	}

	public void Start()
	{
		_www = new WWW(_url);
	}

	public void Update()
	{
	}

	public void Finished()
	{
	}

	public bool IsDone
	{
		get { return _www != null && _www.isDone; }
	}
}
