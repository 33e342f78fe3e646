namespace TalmeRia.Core
{
	/// <summary>
	/// The progress display of a run, as jobs see it through JobControl.Progress.
	/// </summary>
	public interface IProgress
	{
		void Tell(string message);
		void Tell(string message, bool changeState);
		void Init();
		void Done();
		void SetDone(int done);
		int TotalAvailable { get; set; }
		AnimationState AnimationState { get; set; }
		bool IsDisposed { get; }
		bool Visible { get; set; }
	}
}
