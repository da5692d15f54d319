using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs tasks on its own GameObject, made on first use. Each frame updates the running tasks; a
/// done one leaves the list, gets Finished and then its callback, once. Past its timeout (0 means
/// none) a task leaves the list and its callback still runs, without Finished.
/// </summary>
public class TaskManager : SingletonGameObject
{
	public enum TimeoutMode
	{
		Scaled,
		Unscaled,
	}

	private static TaskManager _instance;

	private readonly List<RunningTask> _tasks = new List<RunningTask>();

	public static TaskManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("TaskManager").AddComponent<TaskManager>();
			return _instance;
		}
	}

	public void AddTask(ITask task, float timeout, Action<ITask> onComplete, TimeoutMode mode)
	{
		float deadline = timeout > 0 ? Now(mode) + timeout : float.MaxValue;
		_tasks.Add(new RunningTask(task, deadline, onComplete, mode));
		task.Start();
	}

	private static float Now(TimeoutMode mode)
	{
		return mode == TimeoutMode.Scaled ? Time.time : Time.unscaledTime;
	}

	private void Update()
	{
		foreach (RunningTask running in _tasks.ToArray())
		{
			running.Task.Update();
			if (!running.Task.IsDone && Now(running.Mode) <= running.Deadline)
				continue;

			_tasks.Remove(running);
			if (running.Task.IsDone)
				running.Task.Finished();
			if (running.OnComplete != null)
				running.OnComplete(running.Task);
		}
	}

	private class RunningTask
	{
		public readonly ITask Task;
		public readonly float Deadline;
		public readonly Action<ITask> OnComplete;
		public readonly TimeoutMode Mode;

		public RunningTask(ITask task, float deadline, Action<ITask> onComplete, TimeoutMode mode)
		{
			Task = task;
			Deadline = deadline;
			OnComplete = onComplete;
			Mode = mode;
		}
	}
}
