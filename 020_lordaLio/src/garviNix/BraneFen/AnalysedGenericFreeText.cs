/*
 * Wraps a generic analysed tool named "FreeText" and reads its text, text height, X/Y placement
 * and coordinate system from the tool's Content map. AsMyGenericTool does the checked wrapping,
 * and NewAnalysedTool builds such a tool. The keys NewAnalysedTool writes are the same keys the
 * getters read back.
 */
using lordaLio.BraneFen;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace garviNix.BraneFen;

public class AnalysedGenericFreeText
{
	public AnalysedGenericTool GenericTool { get; }

	public CoordSys CoordSys
	{
		get
		{
			CoordSys result = null;
			// If GenericTool or Content is null, the call is skipped and null is returned. The
			// boolean result is discarded, so the caller gets whatever the out parameter holds.
			_ = GenericTool?.Content?.TryGetCoordSys(out result);
			return result;
		}
	}

	public double TextHeight => GenericTool?.Content?.Get("TextHeight", 0.0) ?? 0.0;

	public string Text => GenericTool?.Content?.Get("Text", "") ?? "";

	/// <summary>
	/// The placement is stored as an int under "XPos". A missing key, tool or content yields 0,
	/// which is then cast to the enum.
	/// </summary>
	public AnalysedMarkXPosText XPos => (AnalysedMarkXPosText)(GenericTool?.Content?.Get("XPos", 0) ?? 0);

	public AnalysedMarkYPosText YPos => (AnalysedMarkYPosText)(GenericTool?.Content?.Get("YPos", 0) ?? 0);

	public AnalysedGenericFreeText(AnalysedGenericTool tool)
	{
		GenericTool = tool;
	}

	/// <summary>
	/// Returns null unless the tool is an AnalysedGenericTool whose ToolName matches "FreeText"
	/// ignoring case, so "freetext" also qualifies.
	/// </summary>
	public static AnalysedGenericFreeText AsMyGenericTool(AnalysedTool tool)
	{
		if (!(tool is AnalysedGenericTool analysedGenericTool))
		{
			return null;
		}
		if (string.Compare("FreeText", analysedGenericTool.ToolName, ignoreCase: true) != 0)
		{
			return null;
		}
		return new AnalysedGenericFreeText(analysedGenericTool);
	}

	/// <summary>
	/// cs must not be null, because its origin and axes are read directly. The enums are written as
	/// ints so that XPos and YPos can cast them back.
	/// </summary>
	public static AnalysedGenericTool NewAnalysedTool(GenBeam gb, string text, CoordSys cs, double textHeight, AnalysedMarkXPosText xPos, AnalysedMarkYPosText yPos)
	{
		AnalysedGenericTool analysedGenericTool = new AnalysedGenericTool
		{
			ToolName = "FreeText",
			GenBeam = gb
		};
		HsbMap hsbMap = new HsbMap();
		hsbMap.Add("Text", text);
		hsbMap.Add("TextHeight", textHeight, default(UnitType));
		hsbMap.Add("XPos", (int)xPos);
		hsbMap.Add("YPos", (int)yPos);
		hsbMap.Add("ptOrg", cs.PtOrg);
		hsbMap.Add("vecX", cs.VecX);
		hsbMap.Add("vecY", cs.VecY);
		hsbMap.Add("vecZ", cs.VecZ);
		analysedGenericTool.Content = hsbMap;
		return analysedGenericTool;
	}
}
