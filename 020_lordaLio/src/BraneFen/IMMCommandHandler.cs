/*
 * Command run outcomes, and handlers that expose a name and run an MMCommand against a Project.
 */
namespace lordaLio.BraneFen {
	public enum MMCommandRunState {
		NotRun,
		RunSuccess,
		RunCancelled,
		RunFailed
	}

	public interface IMMCommandHandler {
		string CommandName { get; }
		void RunCommand(Project prj, MMCommand cmd);
	}
}
