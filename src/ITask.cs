public interface ITask
{
	void Start();
	void Update();
	/// <summary>
	/// Called once, after IsDone turned true and before the task's callback.
	/// </summary>
	void Finished();
	bool IsDone { get; }
}
