/*
 * Resolves a frame nail's male beam from the handle stored in its BeamInfo MapX, or returns null
 * when the MapX, handle or beam is absent.
 */
using lordaLio.BraneFen;

namespace garviNix.Utilities
{
	public static class FrameNailToolExtensions
	{
		public static Beam GetMaleBeam(this FrameNail tool)
		{
			if (tool.TryGetMapX("BeamInfo", out var mapX))
			{
				var maleBeamHandle = mapX.GetHandle("MaleBeam");

				if (!string.IsNullOrWhiteSpace(maleBeamHandle) && tool.GenBeam != null)
				{
					return tool.GenBeam.ParentProject.ResolveEntity(new Handle(maleBeamHandle)) as Beam;
				}
			}

			return null;
		}
	}
}
