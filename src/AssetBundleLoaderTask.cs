using UnityEngine;

/// <summary>
/// Downloads an asset bundle; the version goes to the cache with the URL.
/// </summary>
public class AssetBundleLoaderTask : ITask
{
	private readonly string _url;
	private readonly int _version;
	private WWW _www;

	public AssetBundleLoaderTask(string url, int version)
	{
		_url = url;
		_version = version;
	}

	public AssetBundle Bundle
	{
		get { return _www.assetBundle; }
	}

	public void Start()
	{
		_www = WWW.LoadFromCacheOrDownload(_url, _version);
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
