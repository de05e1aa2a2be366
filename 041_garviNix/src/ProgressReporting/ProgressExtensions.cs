using garviNix.ProgressReporting.Actions;
using System;

namespace garviNix.ProgressReporting
{
	/// <summary>
	/// Helper class for report progress
	/// </summary>
	public static class ProgressExtensions
	{
		/// <summary>
		/// A convenience method to simplify reporting progress.
		/// Sends an action to start a task
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="description">Description of the task</param>
		/// <param name="maximum">the maximum value indicating a 100% completion</param>
		/// <typeparam name="T">a numerical data type</typeparam>
		public static void StartTask<T>(this IProgress<ProgressAction> progressReporter, string description, T maximum) where T : struct
		{
			// A null reporter is allowed, so callers can pass null to turn progress reporting off.
			if (progressReporter != null)
			{
				// The action carries only the maximum; later absolute updates are measured against
				// it, and relative updates are added to it step by step.
				progressReporter.Report(new StartTaskAction<T>
				{
					Description = description,
					Maximum = maximum
				});
			}
		}

		/// <summary>
		/// a convenience method to simplify reporting progress
		/// sends an action to start a task
		/// </summary>
		/// <param name="progressReporter">a progress report form the UI</param>
		/// <param name="description">Description of the task</param>
		public static void StartIndeterminateTask(this IProgress<ProgressAction> progressReporter, string description)
		{
			// No maximum is sent, so the receiver cannot show a percentage for this task.
			if (progressReporter != null)
			{
				progressReporter.Report(new StartIndeterminateTaskAction
				{
					Description = description
				});
			}
		}

		/// <summary>
		/// A convenience method to simplify reporting progress.
		/// Sends an action to set additional description text for an existing task
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="description">Description text to be displayed</param>
		public static void ReportAbsoluteProgress<T>(this IProgress<ProgressAction> progressReporter, string description, T progressValue) where T : struct
		{
			// The value is the total progress so far, not an increase since the last report.
			if (progressReporter != null)
			{
				progressReporter.Report(new AbsoluteUpdateAction<T>
				{
					Description = description,
					ProgressValue = progressValue
				});
			}
		}

		/// <summary>
		/// A convenience method to simplify reporting progress.
		/// Sends an action to set the comletion level for an existing task
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="progressValue">The progress value</param>
		public static void ReportAbsoluteProgress<T>(this IProgress<ProgressAction> progressReporter, T progressValue) where T : struct
		{
			// Description is sent as null, so the receiver can tell an update that has no text.
			if (progressReporter != null)
			{
				progressReporter.Report(new AbsoluteUpdateAction<T>
				{
					Description = null,
					ProgressValue = progressValue
				});
			}
		}

		/// <summary>
		/// a convenience method to simplify reporting progress.
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="description">Description text to be displayed</param>
		/// <param name="deltaValue">the amount of progress sice last report for this task</param>
		public static void ReportRelativeProgress<T>(this IProgress<ProgressAction> progressReporter, string description, T deltaValue) where T : struct
		{
			// The delta is added to earlier progress, so the same report sent twice counts twice.
			if (progressReporter != null)
			{
				progressReporter.Report(new RelativeUpdateAction<T>
				{
					Description = description,
					Delta = deltaValue
				});
			}
		}

		/// <summary>
		/// a convenience method to report that a task was canceled
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		public static void ReportWasCanceled(this IProgress<ProgressAction> progressReporter)
		{
			// Same as ReportFinished with Canceled.
			if (progressReporter != null)
			{
				progressReporter.Report(new FinishedAction
				{
					State = FinishedActionState.Canceled
				});
			}
		}

		/// <summary>
		/// A convenience method to simplify reporting progress
		/// calls an action to update a label corresponding to existing progress bar
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="caption">Text of the caption element</param>
		/// <param name="label">the Name of the label update</param>
		public static void UpdateLabel(this IProgress<ProgressAction> progressReporter, string caption, UpdateLabel label)
		{
			// The label is matched by its enum value; the receiver must already have the matching
			// control.
			if (progressReporter != null)
			{
				progressReporter.Report(new UpdateLabelAction
				{
					Caption = caption,
					Label = label
				});
			}
		}

		/// <summary>
		/// convenience method to simplify action while programming
		/// </summary>
		/// <param name="progressReporter">a progress reporter from the UI layer</param>
		/// <param name="state">The state finished correct, cancelled or terminated</param>
		public static void ReportFinished(this IProgress<ProgressAction> progressReporter, FinishedActionState state)
		{
			// Does nothing when the reporter is null, like every method in this class.
			if (progressReporter != null)
			{
				progressReporter.Report(new FinishedAction
				{
					State = state
				});
			}
		}
	}
}
