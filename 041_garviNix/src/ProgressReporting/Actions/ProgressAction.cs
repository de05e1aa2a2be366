using System;

namespace garviNix.ProgressReporting.Actions
{
	/// <summary>
	/// Abstract class representing an action
	/// </summary>
	public abstract class ProgressAction
	{
		/// <summary>
		/// The protected constructor means only derived action types can be created and reported.
		/// </summary>
		protected ProgressAction() { }
	}

	/// <summary>
	/// Action performed for starting an arbitrary task
	/// </summary>
	public abstract class StartTaskCommonAction : ProgressAction
	{
		/// <summary>
		/// Gets or set the description of the task
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Description is shared by both the counted and the indeterminate start actions.
		/// </summary>
		protected StartTaskCommonAction() { }
	}

	/// <summary>
	/// Action performed for starting a task
	/// </summary>
	/// <typeparam name="T">a numerical data type</typeparam>
	public class StartTaskAction<T>
		: StartTaskCommonAction
	{
		/// <summary>
		/// Gets or sets the maximum value indicating the task is 100% complete
		/// </summary>
		/// <value>the maximum</value>
		public T Maximum { get; set; }
	}


	/// <summary>
	/// An action to start an indeterminate task
	/// </summary>
	public class StartIndeterminateTaskAction
		: StartTaskCommonAction
	{
	}

	/// <summary>
	/// An arbitrary action to update a task
	/// </summary>
	public abstract class UpdateCommonAction : ProgressAction
	{
		/// <summary>
		/// Gets or sets the description text to be displayed
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Description is shared by the absolute and relative updates and may be null.
		/// </summary>
		protected UpdateCommonAction() { }
	}

	/// <summary>
	/// An action to update an existing old task to a new level
	/// The reported value must be abosolute rather than relative
	/// </summary>
	/// <typeparam name="T">a numerical type</typeparam>
	public class AbsoluteUpdateAction<T> : UpdateCommonAction
		where T : struct
	{
		/// <summary>
		/// Neu progress value
		/// </summary>
		public T ProgressValue { get; set; }
	}

	/// <summary>
	/// An Action to update an existing task to a new value
	/// The reported value must be relative to the previous value
	/// </summary>
	/// <typeparam name="T">a numerical data type</typeparam>
	public class RelativeUpdateAction<T> : UpdateCommonAction
		where T : struct
	{
		/// <summary>
		/// Gets or set the amount of progress that has been made
		/// </summary>
		public T Delta { get; set; }
	}


	/// <summary>
	/// An Action indicating an existing task is finished, the task ends in an arbitrary state
	/// </summary>
	public class FinishedAction : ProgressAction
	{
		/// <summary>
		/// Gets or sets the state in which the task finished 
		/// </summary>
		public FinishedActionState State { get; set; }
	}

	/// <summary>
	/// Represents the state in which a task finished
	/// </summary>
	public enum FinishedActionState
	{
		/// <summary>
		/// the task was canceled by the User
		/// </summary>
		Canceled,
		/// <summary>
		/// Task was not canceled but terminated during regular excecution,
		/// is not regularly completed; may represent the state of an error or fault
		/// </summary>
		Terminated,
		/// <summary>
		/// The task was completed during regualar script execution
		/// </summary>
		Completed
	}

	/// <summary>
	/// An action for updating a textual description beside a progress bar
	/// The control must be known to the reporter
	/// </summary>
	public class UpdateLabelAction : ProgressAction
	{
		/// <summary>
		/// Gets or sets the text to display in the text control
		/// </summary>
		public String Caption { get; set; }

		/// <summary>
		/// Gets or sets the name of the label being updated
		/// </summary>
		public UpdateLabel Label { get; set; } = UpdateLabel.Label2;
	}

	/// <summary>
	/// Known users may request through TSL a progress report label be updated
	/// </summary>
	public enum UpdateLabel
	{
		/// <summary>
		/// The first label
		/// </summary>
		Label1,
		/// <summary>
		/// the second label
		/// </summary>
		Label2,
		/// <summary>
		/// the third label
		/// </summary>
		Label3,
		/// <summary>
		/// The fourth (optional) label
		/// </summary>
		Label4,
	}
}
